// Stand-in for UnityEngine.UI.LayoutElement (Unity UI package), not the real engine: the
// preferred sizes as plain values (-1 = not set, as in Unity); no layout pass reads them.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class LayoutElement : UIBehaviour
    {
        private float m_PreferredWidth = -1f;
        private float m_PreferredHeight = -1f;

        public virtual float preferredWidth
        {
            get { return m_PreferredWidth; }
            set { m_PreferredWidth = value; }
        }

        public virtual float preferredHeight
        {
            get { return m_PreferredHeight; }
            set { m_PreferredHeight = value; }
        }
    }
}
