// Stand-in for UnityEngine.Input, Touch and TouchPhase (Unity is not here; plain C#). There is no
// device: no touches and no mouse clicks.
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
        public static int touchCount { get { return 0; } }

        public static Touch GetTouch(int index)
        {
            throw new ArgumentException("Index out of bounds.");
        }

        public static bool GetMouseButtonDown(int button)
        {
            return false;
        }
    }
}
