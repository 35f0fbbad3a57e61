// Stand-in for UnityEngine.Input, Touch and TouchPhase (Unity is not here; plain C#). There is no
// device: no mouse clicks, and only the touches a test sets (SetTouches, not Unity's API).
using System;

namespace UnityEngine
{
    public enum TouchPhase
    {
        Ended = 3
    }

    public struct Touch
    {
        public TouchPhase phase { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
    }

    public static class Input
    {
        private static Touch[] s_Touches = new Touch[0];

        /// <summary>Stand-in API: the fingers on the screen from now on; none lifts them all.</summary>
        public static void SetTouches(params Touch[] touches)
        {
            s_Touches = touches;
        }

        public static int touchCount { get { return s_Touches.Length; } }

        public static Touch GetTouch(int index)
        {
            if (index < 0 || index >= s_Touches.Length)
            {
                throw new ArgumentException("Index out of bounds.");
            }
            return s_Touches[index];
        }

        public static bool GetMouseButtonDown(int button)
        {
            return false;
        }
    }
}
