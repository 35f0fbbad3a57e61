// Stand-in for UnityEngine.UI.Selectable (Unity UI package), not the real engine: only the
// interactable flag; no navigation, transitions or pointer handling.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : UIBehaviour
    {
        private bool m_Interactable = true;

        public bool interactable
        {
            get { return m_Interactable; }
            set { m_Interactable = value; }
        }
    }
}
