// Stand-in for Unity's UnityEngine.EventSystems.BaseRaycaster (Unity UI): the base of the modules that find what lies under a screen point.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public abstract class BaseRaycaster : UIBehaviour
    {
        public abstract void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList);

        public abstract Camera eventCamera { get; }

        public virtual int sortOrderPriority => int.MinValue;

        public virtual int renderOrderPriority => int.MinValue;

        public override string ToString()
        {
            return "Name: " + gameObject + "\neventCamera: " + eventCamera + "\nsortOrderPriority: " + sortOrderPriority + "\nrenderOrderPriority: " + renderOrderPriority;
        }
    }
}
