using UnityEngine;

public class CameraControl : MonoBehaviour
{
    public static CameraControl Instance;

    [Header("Zoom")]
    public float MinZoomDistance = 5f;
    public float MaxZoomDistance = 20f;
    public float ZoomSpeed = 1f;
    [ReadOnly]
    public float CurrentZoom = 20f;

    private Camera cameraRef;
    private Vector3 dragOrigin;

    private void Awake()
    {
        Instance = this;
        cameraRef = GetComponent<Camera>();
    }

    public void JumpToPosition(Vector3 position)
    {
        transform.position = new Vector3(position.x, transform.position.y, position.z);
    }

    // The ground point (y = 0) under the mouse.
    private Vector3 GetMouseGroundPoint()
    {
        Ray ray = cameraRef.ScreenPointToRay(Input.mousePosition);
        return ray.GetPoint(-ray.origin.y / ray.direction.y);
    }

    // Middle mouse button held: the map moves with the mouse (InputController shows the move cursor meanwhile).
    // Mouse wheel: the camera moves towards the map or away from it, between the zoom distances.
    private void Update()
    {
        if (GlobalDataController.Instance.BlockCameraInteractions)
        {
            return;
        }

        if (Input.GetMouseButtonDown(2))
        {
            dragOrigin = GetMouseGroundPoint();
        }

        if (Input.GetMouseButton(2))
        {
            Vector3 offset = dragOrigin - GetMouseGroundPoint();
            transform.position += new Vector3(offset.x, 0f, offset.z);
        }

        if (Input.mouseScrollDelta.y != 0f)
        {
            CurrentZoom = Mathf.Clamp(CurrentZoom - Input.mouseScrollDelta.y * ZoomSpeed, MinZoomDistance, MaxZoomDistance);
            transform.position = new Vector3(transform.position.x, CurrentZoom, transform.position.z);
        }
    }
}
