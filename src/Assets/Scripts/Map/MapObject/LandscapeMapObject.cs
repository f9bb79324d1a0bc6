/*
 * Shows one of several progress models for a landscape object. Update maps Progress01 onto an
 * index into ProgressObjects, and the index setter activates the matching object and deactivates
 * the previous one.
 */
using System.Linq;

using UnityEngine;

public class LandscapeMapObject : MapObject
{
    [SerializeField]
    private int activeObjectIndex;
    private int previousObjectIndex;

    public bool IsDestroyable;

    [Header("Progress")] 
    public bool AutomaticProgress = true;
    
    [ReadOnly]
    public float Progress01;
    public GameObject[] ProgressObjects;

    public int ActiveObjectIndex
    {
        get { return activeObjectIndex; }
        private set
        {
            previousObjectIndex = activeObjectIndex;
            activeObjectIndex = value;
            // The all-inactive check also triggers activation when the index is unchanged, so the
            // initial object gets shown.
            if (previousObjectIndex != ActiveObjectIndex || ProgressObjects.All(o => !o.activeInHierarchy))
            {
                OnIndexChanged();
            }
        }
    }

    public virtual void OnIndexChanged()
    {
        ProgressObjects[previousObjectIndex].SetActive(false);
        ProgressObjects[ActiveObjectIndex].SetActive(true);
    }

    public override void Start()
    {
        base.Start();
    }

    public override void Update()
    {
        base.Update();
        if (!AutomaticProgress || !ProgressObjects.Any())
        {
            return;
        }
        // The index is clamped to the valid range. For example, with four objects, 0.5 gives 2,
        // while 1.0 gives 4 and is clamped to 3.
        ActiveObjectIndex = Mathf.Max(0, Mathf.Min(Mathf.FloorToInt(Progress01 * ProgressObjects.Length), ProgressObjects.Length - 1));
    }
}
