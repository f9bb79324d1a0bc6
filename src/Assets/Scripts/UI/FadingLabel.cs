/*
 * Keeps a screen-space label over a world point every frame and destroys it after DestroyTime
 * seconds.
 */
using UnityEngine;

public class FadingLabel : MonoBehaviour
{
    [ReadOnly]
    public Vector3 OriginPosition;

    public float DestroyTime = 2f;

    private void Start()
    {
        Destroy(gameObject, DestroyTime);
    }
    
    private void LateUpdate()
    {
        transform.position = Camera.main.WorldToScreenPoint(OriginPosition);    
    }
}
