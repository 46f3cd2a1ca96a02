// Stand-in for UnityEngine.Input, Touch, TouchPhase, KeyCode, Gyroscope and Handheld (Unity engine): input fed by the
// host through Input.Simulate*; edges (GetKeyDown, GetMouseButtonDown/Up) hold during the next Simulation.Step() only.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z
    }

    public class Gyroscope
    {
        public bool enabled { get; set; }
        public Quaternion attitude => Quaternion.identity;
    }

    public static class Input
    {
        static readonly bool[] held = new bool[3], down = new bool[3], up = new bool[3], nextDown = new bool[3], nextUp = new bool[3];
        static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>(), keysUp = new HashSet<KeyCode>(), released = new HashSet<KeyCode>(), nextKeys = new HashSet<KeyCode>();
        static readonly Gyroscope gyroscope = new Gyroscope();

        public static Vector3 mousePosition { get; private set; }
        public static bool GetMouseButton(int button) => held[button];
        public static bool GetMouseButtonDown(int button) => down[button];
        public static bool GetMouseButtonUp(int button) => up[button];
        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
        public static bool GetKey(KeyCode key) => keysDown.Contains(key);
        public static bool GetKeyUp(KeyCode key) => keysUp.Contains(key);
        public static bool anyKeyDown => keysDown.Count > 0 || down[0] || down[1] || down[2];
        public static int touchCount => 0;
        public static Touch GetTouch(int index) => throw new System.ArgumentException("Index out of bounds.");
        public static Gyroscope gyro => gyroscope;

        // ---- host side ----
        public static void SimulateMousePosition(Vector3 screenPos) => mousePosition = screenPos;
        public static void SimulateMouseButton(int button, bool isDown)
        {
            if (held[button] == isDown) return;
            held[button] = isDown;
            if (isDown) nextDown[button] = true; else nextUp[button] = true;
        }
        public static void SimulateKeyDown(KeyCode key) => nextKeys.Add(key);

        internal static void BeginFrame()
        {
            for (int i = 0; i < 3; i++) { down[i] = nextDown[i]; up[i] = nextUp[i]; nextDown[i] = nextUp[i] = false; }
            keysUp.UnionWith(released);     // a simulated key press lasts one frame
            released.Clear();
            keysDown.UnionWith(nextKeys);
            nextKeys.Clear();
        }

        internal static void EndFrame()
        {
            for (int i = 0; i < 3; i++) down[i] = up[i] = false;
            released.UnionWith(keysDown);
            keysDown.Clear();
            keysUp.Clear();
        }

        internal static void Clear()
        {
            for (int i = 0; i < 3; i++) held[i] = down[i] = up[i] = nextDown[i] = nextUp[i] = false;
            keysDown.Clear(); keysUp.Clear(); released.Clear(); nextKeys.Clear();
            mousePosition = Vector3.zero;
            gyroscope.enabled = false;
        }
    }

    public static class Handheld
    {
        public static void Vibrate() => Debug.Log("Vibrate");
    }
}
