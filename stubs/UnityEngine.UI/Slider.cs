// Stand-in for UnityEngine.UI.Slider (Unity UI package), not the real engine: value clamped to
// [minValue, maxValue], onValueChanged raised only when the value changes; no handle, fill or
// dragging.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Slider : Selectable
    {
        [Serializable]
        public class SliderEvent : UnityEvent<float>
        {
        }

        public SliderEvent onValueChanged = new SliderEvent();

        private float m_MinValue = 0f;
        private float m_MaxValue = 1f;
        private float m_Value = 0f;

        public float minValue
        {
            get { return m_MinValue; }
            set { if (m_MinValue != value) { m_MinValue = value; Set(m_Value, true); } }
        }

        public float maxValue
        {
            get { return m_MaxValue; }
            set { if (m_MaxValue != value) { m_MaxValue = value; Set(m_Value, true); } }
        }

        public virtual float value
        {
            get { return m_Value; }
            set { Set(value, true); }
        }

        /// <summary>Sets the value without raising onValueChanged.</summary>
        public virtual void SetValueWithoutNotify(float input)
        {
            Set(input, false);
        }

        private void Set(float input, bool sendCallback)
        {
            float low = Math.Min(m_MinValue, m_MaxValue);
            float high = Math.Max(m_MinValue, m_MaxValue);
            float newValue = Math.Min(Math.Max(input, low), high);
            if (m_Value == newValue)
                return;
            m_Value = newValue;
            if (sendCallback)
                onValueChanged.Invoke(newValue);
        }
    }
}
