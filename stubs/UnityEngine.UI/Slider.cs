// Stand-in for UnityEngine.UI.Slider (Unity UI package), not the real engine: value clamped to
// [minValue, maxValue] (rounded when wholeNumbers), onValueChanged raised only when the value
// changes; no handle, fill or dragging.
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

        [SerializeField]

        private float m_MinValue = 0f;
        [SerializeField]
        private float m_MaxValue = 1f;
        [SerializeField]
        private bool m_WholeNumbers = false;
        [SerializeField]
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

        public bool wholeNumbers
        {
            get { return m_WholeNumbers; }
            set { if (m_WholeNumbers != value) { m_WholeNumbers = value; Set(m_Value, true); } }
        }

        public virtual float value
        {
            get { return m_Value; }
            set { Set(value, true); }
        }

        /// <summary>The value mapped to 0..1 between minValue and maxValue.</summary>
        public float normalizedValue
        {
            get
            {
                if (m_MaxValue == m_MinValue)
                    return 0f;
                return Clamp01((value - m_MinValue) / (m_MaxValue - m_MinValue));
            }
            set { this.value = m_MinValue + (m_MaxValue - m_MinValue) * Clamp01(value); }
        }

        /// <summary>Sets the value without raising onValueChanged.</summary>
        public virtual void SetValueWithoutNotify(float input)
        {
            Set(input, false);
        }

        private float ClampValue(float input)
        {
            float low = Math.Min(m_MinValue, m_MaxValue);
            float high = Math.Max(m_MinValue, m_MaxValue);
            float newValue = Math.Min(Math.Max(input, low), high);
            if (m_WholeNumbers)
                newValue = (float)Math.Round(newValue);
            return newValue;
        }

        private void Set(float input, bool sendCallback)
        {
            float newValue = ClampValue(input);
            if (m_Value == newValue)
                return;
            m_Value = newValue;
            if (sendCallback)
                onValueChanged.Invoke(newValue);
        }

        private static float Clamp01(float f)
        {
            return f < 0f ? 0f : (f > 1f ? 1f : f);
        }
    }
}
