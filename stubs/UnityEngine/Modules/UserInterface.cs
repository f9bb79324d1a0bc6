// Stand-in for UnityEngine.Cursor, QualitySettings, Canvas and CanvasGroup (Unity engine): settings kept as state, nothing drawn.
namespace UnityEngine
{
    public static class Cursor
    {
        public static bool visible = true;

        // Stand-in's own: the last cursor texture set.
        public static Texture2D CurrentTexture { get; private set; }

        public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode)
        {
            CurrentTexture = texture;
        }

        internal static void Reset()
        {
            visible = true;
            CurrentTexture = null;
        }
    }

    public enum CursorMode
    {
        Auto = 0
    }

    public static class QualitySettings
    {
        // Nothing is drawn, so the level changes nothing.
        public static void SetQualityLevel(int index)
        {
        }
    }

    public class Canvas : Behaviour
    {
        public float scaleFactor = 1f;

        // Layout is computed on demand by the stand-in UI, so there is nothing to flush.
        public static void ForceUpdateCanvases()
        {
        }
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
    }
}
