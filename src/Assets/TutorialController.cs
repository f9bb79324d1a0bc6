/*
 * Registers itself as the static Instance in Start and holds the tutorial stage, progress and
 * completion flag.
 */
using UnityEngine;

public class TutorialController : MonoBehaviour
{
    [SerializeField, ReadOnly] float progress = 0;
    public TutorialStage ActiveTutorialStage;
    [ReadOnly] public bool AllTutorialsCompleted = false;

    #region Singleton

    public static TutorialController Instance;

    void Start()
    {
        Instance = this;
    }

    #endregion Singleton

    void Update()
    {
    }
}
