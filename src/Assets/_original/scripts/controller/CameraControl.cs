using UnityEngine;

public class CameraControl : MonoBehaviour
{
    public static CameraControl Instance;

    [Header("Zoom")]
    public float MinZoomDistance = 5f;
    public float MaxZoomDistance = 20f;
    [ReadOnly]
    public float CurrentZoom = 20f;

    private void Awake()
    {
        Instance = this;
    }

    public void JumpToPosition(Vector3 position)
    {
        transform.position = new Vector3(position.x, transform.position.y, position.z);
    }
}
