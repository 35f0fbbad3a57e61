// Stand-in for UnityEngine.Input, Touch and TouchPhase (Unity is not here; plain C#). There is no
// device: the start program or a test sets the touches and mouse clicks (SetTouches,
// SetMouseButtonDown, SetMousePosition, not Unity's API).
using System;

namespace UnityEngine
{
    public enum TouchPhase
    {
        Began = 0,
        Moved = 1,
        Stationary = 2,
        Ended = 3,
        Canceled = 4
    }

    public struct Touch
    {
        public Touch(TouchPhase phase, Vector2 position, Vector2 deltaPosition) : this()
        {
            this.phase = phase;
            this.position = position;
            this.deltaPosition = deltaPosition;
        }

        public int fingerId { get; set; }
        public TouchPhase phase { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
    }

    public static class Input
    {
        private static Touch[] s_Touches = new Touch[0];
        private static readonly bool[] s_MouseDown = new bool[3];
        private static Vector3 s_MousePosition;

        public static int touchCount { get { return s_Touches.Length; } }

        public static Touch GetTouch(int index)
        {
            if (index < 0 || index >= s_Touches.Length)
            {
                throw new ArgumentException("Index out of bounds.");
            }
            return s_Touches[index];
        }

        public static Touch[] touches { get { return (Touch[])s_Touches.Clone(); } }

        public static bool GetMouseButtonDown(int button)
        {
            return button >= 0 && button < s_MouseDown.Length && s_MouseDown[button];
        }

        public static Vector3 mousePosition { get { return s_MousePosition; } }

        /// <summary>Stand-in: the touches seen from now on (until set again); none clears them.</summary>
        public static void SetTouches(params Touch[] touches)
        {
            s_Touches = touches == null ? new Touch[0] : (Touch[])touches.Clone();
        }

        /// <summary>Stand-in: GetMouseButtonDown(button) is true until the end of the next Engine.Step.</summary>
        public static void SetMouseButtonDown(int button)
        {
            if (button < 0 || button >= s_MouseDown.Length)
            {
                throw new ArgumentOutOfRangeException("button");
            }
            s_MouseDown[button] = true;
        }

        /// <summary>Stand-in: the position mousePosition reports from now on.</summary>
        public static void SetMousePosition(Vector3 position)
        {
            s_MousePosition = position;
        }

        internal static void EndFrame()
        {
            Array.Clear(s_MouseDown, 0, s_MouseDown.Length);
        }

        internal static void Reset()
        {
            EndFrame();
            s_Touches = new Touch[0];
            s_MousePosition = Vector3.zero;
        }
    }
}
