// Stand-in for UnityEngine.Input (Unity engine): keyboard and mouse state, fed by the host through SetKey/SetMouseButton/mousePosition/mouseScrollDelta.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        private static readonly HashSet<KeyCode> Held = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> Pressed = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> Released = new HashSet<KeyCode>();

        public static Vector3 mousePosition { get; set; }

        // The wheel's movement this frame (y: steps away from the player); the host sets it for one frame.
        public static Vector2 mouseScrollDelta { get; set; }

        public static bool GetKey(KeyCode key) => Held.Contains(key);

        public static bool GetKeyDown(KeyCode key) => Pressed.Contains(key);

        public static bool GetKeyUp(KeyCode key) => Released.Contains(key);

        public static bool GetMouseButton(int button) => Held.Contains(KeyCode.Mouse0 + button);

        public static bool GetMouseButtonDown(int button) => Pressed.Contains(KeyCode.Mouse0 + button);

        public static bool GetMouseButtonUp(int button) => Released.Contains(KeyCode.Mouse0 + button);

        /// <summary>Host: presses or releases a key; GetKeyDown/GetKeyUp see the change during the next frame only.</summary>
        public static void SetKey(KeyCode key, bool down)
        {
            if (down && Held.Add(key))
            {
                Pressed.Add(key);
            }
            else if (!down && Held.Remove(key))
            {
                Released.Add(key);
            }
        }

        /// <summary>Host: presses or releases a mouse button (0 left, 1 right, 2 middle).</summary>
        public static void SetMouseButton(int button, bool down)
        {
            SetKey(KeyCode.Mouse0 + button, down);
        }

        internal static void EndFrame()
        {
            Pressed.Clear();
            Released.Clear();
            mouseScrollDelta = Vector2.zero;
        }

        internal static void ResetInput()
        {
            Held.Clear();
            Pressed.Clear();
            Released.Clear();
            mousePosition = Vector3.zero;
            mouseScrollDelta = Vector2.zero;
        }
    }
}
