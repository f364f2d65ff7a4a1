// Stand-in for the Unity engine: Input (keyboard, mouse, touches). The host sets what is held/pressed:
// Input.HostKeysHeld / HostKeysDown (down: this frame only, cleared by the loop), HostMousePosition, HostTouches.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        public static readonly HashSet<KeyCode> HostKeysHeld = new HashSet<KeyCode>();
        public static readonly HashSet<KeyCode> HostKeysDown = new HashSet<KeyCode>();
        public static readonly List<Touch> HostTouches = new List<Touch>();
        public static Vector3 HostMousePosition;

        public static bool GetKey(KeyCode key) => HostKeysHeld.Contains(key) || HostKeysDown.Contains(key);
        public static bool GetKeyDown(KeyCode key) => HostKeysDown.Contains(key);
        public static bool GetMouseButton(int button) => GetKey(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonDown(int button) => GetKeyDown(KeyCode.Mouse0 + button);
        public static Vector3 mousePosition => HostMousePosition;
        public static Touch[] touches => HostTouches.ToArray();

        internal static void EndFrame() => HostKeysDown.Clear();
    }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public enum TouchPhase
    {
        Began = 0,
        Moved = 1,
        Stationary = 2,
        Ended = 3,
        Canceled = 4
    }

    public enum KeyCode
    {
        None = 0,
        Space = 32,
        A = 97, C = 99, D = 100, S = 115, V = 118, W = 119, X = 120, Z = 122,
        UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276,
        Home = 278,
        F1 = 282, F5 = 286, F8 = 289,
        Escape = 27,
        Mouse0 = 323, Mouse1 = 324, Mouse2 = 325
    }
}
