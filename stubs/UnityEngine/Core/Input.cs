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

    /// <summary>
    /// Only Escape and Space exist here, unlike Unity's KeyCode, which has a member for each key
    /// and button.
    /// </summary>
    public enum KeyCode { Escape = 27, Space = 32 }

    public class Gyroscope
    {
        public bool enabled { get; set; }
        public Quaternion attitude => Quaternion.identity;
    }

    public static class Input
    {
        static readonly bool[] held = new bool[3], down = new bool[3], up = new bool[3], nextDown = new bool[3], nextUp = new bool[3];
        static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>(), nextKeys = new HashSet<KeyCode>();
        static readonly Gyroscope gyroscope = new Gyroscope();

        public static Vector3 mousePosition { get; private set; }
        public static bool GetMouseButtonDown(int button)
        {
            return down[button];
        }

        public static bool GetMouseButtonUp(int button)
        {
            return up[button];
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return keysDown.Contains(key);
        }

        /// <summary>
        /// No touches are ever reported in this stub: the count stays 0 and GetTouch throws for
        /// every index.
        /// </summary>
        public static int touchCount => 0;
        public static Touch GetTouch(int index)
        {
            throw new System.ArgumentException("Index out of bounds.");
        }

        public static Gyroscope gyro => gyroscope;

        // ---- host side ----
        public static void SimulateMousePosition(Vector3 screenPos)
        {
            mousePosition = screenPos;
        }

        public static void SimulateMouseButton(int button, bool isDown)
        {
            if (held[button] == isDown)
                return;
            held[button] = isDown;
            if (isDown)
                nextDown[button] = true;
            else
                nextUp[button] = true;
        }

        public static void SimulateKeyDown(KeyCode key)
        {
            nextKeys.Add(key);
        }

        internal static void BeginFrame()
        {
            for (int i = 0; i < 3; i++)
            {
                down[i] = nextDown[i];
                up[i] = nextUp[i];
                nextDown[i] = nextUp[i] = false;
            }
            keysDown.UnionWith(nextKeys);
            nextKeys.Clear();
        }

        internal static void EndFrame()
        {
            for (int i = 0; i < 3; i++)
                down[i] = up[i] = false;
            keysDown.Clear();
        }

        internal static void Clear()
        {
            for (int i = 0; i < 3; i++)
                held[i] = down[i] = up[i] = nextDown[i] = nextUp[i] = false;
            keysDown.Clear();
            nextKeys.Clear();
            mousePosition = Vector3.zero;
            gyroscope.enabled = false;
        }
    }

    public static class Handheld
    {
        public static void Vibrate()
        {
            // Only logs a message here, whereas Unity vibrates the device on handheld platforms.
            Debug.Log("Vibrate");
        }
    }
}
