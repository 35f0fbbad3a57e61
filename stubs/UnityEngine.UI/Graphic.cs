// Stand-in for UnityEngine.UI.Graphic (Unity UI package), not the real engine: a color and the
// object's RectTransform; nothing is drawn.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        private Color m_Color = Color.white;

        public virtual Color color
        {
            get { return m_Color; }
            set { m_Color = value; }
        }

        /// <summary>The object's transform as a RectTransform (null on an object made without one).</summary>
        public RectTransform rectTransform
        {
            get { return transform as RectTransform; }
        }
    }
}
