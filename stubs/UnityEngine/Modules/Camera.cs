// Stand-in for UnityEngine.Camera (Unity engine): a top-down camera looking straight down -Y with a fixed world-units-per-pixel scale.
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        // Stand-in's own: world units covered by one screen pixel (screen x -> world x, screen y -> world z).
        public float UnitsPerPixel = 0.02f;

        private static Camera mainCamera;

        // Like Unity: the first enabled camera on an active scene GameObject tagged "MainCamera".
        public static Camera main
        {
            get
            {
                if (!IsMain(mainCamera))
                {
                    mainCamera = FindObjectsOfType<Camera>().FirstOrDefault(IsMain);
                }
                return mainCamera;
            }
        }

        private static bool IsMain(Camera camera)
        {
            return IsAlive(camera) && camera.enabled && camera.gameObject.activeInHierarchy
                && Engine.IsLive(camera.gameObject) && camera.CompareTag("MainCamera");
        }

        public Ray ScreenPointToRay(Vector3 pos)
        {
            Vector3 camera = transform.position;
            Vector3 origin = new Vector3(
                camera.x + (pos.x - Screen.width / 2f) * UnitsPerPixel,
                camera.y,
                camera.z + (pos.y - Screen.height / 2f) * UnitsPerPixel);
            return new Ray(origin, Vector3.down);
        }

        // z is the distance below the camera, as in Unity (depth in front of the camera).
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 camera = transform.position;
            return new Vector3(
                Screen.width / 2f + (position.x - camera.x) / UnitsPerPixel,
                Screen.height / 2f + (position.z - camera.z) / UnitsPerPixel,
                camera.y - position.y);
        }
    }

    public static class Screen
    {
        public static int width => 1920;

        public static int height => 1080;
    }
}
