// Stand-in for Unity's Time and Input: game time advances only through Engine.Step; input is set by a
// host or test through the Set* methods.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale { get; set; } = 1f;
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float realtimeSinceStartup { get { return unscaledTime; } }
        public static float timeSinceLevelLoad { get { return time; } }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float smoothDeltaTime { get { return deltaTime; } }
        public static int frameCount { get; private set; }

        internal static void Advance(float dt)
        {
            frameCount++;
            unscaledDeltaTime = dt;
            unscaledTime += dt;
            deltaTime = dt * timeScale;
            time += deltaTime;
        }
        internal static void Reset() { time = unscaledTime = deltaTime = unscaledDeltaTime = 0; timeScale = 1f; }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
        public int tapCount { get; set; }
    }

    public enum KeyCode { None = 0, Escape = 27, Space = 32, A = 97, D = 100, S = 115, W = 119, Mouse0 = 323 }

    public static class Input
    {
        static readonly bool[] held = new bool[3], down = new bool[3], up = new bool[3];
        static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>(), keysDown = new HashSet<KeyCode>(), keysUp = new HashSet<KeyCode>();
        static Touch[] touchList = new Touch[0];

        public static Vector3 mousePosition { get; private set; }
        public static bool multiTouchEnabled { get; set; }
        public static bool GetMouseButton(int button) { return held[button]; }
        public static bool GetMouseButtonDown(int button) { return down[button]; }
        public static bool GetMouseButtonUp(int button) { return up[button]; }
        public static int touchCount { get { return touchList.Length; } }
        public static Touch[] touches { get { return (Touch[])touchList.Clone(); } }
        public static Touch GetTouch(int index) { return touchList[index]; }
        public static bool GetKey(KeyCode key) { return keys.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return keysUp.Contains(key); }
        public static float GetAxis(string axisName) { return 0f; }

        /// <summary>Host/test entry: moves the mouse.</summary>
        public static void SetMousePosition(Vector3 position) { mousePosition = position; }
        /// <summary>Host/test entry: presses or releases a mouse button for the coming frame.</summary>
        public static void SetMouseButton(int button, bool pressed)
        {
            if (pressed && !held[button]) down[button] = true;
            if (!pressed && held[button]) up[button] = true;
            held[button] = pressed;
        }
        /// <summary>Host/test entry: sets a key's state for the coming frame.</summary>
        public static void SetKey(KeyCode key, bool pressed)
        {
            if (pressed && keys.Add(key)) keysDown.Add(key);
            if (!pressed && keys.Remove(key)) keysUp.Add(key);
        }
        /// <summary>Host/test entry: the touches seen in the coming frame.</summary>
        public static void SetTouches(params Touch[] list) { touchList = list; }

        internal static void EndFrame()
        {
            for (int i = 0; i < 3; i++) down[i] = up[i] = false;
            keysDown.Clear(); keysUp.Clear();
        }
    }
}
