// Stand-in for Unity's UnityEngine.UI.Scrollbar (Unity UI): a value in [0, 1] with a handle size and optional steps.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Scrollbar : Selectable
    {
        public enum Direction
        {
            LeftToRight = 0,
            RightToLeft = 1,
            BottomToTop = 2,
            TopToBottom = 3
        }

        [Serializable]
        public class ScrollEvent : UnityEvent<float> { }

        [SerializeField] private Direction m_Direction = Direction.LeftToRight;
        [SerializeField] private float m_Value;
        [SerializeField] private float m_Size = 0.2f;
        [SerializeField] private int m_NumberOfSteps;
        [SerializeField] private ScrollEvent m_OnValueChanged = new ScrollEvent();

        /// <summary>
        /// Only stores the direction; Unity's Scrollbar also re-anchors its handle rect when the
        /// direction, size or value changes, but this stub has no handle and no drag input.
        /// </summary>
        public Direction direction
        {
            get => m_Direction;
            set => m_Direction = value;
        }

        public float value
        {
            get
            {
                float val = m_Value;
                if (m_NumberOfSteps > 1) val = Mathf.Round(val * (m_NumberOfSteps - 1)) / (m_NumberOfSteps - 1);
                return val;
            }
            set => Set(value);
        }

        public float size
        {
            get => m_Size;
            set => m_Size = Mathf.Clamp01(value);
        }

        public int numberOfSteps
        {
            get => m_NumberOfSteps;
            set
            {
                m_NumberOfSteps = value;
                Set(m_Value);
            }
        }

        public ScrollEvent onValueChanged
        {
            get => m_OnValueChanged;
            set => m_OnValueChanged = value;
        }

        public virtual void SetValueWithoutNotify(float input)
        {
            Set(input, false);
        }

        private void Set(float input, bool sendCallback = true)
        {
            float currentValue = m_Value;
            m_Value = Mathf.Clamp01(input);
            if (currentValue == value) return;
            if (sendCallback) m_OnValueChanged.Invoke(value);
        }
    }
}
