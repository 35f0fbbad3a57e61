// Stand-in for UnityEngine.UI.ScrollRect (Unity UI package), not the real engine: keeps the
// viewport/content references, scroll flags, velocity and the vertical normalized position as
// plain values; no dragging, inertia or layout of the content. StopMovement sets velocity to zero.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class ScrollRect : UIBehaviour
    {
        public RectTransform content { get; set; }
        public RectTransform viewport { get; set; }
        public bool horizontal { get; set; } = true;
        public bool vertical { get; set; } = true;
        public Vector2 velocity { get; set; }

        /// <summary>0 = bottom, 1 = top.</summary>
        public float verticalNormalizedPosition { get; set; } = 1f;

        public virtual void StopMovement()
        {
            velocity = new Vector2(0f, 0f);
        }
    }
}
