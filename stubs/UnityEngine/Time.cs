// Stand-in for Unity's Time and Input: game time advances only through Engine.Step; input is set by a
// host or test through the Set* methods.

namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale { get; set; } = 1f;
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        public static int frameCount { get; private set; }

        internal static void Advance(float dt)
        {
            frameCount++;
            unscaledDeltaTime = dt;
            unscaledTime += dt;
            // deltaTime is dt times timeScale with no upper limit here; Unity also caps it at
            // Time.maximumDeltaTime.
            deltaTime = dt * timeScale;
            time += deltaTime;
        }
        internal static void Reset() { time = unscaledTime = deltaTime = unscaledDeltaTime = 0; timeScale = 1f; }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        static readonly bool[] held = new bool[3], down = new bool[3], up = new bool[3];
        static Touch[] touchList = new Touch[0];

        public static Vector3 mousePosition { get; private set; }
        public static bool GetMouseButton(int button) { return held[button]; }
        public static bool GetMouseButtonDown(int button) { return down[button]; }
        public static bool GetMouseButtonUp(int button) { return up[button]; }
        public static int touchCount { get { return touchList.Length; } }
        public static Touch GetTouch(int index) { return touchList[index]; }

        /// <summary>Host/test entry: moves the mouse.</summary>
        public static void SetMousePosition(Vector3 position) { mousePosition = position; }
        /// <summary>Host/test entry: presses or releases a mouse button for the coming frame.</summary>
        public static void SetMouseButton(int button, bool pressed)
        {
            if (pressed && !held[button]) down[button] = true;
            if (!pressed && held[button]) up[button] = true;
            held[button] = pressed;
        }

        internal static void EndFrame()
        {
            for (int i = 0; i < 3; i++) down[i] = up[i] = false;
        }
    }
}
