// Stand-in for Unity's UnityEngine.EventSystems event data (Unity UI): BaseEventData, PointerEventData and RaycastResult.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public abstract class AbstractEventData
    {
        protected bool m_Used;

        public virtual bool used => m_Used;

        public virtual void Reset()
        {
            m_Used = false;
        }

        public virtual void Use()
        {
            m_Used = true;
        }
    }

    public class BaseEventData : AbstractEventData
    {
        private readonly EventSystem m_EventSystem;

        public BaseEventData(EventSystem eventSystem)
        {
            m_EventSystem = eventSystem;
        }

        public GameObject selectedObject
        {
            // With no EventSystem, the getter gives null and the setter does nothing in this stub,
            // unlike Unity, whose selectedObject calls the EventSystem directly and so throws a
            // NullReferenceException.
            get => m_EventSystem != null ? m_EventSystem.currentSelectedGameObject : null;
            set
            {
                if (m_EventSystem != null) m_EventSystem.SetSelectedGameObject(value, this);
            }
        }
    }

    public class PointerEventData : BaseEventData
    {
        public enum InputButton
        {
            Left = 0,
            Right = 1,
            Middle = 2
        }

        public enum FramePressState
        {
            Pressed,
            Released,
            PressedAndReleased,
            NotChanged
        }

        private GameObject m_PointerPress;

        public PointerEventData(EventSystem eventSystem) : base(eventSystem)
        {
            eligibleForClick = false;
            pointerId = -1;
            position = Vector2.zero;
            delta = Vector2.zero;
            pressPosition = Vector2.zero;
            clickTime = 0f;
            clickCount = 0;
            scrollDelta = Vector2.zero;
            useDragThreshold = true;
            dragging = false;
            button = InputButton.Left;
        }

        public GameObject pointerEnter { get; set; }
        public GameObject lastPress { get; private set; }
        public GameObject rawPointerPress { get; set; }
        public GameObject pointerDrag { get; set; }
        public GameObject pointerClick { get; set; }
        public RaycastResult pointerCurrentRaycast { get; set; }
        public RaycastResult pointerPressRaycast { get; set; }
        public List<GameObject> hovered = new List<GameObject>();
        public bool eligibleForClick { get; set; }
        public int pointerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 delta { get; set; }
        public Vector2 pressPosition { get; set; }
        public float clickTime { get; set; }
        public int clickCount { get; set; }
        public Vector2 scrollDelta { get; set; }
        public bool useDragThreshold { get; set; }
        public bool dragging { get; set; }
        public InputButton button { get; set; }

        public GameObject pointerPress
        {
            get => m_PointerPress;
            set
            {
                if (m_PointerPress == value) return;
                lastPress = m_PointerPress;
                m_PointerPress = value;
            }
        }

        public Camera enterEventCamera => pointerCurrentRaycast.module == null ? null : pointerCurrentRaycast.module.eventCamera;

        public Camera pressEventCamera => pointerPressRaycast.module == null ? null : pointerPressRaycast.module.eventCamera;

        public bool IsPointerMoving()
        {
            return delta.sqrMagnitude > 0f;
        }

        public bool IsScrolling()
        {
            return scrollDelta.sqrMagnitude > 0f;
        }

        public override string ToString()
        {
            return "<b>Position</b>: " + position + "\n<b>delta</b>: " + delta + "\n<b>eligibleForClick</b>: " + eligibleForClick
                + "\n<b>pointerEnter</b>: " + pointerEnter + "\n<b>pointerPress</b>: " + pointerPress + "\n<b>pointerDrag</b>: " + pointerDrag
                + "\n<b>Use Drag Threshold</b>: " + useDragThreshold;
        }
    }

    public struct RaycastResult
    {
        private GameObject m_GameObject;

        public BaseRaycaster module;
        public float distance;
        public float index;
        public int depth;
        public int sortingLayer;
        public int sortingOrder;
        public Vector3 worldPosition;
        public Vector3 worldNormal;
        public Vector2 screenPosition;
        public int displayIndex;

        public GameObject gameObject
        {
            get => m_GameObject;
            set => m_GameObject = value;
        }

        public bool isValid => module != null && gameObject != null;

        public void Clear()
        {
            this = default;
        }

        public override string ToString()
        {
            if (!isValid) return "";
            return "Name: " + gameObject + "\nmodule: " + module + "\ndistance: " + distance + "\ndepth: " + depth
                + "\nworldPosition: " + worldPosition + "\nscreenPosition: " + screenPosition + "\nsortingOrder: " + sortingOrder;
        }
    }
}
