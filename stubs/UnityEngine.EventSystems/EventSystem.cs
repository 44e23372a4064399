// Stand-in for Unity's UnityEngine.EventSystems.EventSystem (Unity UI): selection, raycasts, and pointer events that the host sends with SimulatePointer.
using System;
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public class EventSystem : UIBehaviour
    {
        private static readonly List<EventSystem> m_EventSystems = new List<EventSystem>();

        /// <summary>
        /// Nothing in this stub selects this object. In Unity the input module selects it when it
        /// activates, if nothing is selected yet.
        /// </summary>
        [SerializeField] private GameObject m_FirstSelected;
        /// <summary>
        /// This flag is stored only, and no navigation events are sent in this stub. Unity's input
        /// module reads this flag to decide whether to send move, submit and cancel events.
        /// </summary>
        [SerializeField] private bool m_sendNavigationEvents = true;
        [SerializeField] private int m_DragThreshold = 10;

        [NonSerialized] private GameObject m_CurrentSelected;
        [NonSerialized] private bool m_SelectionGuard;
        [NonSerialized] private BaseEventData m_DummyData;

        // The one simulated pointer (a finger, pointerId 0) that SimulatePointer drives.
        [NonSerialized] private PointerEventData m_Pointer;
        [NonSerialized] private bool m_PointerIsDown;

        public static EventSystem current
        {
            get
            {
                // The getter drops destroyed entries and skips inactive ones, then returns the
                // first left. Unity returns the first EventSystem in its list.
                m_EventSystems.RemoveAll(es => es == null);
                foreach (EventSystem es in m_EventSystems)
                {
                    if (es.isActiveAndEnabled) return es;
                }
                return null;
            }
            set
            {
                int index = m_EventSystems.IndexOf(value);
                if (index >= 0)
                {
                    m_EventSystems.RemoveAt(index);
                    m_EventSystems.Insert(0, value);
                }
            }
        }

        public bool sendNavigationEvents
        {
            get => m_sendNavigationEvents;
            set => m_sendNavigationEvents = value;
        }

        public int pixelDragThreshold
        {
            get => m_DragThreshold;
            set => m_DragThreshold = value;
        }

        public GameObject firstSelectedGameObject
        {
            get => m_FirstSelected;
            set => m_FirstSelected = value;
        }

        public GameObject currentSelectedGameObject => m_CurrentSelected;

        public bool alreadySelecting => m_SelectionGuard;

        private BaseEventData baseEventDataCache => m_DummyData ??= new BaseEventData(this);

        protected override void OnEnable()
        {
            base.OnEnable();
            if (!m_EventSystems.Contains(this)) m_EventSystems.Add(this);
        }

        protected override void OnDisable()
        {
            m_EventSystems.Remove(this);
            base.OnDisable();
        }

        protected override void OnDestroy()
        {
            m_EventSystems.Remove(this);
            base.OnDestroy();
        }

        public void SetSelectedGameObject(GameObject selected)
        {
            SetSelectedGameObject(selected, baseEventDataCache);
        }

        public void SetSelectedGameObject(GameObject selected, BaseEventData pointer)
        {
            if (m_SelectionGuard)
            {
                Debug.LogError("Attempting to select " + selected + "while already selecting an object.");
                return;
            }
            m_SelectionGuard = true;
            if (selected == m_CurrentSelected)
            {
                m_SelectionGuard = false;
                return;
            }
            ExecuteEvents.Execute(m_CurrentSelected, pointer, ExecuteEvents.deselectHandler);
            m_CurrentSelected = selected;
            ExecuteEvents.Execute(m_CurrentSelected, pointer, ExecuteEvents.selectHandler);
            m_SelectionGuard = false;
        }

        // Every raycaster that is active and enabled adds what lies under eventData.position; the nearest come first.
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            raycastResults.Clear();
            foreach (BaseRaycaster raycaster in Object.FindObjectsOfType<BaseRaycaster>())
            {
                if (raycaster == null || !raycaster.IsActive()) continue;
                raycaster.Raycast(eventData, raycastResults);
            }
            raycastResults.Sort(RaycastComparer);
        }

        private static int RaycastComparer(RaycastResult lhs, RaycastResult rhs)
        {
            if (lhs.module != rhs.module)
            {
                Camera lhsCamera = lhs.module != null ? lhs.module.eventCamera : null;
                Camera rhsCamera = rhs.module != null ? rhs.module.eventCamera : null;
                if (lhsCamera != null && rhsCamera != null && lhsCamera.depth != rhsCamera.depth)
                    return rhsCamera.depth.CompareTo(lhsCamera.depth);
                int lhsSort = lhs.module != null ? lhs.module.sortOrderPriority : int.MinValue;
                int rhsSort = rhs.module != null ? rhs.module.sortOrderPriority : int.MinValue;
                if (lhsSort != rhsSort) return rhsSort.CompareTo(lhsSort);
                int lhsRender = lhs.module != null ? lhs.module.renderOrderPriority : int.MinValue;
                int rhsRender = rhs.module != null ? rhs.module.renderOrderPriority : int.MinValue;
                if (lhsRender != rhsRender) return rhsRender.CompareTo(lhsRender);
            }
            if (lhs.sortingLayer != rhs.sortingLayer) return rhs.sortingLayer.CompareTo(lhs.sortingLayer);
            if (lhs.sortingOrder != rhs.sortingOrder) return rhs.sortingOrder.CompareTo(lhs.sortingOrder);
            if (lhs.depth != rhs.depth && lhs.module == rhs.module)
                return rhs.depth.CompareTo(lhs.depth);
            if (lhs.distance != rhs.distance) return lhs.distance.CompareTo(rhs.distance);
            return lhs.index.CompareTo(rhs.index);
        }

        public bool IsPointerOverGameObject()
        {
            return IsPointerOverGameObject(-1);
        }

        // True while the pointer (mouse for -1, else the touch with that fingerId) lies over a UI object that a raycaster hits,
        // or while the simulated pointer with that id is pressed on one.
        public bool IsPointerOverGameObject(int pointerId)
        {
            // The answer comes from a fresh raycast at the current mouse or touch position, and
            // only the simulated pointer uses its stored enter object. Unity instead asks the
            // input module whether the pointer's last event data had an object under it.
            if (m_PointerIsDown && m_Pointer != null && m_Pointer.pointerId == pointerId && m_Pointer.pointerEnter != null) return true;
            Vector2 position;
            if (pointerId < 0)
            {
                position = Input.mousePosition;
            }
            else
            {
                bool found = false;
                position = Vector2.zero;
                for (int i = 0; i < Input.touchCount; i++)
                {
                    Touch touch = Input.GetTouch(i);
                    if (touch.fingerId != pointerId) continue;
                    position = touch.position;
                    found = true;
                    break;
                }
                if (!found) return false;
            }
            var eventData = new PointerEventData(this) { pointerId = pointerId, position = position };
            var results = new List<RaycastResult>();
            RaycastAll(eventData, results);
            return results.Count > 0;
        }

        // ---- Host API: pointer events on a named object ----

        // Sends the pointer events of one finger to target (or its first parent that handles each event), as Unity's
        // input module does for a touch on it. kind: "down" (enter, down, potential drag), "up" (up, click if released on
        // the pressed object, drop/end drag, exit), "click" (only the click), "tap" (down then up: a full tap with its click),
        // "begindrag", "drag" (moves the finger to the position, starting the drag if needed), "enddrag" (release of a drag).
        // screenPos defaults to the centre of target on screen. Returns whether some component received the event.
        public bool SimulatePointer(GameObject target, string kind, Vector2? screenPos = null)
        {
            // Unity's EventSystem has no such method. Here the events go straight to target
            // without a raycast, so objects drawn over it do not block it.
            if (target == null) throw new ArgumentNullException(nameof(target));
            Vector2 position = screenPos ?? ScreenPointOf(target);
            switch (kind)
            {
                case "down":
                    return PointerDown(target, position);
                case "up":
                    return PointerRelease(target, position);
                case "click":
                    return PointerClickOnly(target, position);
                case "tap":
                    bool down = PointerDown(target, position);
                    bool up = PointerRelease(target, position);
                    return down || up;
                case "begindrag":
                    return PointerBeginDrag(target, position);
                case "drag":
                    return PointerDrag(target, position);
                case "enddrag":
                    return PointerRelease(target, position);
                default:
                    throw new ArgumentException("Unknown pointer event kind: " + kind, nameof(kind));
            }
        }

        // Where target is seen on screen: the centre of its RectTransform through its canvas, or its position through Camera.main.
        public static Vector2 ScreenPointOf(GameObject target)
        {
            RectTransform rectTransform = target.transform as RectTransform;
            Canvas canvas = Canvas.FindCanvasOf(target.transform);
            if (rectTransform != null && canvas != null)
            {
                Canvas root = canvas.rootCanvas;
                root.ApplyScreenLayout();
                Vector3 world = rectTransform.TransformPoint(rectTransform.rect.center);
                return RectTransformUtility.WorldToScreenPoint(root.eventCameraForEvents, world);
            }
            Camera camera = Camera.main;
            if (camera != null) return camera.WorldToScreenPoint(target.transform.position);
            return target.transform.position;
        }

        private PointerEventData GetPointer()
        {
            if (m_Pointer == null) m_Pointer = new PointerEventData(this) { pointerId = 0 };
            m_Pointer.Reset();
            return m_Pointer;
        }

        // The object the finger hits at target: none if it is inactive or a CanvasGroup above it blocks raycasts.
        private static GameObject HitObject(GameObject target)
        {
            // Only an inactive object or a blocking CanvasGroup stops the hit. Unlike a Unity
            // raycast, a Graphic with raycastTarget off, or an object covering the target, does
            // not stop it.
            if (target == null || !target.activeInHierarchy) return null;
            for (Transform t = target.transform; t != null; t = t.parent)
            {
                CanvasGroup group = t.GetComponent<CanvasGroup>();
                if (group != null && group.enabled)
                {
                    if (!group.blocksRaycasts) return null;
                    if (group.ignoreParentGroups) break;
                }
            }
            return target;
        }

        private static RaycastResult MakeRaycast(GameObject hit, Vector2 position)
        {
            if (hit == null) return default;
            var result = new RaycastResult { gameObject = hit, screenPosition = position, worldPosition = hit.transform.position };
            Canvas canvas = Canvas.FindCanvasOf(hit.transform);
            if (canvas != null)
            {
                Canvas root = canvas.rootCanvas;
                result.module = root.GetComponent<BaseRaycaster>();
                result.sortingOrder = canvas.sortingOrder;
                if (hit.transform is RectTransform rt && RectTransformUtility.ScreenPointToWorldPointInRectangle(rt, position, root.eventCameraForEvents, out Vector3 world))
                    result.worldPosition = world;
            }
            return result;
        }

        private void MovePointer(PointerEventData pointer, GameObject hit, Vector2 position)
        {
            pointer.delta = position - pointer.position;
            pointer.position = position;
            pointer.pointerCurrentRaycast = MakeRaycast(hit, position);
            HandlePointerExitAndEnter(pointer, hit);
        }

        private bool PointerDown(GameObject target, Vector2 position)
        {
            if (m_PointerIsDown) PointerRelease(target, m_Pointer.position);
            PointerEventData pointer = GetPointer();
            GameObject hit = HitObject(target);
            pointer.position = position;
            pointer.delta = Vector2.zero;
            pointer.pointerCurrentRaycast = MakeRaycast(hit, position);
            if (hit == null) return false;
            m_PointerIsDown = true;
            int enterCount = HandlePointerExitAndEnter(pointer, hit);

            pointer.eligibleForClick = true;
            pointer.delta = Vector2.zero;
            pointer.dragging = false;
            pointer.useDragThreshold = true;
            pointer.pressPosition = position;
            pointer.pointerPressRaycast = pointer.pointerCurrentRaycast;

            DeselectIfSelectionChanged(hit, pointer);

            GameObject newPressed = ExecuteEvents.ExecuteHierarchy(hit, pointer, ExecuteEvents.pointerDownHandler);
            GameObject newClick = ExecuteEvents.GetEventHandler<IPointerClickHandler>(hit);
            if (newPressed == null) newPressed = newClick;

            float time = Time.unscaledTime;
            if (newPressed != null && newPressed == pointer.lastPress && time - pointer.clickTime < 0.3f)
                ++pointer.clickCount;
            else
                pointer.clickCount = 1;
            pointer.clickTime = time;

            pointer.pointerPress = newPressed;
            pointer.rawPointerPress = hit;
            pointer.pointerClick = newClick;

            pointer.pointerDrag = ExecuteEvents.GetEventHandler<IDragHandler>(hit);
            if (pointer.pointerDrag != null) ExecuteEvents.Execute(pointer.pointerDrag, pointer, ExecuteEvents.initializePotentialDrag);
            return enterCount > 0 || newPressed != null || pointer.pointerDrag != null;
        }

        private bool PointerRelease(GameObject target, Vector2 position)
        {
            if (!m_PointerIsDown) return false;
            PointerEventData pointer = m_Pointer;
            GameObject hit = HitObject(target);
            pointer.delta = position - pointer.position;
            pointer.position = position;
            pointer.pointerCurrentRaycast = MakeRaycast(hit, position);
            bool received = false;

            received |= ExecuteEvents.Execute(pointer.pointerPress, pointer, ExecuteEvents.pointerUpHandler);

            GameObject clickHandler = ExecuteEvents.GetEventHandler<IPointerClickHandler>(hit);
            if (pointer.pointerClick != null && pointer.pointerClick == clickHandler && pointer.eligibleForClick)
                received |= ExecuteEvents.Execute(pointer.pointerClick, pointer, ExecuteEvents.pointerClickHandler);
            if (pointer.pointerDrag != null && pointer.dragging)
                received |= ExecuteEvents.ExecuteHierarchy(hit, pointer, ExecuteEvents.dropHandler) != null;

            pointer.eligibleForClick = false;
            pointer.pointerPress = null;
            pointer.rawPointerPress = null;
            pointer.pointerClick = null;

            if (pointer.pointerDrag != null && pointer.dragging)
                received |= ExecuteEvents.Execute(pointer.pointerDrag, pointer, ExecuteEvents.endDragHandler);
            pointer.dragging = false;
            pointer.pointerDrag = null;

            // The finger leaves the screen: the pointer exits what it was over.
            received |= HandlePointerExitAndEnter(pointer, null) > 0;
            m_PointerIsDown = false;
            return received;
        }

        private bool PointerClickOnly(GameObject target, Vector2 position)
        {
            GameObject hit = HitObject(target);
            if (hit == null) return false;
            PointerEventData pointer = m_PointerIsDown ? m_Pointer : GetPointer();
            pointer.delta = Vector2.zero;
            pointer.position = position;
            pointer.pointerCurrentRaycast = MakeRaycast(hit, position);
            if (!m_PointerIsDown)
            {
                pointer.pressPosition = position;
                pointer.pointerPressRaycast = pointer.pointerCurrentRaycast;
                pointer.clickCount = 1;
                pointer.clickTime = Time.unscaledTime;
            }
            // Only the click is sent, with no down or up before it. Unity's input module never
            // sends a click without a press and release on the same object.
            return ExecuteEvents.ExecuteHierarchy(hit, pointer, ExecuteEvents.pointerClickHandler) != null;
        }

        private bool PointerBeginDrag(GameObject target, Vector2 position)
        {
            bool received = false;
            if (!m_PointerIsDown) received |= PointerDown(target, position);
            if (!m_PointerIsDown) return received;
            PointerEventData pointer = m_Pointer;
            if (pointer.dragging) return received;
            MovePointer(pointer, HitObject(target), position);
            if (pointer.pointerDrag == null) return received;
            // The drag begins at once, with no check against pixelDragThreshold. Unity's input
            // module waits until the pointer has moved past that threshold.
            received |= ExecuteEvents.Execute(pointer.pointerDrag, pointer, ExecuteEvents.beginDragHandler);
            pointer.dragging = true;
            if (pointer.pointerPress != pointer.pointerDrag)
            {
                ExecuteEvents.Execute(pointer.pointerPress, pointer, ExecuteEvents.pointerUpHandler);
                pointer.eligibleForClick = false;
                pointer.pointerPress = null;
                pointer.rawPointerPress = null;
            }
            return received;
        }

        private bool PointerDrag(GameObject target, Vector2 position)
        {
            bool received = false;
            if (!m_PointerIsDown || !m_Pointer.dragging) received |= PointerBeginDrag(target, m_PointerIsDown ? m_Pointer.position : position);
            if (!m_PointerIsDown) return received;
            PointerEventData pointer = m_Pointer;
            MovePointer(pointer, HitObject(target), position);
            if (pointer.pointerDrag == null || !pointer.dragging) return received;
            return ExecuteEvents.Execute(pointer.pointerDrag, pointer, ExecuteEvents.dragHandler) || received;
        }

        private void DeselectIfSelectionChanged(GameObject currentOverGo, BaseEventData pointerEvent)
        {
            GameObject selectHandlerGO = ExecuteEvents.GetEventHandler<ISelectHandler>(currentOverGo);
            if (selectHandlerGO != m_CurrentSelected) SetSelectedGameObject(null, pointerEvent);
        }

        // Sends exit to the objects the pointer leaves and enter to those it reaches (up to their common parent).
        private static int HandlePointerExitAndEnter(PointerEventData currentPointerData, GameObject newEnterTarget)
        {
            int count = 0;
            if (newEnterTarget == null || currentPointerData.pointerEnter == null)
            {
                foreach (GameObject hovered in currentPointerData.hovered.ToArray())
                {
                    if (ExecuteEvents.Execute(hovered, currentPointerData, ExecuteEvents.pointerExitHandler)) count++;
                }
                currentPointerData.hovered.Clear();
                if (newEnterTarget == null)
                {
                    currentPointerData.pointerEnter = null;
                    return count;
                }
            }
            if (currentPointerData.pointerEnter == newEnterTarget) return count;

            GameObject commonRoot = FindCommonRoot(currentPointerData.pointerEnter, newEnterTarget);
            if (currentPointerData.pointerEnter != null)
            {
                for (Transform t = currentPointerData.pointerEnter.transform; t != null; t = t.parent)
                {
                    if (commonRoot != null && commonRoot.transform == t) break;
                    if (ExecuteEvents.Execute(t.gameObject, currentPointerData, ExecuteEvents.pointerExitHandler)) count++;
                    currentPointerData.hovered.Remove(t.gameObject);
                }
            }
            currentPointerData.pointerEnter = newEnterTarget;
            for (Transform t = newEnterTarget.transform; t != null && t.gameObject != commonRoot; t = t.parent)
            {
                if (ExecuteEvents.Execute(t.gameObject, currentPointerData, ExecuteEvents.pointerEnterHandler)) count++;
                currentPointerData.hovered.Add(t.gameObject);
            }
            return count;
        }

        private static GameObject FindCommonRoot(GameObject g1, GameObject g2)
        {
            if (g1 == null || g2 == null) return null;
            for (Transform t1 = g1.transform; t1 != null; t1 = t1.parent)
            {
                for (Transform t2 = g2.transform; t2 != null; t2 = t2.parent)
                {
                    if (t1 == t2) return t1.gameObject;
                }
            }
            return null;
        }

        public override string ToString()
        {
            // Only the selected object is shown, where Unity also appends the current input
            // module's description.
            return "<b>Selected:</b>" + currentSelectedGameObject;
        }
    }
}
