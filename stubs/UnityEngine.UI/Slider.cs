// Stand-in for Unity's UnityEngine.UI.Slider (Unity UI): a value clamped to [minValue, maxValue], set by code or by a pointer along its rect.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Slider : Selectable, IDragHandler, IInitializePotentialDragHandler
    {
        public enum Direction
        {
            LeftToRight = 0,
            RightToLeft = 1,
            BottomToTop = 2,
            TopToBottom = 3
        }

        [Serializable]
        public class SliderEvent : UnityEvent<float> { }

        [SerializeField] private RectTransform m_FillRect;
        [SerializeField] private RectTransform m_HandleRect;
        [SerializeField] private Direction m_Direction = Direction.LeftToRight;
        [SerializeField] private float m_MinValue;
        [SerializeField] private float m_MaxValue = 1f;
        [SerializeField] private bool m_WholeNumbers;
        [SerializeField] protected float m_Value;
        [SerializeField] private SliderEvent m_OnValueChanged = new SliderEvent();

        public RectTransform fillRect
        {
            get => m_FillRect;
            set
            {
                m_FillRect = value;
                UpdateVisuals();
            }
        }

        public RectTransform handleRect
        {
            get => m_HandleRect;
            set
            {
                m_HandleRect = value;
                UpdateVisuals();
            }
        }

        public Direction direction
        {
            get => m_Direction;
            set
            {
                m_Direction = value;
                UpdateVisuals();
            }
        }

        public float minValue
        {
            get => m_MinValue;
            set
            {
                m_MinValue = value;
                Set(m_Value);
                UpdateVisuals();
            }
        }

        public float maxValue
        {
            get => m_MaxValue;
            set
            {
                m_MaxValue = value;
                Set(m_Value);
                UpdateVisuals();
            }
        }

        public bool wholeNumbers
        {
            get => m_WholeNumbers;
            set
            {
                m_WholeNumbers = value;
                Set(m_Value);
                UpdateVisuals();
            }
        }

        public virtual float value
        {
            get => wholeNumbers ? Mathf.Round(m_Value) : m_Value;
            set => Set(value);
        }

        public float normalizedValue
        {
            get => Mathf.Approximately(minValue, maxValue) ? 0f : Mathf.InverseLerp(minValue, maxValue, value);
            set => this.value = Mathf.Lerp(minValue, maxValue, value);
        }

        public SliderEvent onValueChanged
        {
            get => m_OnValueChanged;
            set => m_OnValueChanged = value;
        }

        public virtual void SetValueWithoutNotify(float input)
        {
            Set(input, false);
        }

        private float ClampValue(float input)
        {
            float newValue = Mathf.Clamp(input, minValue, maxValue);
            if (wholeNumbers) newValue = Mathf.Round(newValue);
            return newValue;
        }

        protected virtual void Set(float input, bool sendCallback = true)
        {
            float newValue = ClampValue(input);
            if (m_Value == newValue) return;
            m_Value = newValue;
            UpdateVisuals();
            if (sendCallback) m_OnValueChanged.Invoke(newValue);
        }

        private int axis => m_Direction == Direction.LeftToRight || m_Direction == Direction.RightToLeft ? 0 : 1;

        private bool reverseValue => m_Direction == Direction.RightToLeft || m_Direction == Direction.TopToBottom;

        // The fill stretches from the start of its parent to the value; the handle sits at the value.
        private void UpdateVisuals()
        {
            float normalized = reverseValue ? 1f - normalizedValue : normalizedValue;
            // Unity sets fillAmount instead when the fill's Image is of the Filled type; this stub
            // always re-anchors the fill rect.
            if (m_FillRect != null)
            {
                Vector2 anchorMin = Vector2.zero;
                Vector2 anchorMax = Vector2.one;
                if (axis == 0)
                {
                    if (reverseValue) anchorMin.x = normalized;
                    else anchorMax.x = normalized;
                }
                else
                {
                    if (reverseValue) anchorMin.y = normalized;
                    else anchorMax.y = normalized;
                }
                m_FillRect.anchorMin = anchorMin;
                m_FillRect.anchorMax = anchorMax;
            }
            if (m_HandleRect != null)
            {
                Vector2 anchorMin = Vector2.zero;
                Vector2 anchorMax = Vector2.one;
                if (axis == 0) anchorMin.x = anchorMax.x = normalized;
                else anchorMin.y = anchorMax.y = normalized;
                m_HandleRect.anchorMin = anchorMin;
                m_HandleRect.anchorMax = anchorMax;
            }
        }

        private bool MayDrag(PointerEventData eventData)
        {
            return IsActive() && IsInteractable() && eventData.button == PointerEventData.InputButton.Left;
        }

        // Sets the value from where the pointer lies along the handle's (or fill's) parent rect.
        private void UpdateDrag(PointerEventData eventData, Camera cam)
        {
            RectTransform clickRect = m_HandleRect != null ? m_HandleRect.parent as RectTransform : null;
            if (clickRect == null && m_FillRect != null) clickRect = m_FillRect.parent as RectTransform;
            // Falls back to the slider's own rect; Unity uses only the handle's or fill's parent
            // and does nothing without them.
            if (clickRect == null) clickRect = transform as RectTransform;
            if (clickRect == null) return;
            Rect r = clickRect.rect;
            float size = axis == 0 ? r.width : r.height;
            if (size <= 0f) return;
            if (!RectTransformUtility.ScreenPointToLocalPointInRectangle(clickRect, eventData.position, cam, out Vector2 localCursor)) return;
            float val = Mathf.Clamp01(axis == 0 ? (localCursor.x - r.xMin) / size : (localCursor.y - r.yMin) / size);
            normalizedValue = reverseValue ? 1f - val : val;
        }

        public override void OnPointerDown(PointerEventData eventData)
        {
            if (!MayDrag(eventData)) return;
            base.OnPointerDown(eventData);
            // Always jumps the value to the press point; when the press lands on the handle, Unity
            // leaves the value alone and keeps a grab offset that later drags subtract.
            UpdateDrag(eventData, eventData.pressEventCamera);
        }

        public virtual void OnDrag(PointerEventData eventData)
        {
            if (!MayDrag(eventData)) return;
            UpdateDrag(eventData, eventData.pressEventCamera);
        }

        public virtual void OnInitializePotentialDrag(PointerEventData eventData)
        {
            eventData.useDragThreshold = false;
        }
    }
}
