// Stand-in for Unity's UnityEngine.UI.RectMask2D (Unity UI): clips raycasts to its rect (nothing is drawn to clip).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class RectMask2D : UIBehaviour, ICanvasRaycastFilter
    {
        public RectTransform rectTransform => transform as RectTransform;

        public Vector4 padding { get; set; }

        public Vector2Int softness { get; set; }

        public virtual bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera)
        {
            if (!isActiveAndEnabled) return true;
            // Padding is ignored here, unlike Unity.
            return RectTransformUtility.RectangleContainsScreenPoint(rectTransform, sp, eventCamera);
        }
    }
}
