// Stand-in for Unity's UnityEngine.UI.ScrollRect (Unity UI): moves its content inside the viewport by drags and normalized positions
// (Elastic behaves as Clamped: no rubber band).
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>
    /// Has no IScrollHandler, so unlike Unity's ScrollRect, wheel and touchpad scrolling are
    /// ignored and scrollSensitivity is never used.
    /// </summary>
    public class ScrollRect : UIBehaviour, IInitializePotentialDragHandler, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        public enum MovementType
        {
            Unrestricted = 0,
            Elastic = 1,
            Clamped = 2
        }

        [Serializable]
        public class ScrollRectEvent : UnityEvent<Vector2> { }

        [SerializeField] private RectTransform m_Content;
        [SerializeField] private bool m_Horizontal = true;
        [SerializeField] private bool m_Vertical = true;
        [SerializeField] private MovementType m_MovementType = MovementType.Elastic;
        [SerializeField] private float m_Elasticity = 0.1f;
        [SerializeField] private bool m_Inertia = true;
        [SerializeField] private float m_DecelerationRate = 0.135f;
        [SerializeField] private float m_ScrollSensitivity = 1f;
        [SerializeField] private RectTransform m_Viewport;
        [SerializeField] private Scrollbar m_HorizontalScrollbar;
        [SerializeField] private Scrollbar m_VerticalScrollbar;
        [SerializeField] private ScrollRectEvent m_OnValueChanged = new ScrollRectEvent();

        [NonSerialized] private Vector2 m_PointerStartLocalCursor;
        [NonSerialized] protected Vector2 m_ContentStartPosition;
        [NonSerialized] private Vector2 m_Velocity;
        [NonSerialized] private bool m_Dragging;
        [NonSerialized] private Vector2 m_PrevPosition;

        public RectTransform content { get => m_Content; set => m_Content = value; }
        public bool horizontal { get => m_Horizontal; set => m_Horizontal = value; }
        public bool vertical { get => m_Vertical; set => m_Vertical = value; }
        public MovementType movementType { get => m_MovementType; set => m_MovementType = value; }
        public float elasticity { get => m_Elasticity; set => m_Elasticity = value; }
        public bool inertia { get => m_Inertia; set => m_Inertia = value; }
        public float decelerationRate { get => m_DecelerationRate; set => m_DecelerationRate = value; }
        public float scrollSensitivity { get => m_ScrollSensitivity; set => m_ScrollSensitivity = value; }
        public RectTransform viewport { get => m_Viewport; set => m_Viewport = value; }
        public Scrollbar horizontalScrollbar { get => m_HorizontalScrollbar; set => m_HorizontalScrollbar = value; }
        public Scrollbar verticalScrollbar { get => m_VerticalScrollbar; set => m_VerticalScrollbar = value; }
        public ScrollRectEvent onValueChanged { get => m_OnValueChanged; set => m_OnValueChanged = value; }
        public Vector2 velocity { get => m_Velocity; set => m_Velocity = value; }

        protected RectTransform viewRect => m_Viewport != null ? m_Viewport : transform as RectTransform;

        public Vector2 normalizedPosition
        {
            get => new Vector2(horizontalNormalizedPosition, verticalNormalizedPosition);
            set
            {
                SetNormalizedPosition(value.x, 0);
                SetNormalizedPosition(value.y, 1);
            }
        }

        public float horizontalNormalizedPosition
        {
            get => GetNormalizedPosition(0);
            set => SetNormalizedPosition(value, 0);
        }

        public float verticalNormalizedPosition
        {
            get => GetNormalizedPosition(1);
            set => SetNormalizedPosition(value, 1);
        }

        public virtual void StopMovement()
        {
            m_Velocity = Vector2.zero;
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            // Unlike Unity, no listener is added to the scrollbars here, so moving a scrollbar
            // does not scroll the content.
            if (m_Content != null) m_PrevPosition = m_Content.anchoredPosition;
        }

        protected override void OnDisable()
        {
            m_Dragging = false;
            m_Velocity = Vector2.zero;
            base.OnDisable();
        }

        // Content bounds in the view's local space, grown to at least the view's size (around the content pivot).
        private bool GetBounds(out Vector2 viewMin, out Vector2 viewMax, out Vector2 contentMin, out Vector2 contentMax)
        {
            viewMin = viewMax = contentMin = contentMax = Vector2.zero;
            RectTransform view = viewRect;
            if (m_Content == null || view == null) return false;
            Rect viewBounds = view.rect;
            viewMin = viewBounds.min;
            viewMax = viewBounds.max;
            Rect contentRect = m_Content.rect;
            Vector2[] corners =
            {
                new Vector2(contentRect.xMin, contentRect.yMin), new Vector2(contentRect.xMin, contentRect.yMax),
                new Vector2(contentRect.xMax, contentRect.yMax), new Vector2(contentRect.xMax, contentRect.yMin)
            };
            contentMin = new Vector2(float.MaxValue, float.MaxValue);
            contentMax = new Vector2(float.MinValue, float.MinValue);
            foreach (Vector2 corner in corners)
            {
                Vector3 local = view.InverseTransformPoint(m_Content.TransformPoint(corner));
                contentMin = Vector2.Min(contentMin, local);
                contentMax = Vector2.Max(contentMax, local);
            }
            Vector2 contentSize = contentMax - contentMin;
            Vector2 viewSize = viewMax - viewMin;
            Vector2 pivot = m_Content.pivot;
            if (contentSize.x < viewSize.x)
            {
                float diff = viewSize.x - contentSize.x;
                contentMin.x -= diff * pivot.x;
                contentMax.x += diff * (1f - pivot.x);
            }
            if (contentSize.y < viewSize.y)
            {
                float diff = viewSize.y - contentSize.y;
                contentMin.y -= diff * pivot.y;
                contentMax.y += diff * (1f - pivot.y);
            }
            return true;
        }

        private float GetNormalizedPosition(int axis)
        {
            if (!GetBounds(out Vector2 viewMin, out Vector2 viewMax, out Vector2 contentMin, out Vector2 contentMax)) return 0f;
            float vMin = axis == 0 ? viewMin.x : viewMin.y;
            float vSize = axis == 0 ? viewMax.x - viewMin.x : viewMax.y - viewMin.y;
            float cMin = axis == 0 ? contentMin.x : contentMin.y;
            float cSize = axis == 0 ? contentMax.x - contentMin.x : contentMax.y - contentMin.y;
            if (cSize <= vSize || Mathf.Approximately(cSize, vSize)) return vMin > cMin ? 1f : 0f;
            return (vMin - cMin) / (cSize - vSize);
        }

        protected virtual void SetNormalizedPosition(float value, int axis)
        {
            // Reads the rects as they stand, whereas Unity first forces any pending layout
            // rebuild, so a position set right after the content changes can land elsewhere.
            if (!GetBounds(out Vector2 viewMin, out Vector2 viewMax, out Vector2 contentMin, out Vector2 contentMax)) return;
            float vMin = axis == 0 ? viewMin.x : viewMin.y;
            float vSize = axis == 0 ? viewMax.x - viewMin.x : viewMax.y - viewMin.y;
            float cMin = axis == 0 ? contentMin.x : contentMin.y;
            float cSize = axis == 0 ? contentMax.x - contentMin.x : contentMax.y - contentMin.y;
            float hiddenLength = cSize - vSize;
            float contentBoundsMinPosition = vMin - value * hiddenLength;
            float offset = contentBoundsMinPosition - cMin;
            if (Mathf.Abs(offset) <= 0.01f) return;
            Vector2 position = m_Content.anchoredPosition;
            if (axis == 0) position.x += offset;
            else position.y += offset;
            m_Content.anchoredPosition = position;
            m_Velocity = axis == 0 ? new Vector2(0f, m_Velocity.y) : new Vector2(m_Velocity.x, 0f);
        }

        // How far content must move (after moving it by delta) to stay over the view.
        private Vector2 CalculateOffset(Vector2 delta)
        {
            Vector2 offset = Vector2.zero;
            if (m_MovementType == MovementType.Unrestricted) return offset;
            if (!GetBounds(out Vector2 viewMin, out Vector2 viewMax, out Vector2 min, out Vector2 max)) return offset;
            if (m_Horizontal)
            {
                min.x += delta.x;
                max.x += delta.x;
                float maxOffset = viewMax.x - max.x;
                float minOffset = viewMin.x - min.x;
                if (minOffset < -0.001f) offset.x = minOffset;
                else if (maxOffset > 0.001f) offset.x = maxOffset;
            }
            if (m_Vertical)
            {
                min.y += delta.y;
                max.y += delta.y;
                float maxOffset = viewMax.y - max.y;
                float minOffset = viewMin.y - min.y;
                if (maxOffset > 0.001f) offset.y = maxOffset;
                else if (minOffset < -0.001f) offset.y = minOffset;
            }
            return offset;
        }

        protected virtual void SetContentAnchoredPosition(Vector2 position)
        {
            if (!m_Horizontal) position.x = m_Content.anchoredPosition.x;
            if (!m_Vertical) position.y = m_Content.anchoredPosition.y;
            if (position != m_Content.anchoredPosition) m_Content.anchoredPosition = position;
        }

        public virtual void OnInitializePotentialDrag(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left) return;
            m_Velocity = Vector2.zero;
        }

        public virtual void OnBeginDrag(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left || !IsActive() || m_Content == null) return;
            m_PointerStartLocalCursor = Vector2.zero;
            RectTransformUtility.ScreenPointToLocalPointInRectangle(viewRect, eventData.position, eventData.pressEventCamera, out m_PointerStartLocalCursor);
            m_ContentStartPosition = m_Content.anchoredPosition;
            m_Dragging = true;
        }

        public virtual void OnEndDrag(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left) return;
            m_Dragging = false;
        }

        public virtual void OnDrag(PointerEventData eventData)
        {
            if (!m_Dragging || eventData.button != PointerEventData.InputButton.Left || !IsActive() || m_Content == null) return;
            if (!RectTransformUtility.ScreenPointToLocalPointInRectangle(viewRect, eventData.position, eventData.pressEventCamera, out Vector2 localCursor)) return;
            Vector2 pointerDelta = localCursor - m_PointerStartLocalCursor;
            Vector2 position = m_ContentStartPosition + pointerDelta;
            position += CalculateOffset(position - m_Content.anchoredPosition);
            SetContentAnchoredPosition(position);
        }

        protected virtual void LateUpdate()
        {
            if (m_Content == null) return;
            float deltaTime = Time.unscaledDeltaTime;
            if (!m_Dragging && deltaTime > 0f && (m_Velocity != Vector2.zero || CalculateOffset(Vector2.zero) != Vector2.zero))
            {
                Vector2 position = m_Content.anchoredPosition;
                if (m_Inertia)
                {
                    float decay = Mathf.Pow(m_DecelerationRate, deltaTime);
                    m_Velocity = m_Velocity * decay;
                    if (Mathf.Abs(m_Velocity.x) < 1f) m_Velocity.x = 0f;
                    if (Mathf.Abs(m_Velocity.y) < 1f) m_Velocity.y = 0f;
                    position += m_Velocity * deltaTime;
                }
                else
                {
                    m_Velocity = Vector2.zero;
                }
                Vector2 offset = CalculateOffset(position - m_Content.anchoredPosition);
                if (offset.x != 0f) m_Velocity.x = 0f;
                if (offset.y != 0f) m_Velocity.y = 0f;
                SetContentAnchoredPosition(position + offset);
            }
            if (m_Dragging && m_Inertia && deltaTime > 0f)
            {
                Vector2 newVelocity = (m_Content.anchoredPosition - m_PrevPosition) / deltaTime;
                m_Velocity = Vector2.Lerp(m_Velocity, newVelocity, deltaTime * 10f);
            }
            // Fires only when the content's position changes, whereas Unity also fires and updates
            // the scrollbars when the view or content bounds change.
            if (m_Content.anchoredPosition != m_PrevPosition)
            {
                m_PrevPosition = m_Content.anchoredPosition;
                // Only the scrollbar values are set, whereas Unity also sizes each scrollbar's
                // handle to the visible fraction of the content and can hide scrollbars that are
                // not needed.
                if (m_HorizontalScrollbar != null) m_HorizontalScrollbar.SetValueWithoutNotify(horizontalNormalizedPosition);
                if (m_VerticalScrollbar != null) m_VerticalScrollbar.SetValueWithoutNotify(verticalNormalizedPosition);
                m_OnValueChanged.Invoke(normalizedPosition);
            }
        }
    }
}
