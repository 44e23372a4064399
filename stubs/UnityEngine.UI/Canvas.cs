// Stand-in for Unity's UnityEngine.Canvas (Unity UI): keeps its settings and lays a root canvas over the fixed screen, as Unity does.
namespace UnityEngine
{
    public enum RenderMode
    {
        ScreenSpaceOverlay = 0,
        ScreenSpaceCamera = 1,
        WorldSpace = 2
    }

    public sealed class Canvas : Behaviour
    {
        private RenderMode m_RenderMode = RenderMode.ScreenSpaceOverlay;
        private float m_ScaleFactor = 1f;

        public RenderMode renderMode
        {
            get => m_RenderMode;
            set
            {
                m_RenderMode = value;
                ApplyScreenLayout();
            }
        }

        public float scaleFactor
        {
            get => m_ScaleFactor;
            set
            {
                if (value <= 0f) return;
                m_ScaleFactor = value;
                ApplyScreenLayout();
            }
        }

        public int sortingOrder { get; set; }
        public int sortingLayerID { get; set; }
        public string sortingLayerName { get; set; } = "Default";
        public bool overrideSorting { get; set; }
        public Camera worldCamera { get; set; }
        public float planeDistance { get; set; } = 100f;
        public float referencePixelsPerUnit { get; set; } = 100f;
        public bool pixelPerfect { get; set; }
        public int targetDisplay { get; set; }

        public bool isRootCanvas => FindCanvasOf(transform.parent) == null;

        public Canvas rootCanvas
        {
            get
            {
                Canvas root = this;
                for (Canvas c = FindCanvasOf(transform.parent); c != null; c = FindCanvasOf(c.transform.parent)) root = c;
                return root;
            }
        }

        public int renderOrder => rootCanvas.sortingOrder;

        // Lays out every root canvas over the screen (nothing is drawn, so there is nothing more to update).
        public static void ForceUpdateCanvases()
        {
            foreach (Canvas canvas in Object.FindObjectsOfType<Canvas>()) canvas.ApplyScreenLayout();
        }

        private void OnEnable()
        {
            ApplyScreenLayout();
        }

        private void LateUpdate()
        {
            ApplyScreenLayout();
        }

        // The nearest Canvas that is enabled, from t up its parents.
        internal static Canvas FindCanvasOf(Transform t)
        {
            for (; t != null; t = t.parent)
            {
                Canvas canvas = t.GetComponent<Canvas>();
                if (canvas != null && canvas.enabled) return canvas;
            }
            return null;
        }

        // The camera through which this canvas is seen: none for an overlay canvas (its world units are screen pixels).
        internal Camera eventCameraForEvents
        {
            get
            {
                Canvas root = rootCanvas;
                if (root.renderMode == RenderMode.ScreenSpaceOverlay) return null;
                if (root.renderMode == RenderMode.ScreenSpaceCamera) return root.worldCamera;
                return root.worldCamera != null ? root.worldCamera : Camera.main;
            }
        }

        // A root screen-space canvas covers the screen: its size is the screen size over scaleFactor; an overlay canvas sits
        // at the screen centre with scale scaleFactor (world units = pixels), a camera canvas planeDistance in front of its camera.
        internal void ApplyScreenLayout()
        {
            if (m_RenderMode == RenderMode.WorldSpace || !isRootCanvas) return;
            if (transform is not RectTransform rt) return;
            float width = Screen.width;
            float height = Screen.height;
            float scale = m_ScaleFactor;
            rt.anchorMin = Vector2.zero;
            rt.anchorMax = Vector2.zero;
            rt.pivot = new Vector2(0.5f, 0.5f);
            rt.sizeDelta = new Vector2(width / scale, height / scale);
            Camera camera = m_RenderMode == RenderMode.ScreenSpaceCamera ? worldCamera : null;
            if (camera == null)
            {
                rt.position = new Vector3(width * 0.5f, height * 0.5f, 0f);
                rt.rotation = Quaternion.identity;
                rt.localScale = new Vector3(scale, scale, scale);
            }
            else
            {
                Transform ct = camera.transform;
                float distance = planeDistance;
                rt.position = ct.position + ct.forward * distance;
                rt.rotation = ct.rotation;
                float unitsPerPixel = camera.orthographic
                    ? 2f * camera.orthographicSize / height
                    : 2f * distance * Mathf.Tan(camera.fieldOfView * 0.5f * Mathf.Deg2Rad) / height;
                float k = unitsPerPixel * scale;
                rt.localScale = new Vector3(k, k, k);
            }
        }
    }

    public interface ICanvasRaycastFilter
    {
        bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera);
    }
}
