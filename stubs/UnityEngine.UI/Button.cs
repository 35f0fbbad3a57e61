// Stand-in for UnityEngine.UI.Button (Unity UI package), not the real engine: a press is
// onClick.Invoke(); nothing checks interactable for you (as with Unity's onClick.Invoke()).
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Button : Selectable
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent
        {
        }

        private ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick
        {
            get { return m_OnClick; }
            set { m_OnClick = value; }
        }
    }
}
