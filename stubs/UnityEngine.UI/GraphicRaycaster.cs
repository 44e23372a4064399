// Stand-in for Unity's UnityEngine.UI.GraphicRaycaster (Unity UI): finds the raycast-target graphics of its canvas under a screen point.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class GraphicRaycaster : BaseRaycaster
    {
        public enum BlockingObjects
        {
            None = 0,
            TwoD = 1,
            ThreeD = 2,
            All = 3
        }

        [SerializeField] private bool m_IgnoreReversedGraphics = true;
        /// <summary>
        /// Raycast here never reads this, so 2D and 3D colliders don't block UI hits as they can in
        /// Unity.
        /// </summary>
        [SerializeField] private BlockingObjects m_BlockingObjects = BlockingObjects.None;

        public bool ignoreReversedGraphics { get => m_IgnoreReversedGraphics; set => m_IgnoreReversedGraphics = value; }

        public BlockingObjects blockingObjects { get => m_BlockingObjects; set => m_BlockingObjects = value; }

        private Canvas canvas => GetComponent<Canvas>();

        public override int sortOrderPriority
        {
            get
            {
                Canvas c = canvas;
                return c != null && c.renderMode == RenderMode.ScreenSpaceOverlay ? c.sortingOrder : base.sortOrderPriority;
            }
        }

        public override int renderOrderPriority
        {
            get
            {
                Canvas c = canvas;
                return c != null && c.renderMode == RenderMode.ScreenSpaceOverlay ? c.rootCanvas.renderOrder : base.renderOrderPriority;
            }
        }

        public override Camera eventCamera
        {
            get
            {
                Canvas c = canvas;
                return c != null ? c.eventCameraForEvents : null;
            }
        }

        public override void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList)
        {
            Canvas c = canvas;
            if (c == null || !c.enabled) return;
            c.rootCanvas.ApplyScreenLayout();
            Camera cam = eventCamera;
            Vector2 position = eventData.position;
            var found = new List<(Graphic graphic, int depth)>();
            int depth = 0;
            Collect(c.transform, true, found, ref depth);
            // Hits are appended in hierarchy order, lowest depth first, whereas Unity sorts
            // candidates by descending depth so the topmost graphic comes first.
            for (int i = 0; i < found.Count; i++)
            {
                Graphic graphic = found[i].graphic;
                if (!graphic.raycastTarget || graphic.canvasRenderer.cull) continue;
                RectTransform rt = graphic.rectTransform;
                if (rt == null || !RectTransformUtility.RectangleContainsScreenPoint(rt, position, cam)) continue;
                if (!graphic.Raycast(position, cam)) continue;
                Vector3 forward = cam != null ? cam.transform.forward : Vector3.forward;
                if (m_IgnoreReversedGraphics && Vector3.Dot(forward, graphic.transform.rotation * Vector3.forward) <= 0f) continue;
                RectTransformUtility.ScreenPointToWorldPointInRectangle(rt, position, cam, out Vector3 worldPosition);
                float distance = cam != null ? Vector3.Dot(forward, worldPosition - cam.transform.position) : 0f;
                if (cam != null && distance < 0f) continue;
                Canvas graphicCanvas = graphic.canvas;
                resultAppendList.Add(new RaycastResult
                {
                    gameObject = graphic.gameObject,
                    module = this,
                    distance = distance,
                    screenPosition = position,
                    worldPosition = worldPosition,
                    worldNormal = -forward,
                    index = resultAppendList.Count,
                    depth = found[i].depth,
                    sortingLayer = graphicCanvas != null ? graphicCanvas.sortingLayerID : 0,
                    sortingOrder = graphicCanvas != null ? graphicCanvas.sortingOrder : 0
                });
            }
        }

        // The active graphics under node in drawing order, leaving out nested canvases that raycast for themselves.
        private static void Collect(Transform node, bool isRoot, List<(Graphic, int)> found, ref int depth)
        {
            if (!node.gameObject.activeInHierarchy) return;
            if (!isRoot)
            {
                // Unity raycasts only the graphics registered to this exact canvas, so a nested
                // canvas's graphics are left out even without a raycaster of their own; here they
                // are kept unless it has one.
                GraphicRaycaster nested = node.GetComponent<GraphicRaycaster>();
                Canvas nestedCanvas = node.GetComponent<Canvas>();
                if (nested != null && nested.isActiveAndEnabled && nestedCanvas != null && nestedCanvas.enabled) return;
            }
            Graphic graphic = node.GetComponent<Graphic>();
            if (graphic != null && graphic.isActiveAndEnabled) found.Add((graphic, depth));
            depth++;
            for (int i = 0; i < node.childCount; i++) Collect(node.GetChild(i), false, found, ref depth);
        }
    }
}
