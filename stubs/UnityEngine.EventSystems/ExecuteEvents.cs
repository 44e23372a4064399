// Stand-in for Unity's UnityEngine.EventSystems.ExecuteEvents (Unity UI): sends an event to the active, enabled handlers of an object.
using System;
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public static class ExecuteEvents
    {
        public delegate void EventFunction<T1>(T1 handler, BaseEventData eventData);

        public static T ValidateEventData<T>(BaseEventData data) where T : class
        {
            // Null data gives an ArgumentException that names "null" in this stub, while Unity's
            // message calls data.GetType() and so throws a NullReferenceException.
            if (data is not T t)
                throw new ArgumentException(string.Format("Invalid type: {0} passed to event expecting {1}", data == null ? "null" : data.GetType().ToString(), typeof(T)));
            return t;
        }

        public static EventFunction<IPointerEnterHandler> pointerEnterHandler { get; } = (h, e) => h.OnPointerEnter(ValidateEventData<PointerEventData>(e));
        public static EventFunction<IPointerExitHandler> pointerExitHandler { get; } = (h, e) => h.OnPointerExit(ValidateEventData<PointerEventData>(e));
        public static EventFunction<IPointerDownHandler> pointerDownHandler { get; } = (h, e) => h.OnPointerDown(ValidateEventData<PointerEventData>(e));
        public static EventFunction<IPointerUpHandler> pointerUpHandler { get; } = (h, e) => h.OnPointerUp(ValidateEventData<PointerEventData>(e));
        public static EventFunction<IPointerClickHandler> pointerClickHandler { get; } = (h, e) => h.OnPointerClick(ValidateEventData<PointerEventData>(e));
        public static EventFunction<IInitializePotentialDragHandler> initializePotentialDrag { get; } = (h, e) => h.OnInitializePotentialDrag(ValidateEventData<PointerEventData>(e));
        public static EventFunction<IBeginDragHandler> beginDragHandler { get; } = (h, e) => h.OnBeginDrag(ValidateEventData<PointerEventData>(e));
        public static EventFunction<IDragHandler> dragHandler { get; } = (h, e) => h.OnDrag(ValidateEventData<PointerEventData>(e));
        public static EventFunction<IEndDragHandler> endDragHandler { get; } = (h, e) => h.OnEndDrag(ValidateEventData<PointerEventData>(e));
        public static EventFunction<IDropHandler> dropHandler { get; } = (h, e) => h.OnDrop(ValidateEventData<PointerEventData>(e));
        public static EventFunction<IScrollHandler> scrollHandler { get; } = (h, e) => h.OnScroll(ValidateEventData<PointerEventData>(e));
        public static EventFunction<IUpdateSelectedHandler> updateSelectedHandler { get; } = (h, e) => h.OnUpdateSelected(e);
        public static EventFunction<ISelectHandler> selectHandler { get; } = (h, e) => h.OnSelect(e);
        public static EventFunction<IDeselectHandler> deselectHandler { get; } = (h, e) => h.OnDeselect(e);
        public static EventFunction<ISubmitHandler> submitHandler { get; } = (h, e) => h.OnSubmit(e);
        /// <summary>
        /// Unity's ExecuteEvents also has a moveHandler, which this stub leaves out.
        /// </summary>
        public static EventFunction<ICancelHandler> cancelHandler { get; } = (h, e) => h.OnCancel(e);

        // The components of go that implement T and may receive events (a Behaviour must be active and enabled).
        private static List<T> GetEventList<T>(GameObject go) where T : IEventSystemHandler
        {
            var results = new List<T>();
            if (go == null || !go.activeInHierarchy) return results;
            foreach (Component component in go.GetComponents<Component>())
            {
                if (component is not T handler) continue;
                if (component is Behaviour behaviour && !behaviour.isActiveAndEnabled) continue;
                results.Add(handler);
            }
            return results;
        }

        public static bool Execute<T>(GameObject target, BaseEventData eventData, EventFunction<T> functor) where T : IEventSystemHandler
        {
            List<T> handlers = GetEventList<T>(target);
            foreach (T handler in handlers)
            {
                try
                {
                    functor(handler, eventData);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
            return handlers.Count > 0;
        }

        public static GameObject ExecuteHierarchy<T>(GameObject root, BaseEventData eventData, EventFunction<T> callbackFunction) where T : IEventSystemHandler
        {
            if (root == null) return null;
            for (Transform t = root.transform; t != null; t = t.parent)
            {
                if (Execute(t.gameObject, eventData, callbackFunction)) return t.gameObject;
            }
            return null;
        }

        public static bool CanHandleEvent<T>(GameObject go) where T : IEventSystemHandler
        {
            return GetEventList<T>(go).Count > 0;
        }

        public static GameObject GetEventHandler<T>(GameObject root) where T : IEventSystemHandler
        {
            if (root == null) return null;
            for (Transform t = root.transform; t != null; t = t.parent)
            {
                if (CanHandleEvent<T>(t.gameObject)) return t.gameObject;
            }
            return null;
        }
    }
}
