// Stand-in for Unity's UnityEngine.UI.Graphic and MaskableGraphic (Unity UI): colour, raycast target, material and colour cross-fades; draws nothing.
using System;
using System.Collections;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        [SerializeField] protected Material m_Material;
        [SerializeField] private Color m_Color = Color.white;
        [SerializeField] private bool m_RaycastTarget = true;

        [NonSerialized] private CanvasRenderer m_CanvasRenderer;
        [NonSerialized] private Coroutine m_ColorTween;
        [NonSerialized] private bool m_VertsDirty;
        [NonSerialized] private bool m_MaterialDirty;
        [NonSerialized] private bool m_LayoutDirty;

        public virtual Color color
        {
            get => m_Color;
            set
            {
                if (m_Color.Equals(value)) return;
                m_Color = value;
                SetVerticesDirty();
            }
        }

        public virtual bool raycastTarget
        {
            get => m_RaycastTarget;
            set => m_RaycastTarget = value;
        }

        /// <summary>
        /// Null in this stub, whereas Unity returns the default canvas material, so material stays
        /// null here until m_Material is set.
        /// </summary>
        public virtual Material defaultMaterial => null;

        public virtual Material material
        {
            get => m_Material != null ? m_Material : defaultMaterial;
            set
            {
                if (m_Material == value) return;
                m_Material = value;
                SetMaterialDirty();
            }
        }

        /// <summary>
        /// Returns material unchanged, whereas Unity first passes it through the IMaterialModifier
        /// components on the object.
        /// </summary>
        public virtual Material materialForRendering => material;

        /// <summary>
        /// Null here, whereas Unity's Graphic returns a shared white texture.
        /// </summary>
        public virtual Texture mainTexture => null;

        public RectTransform rectTransform => transform as RectTransform;

        /// <summary>
        /// Looked up again on every read and only checks enabled, whereas Unity caches the canvas
        /// and takes the nearest one that is active and enabled.
        /// </summary>
        public Canvas canvas => Canvas.FindCanvasOf(transform);

        public CanvasRenderer canvasRenderer
        {
            get
            {
                if (m_CanvasRenderer == null)
                {
                    m_CanvasRenderer = GetComponent<CanvasRenderer>();
                    if (m_CanvasRenderer == null) m_CanvasRenderer = gameObject.AddComponent<CanvasRenderer>();
                }
                return m_CanvasRenderer;
            }
        }

        // Draw order inside the root canvas (index of this object in the canvas hierarchy), -1 outside a canvas.
        public int depth
        {
            get
            {
                Canvas c = canvas;
                if (c == null) return -1;
                int index = 0;
                return HierarchyIndex(c.rootCanvas.transform, transform, ref index) ? index : -1;
            }
        }

        private static bool HierarchyIndex(Transform node, Transform target, ref int index)
        {
            if (node == target) return true;
            index++;
            for (int i = 0; i < node.childCount; i++)
            {
                if (HierarchyIndex(node.GetChild(i), target, ref index)) return true;
            }
            return false;
        }

        /// <summary>
        /// Each Set...Dirty method here only sets its flag, whereas Unity also queues the graphic
        /// or its layout for a canvas rebuild and fires the dirty callbacks, so nothing is rebuilt
        /// in this stub.
        /// </summary>
        public virtual void SetAllDirty()
        {
            SetLayoutDirty();
            SetVerticesDirty();
            SetMaterialDirty();
        }

        public virtual void SetLayoutDirty()
        {
            m_LayoutDirty = true;
        }

        public virtual void SetVerticesDirty()
        {
            m_VertsDirty = true;
        }

        public virtual void SetMaterialDirty()
        {
            m_MaterialDirty = true;
        }

        // Builds the quad of the rect in the graphic's colour (nothing is drawn from it).
        protected virtual void OnPopulateMesh(VertexHelper vh)
        {
            Rect r = rectTransform != null ? rectTransform.rect : new Rect(0f, 0f, 0f, 0f);
            Color c = color;
            vh.Clear();
            vh.AddVert(new Vector3(r.xMin, r.yMin), c, new Vector2(0f, 0f));
            vh.AddVert(new Vector3(r.xMin, r.yMax), c, new Vector2(0f, 1f));
            vh.AddVert(new Vector3(r.xMax, r.yMax), c, new Vector2(1f, 1f));
            vh.AddVert(new Vector3(r.xMax, r.yMin), c, new Vector2(1f, 0f));
            vh.AddTriangle(0, 1, 2);
            vh.AddTriangle(2, 3, 0);
        }

        public virtual void SetNativeSize() { }

        // A point is on the graphic unless a raycast filter above it (a CanvasGroup that blocks no raycasts, a mask) refuses it.
        public virtual bool Raycast(Vector2 sp, Camera eventCamera)
        {
            if (!isActiveAndEnabled) return false;
            bool ignoreParentGroups = false;
            for (Transform t = transform; t != null; t = t.parent)
            {
                bool continueTraversal = true;
                foreach (Component component in t.GetComponents<Component>())
                {
                    if (component is Canvas c && c.enabled && c.overrideSorting) continueTraversal = false;
                    if (component is not ICanvasRaycastFilter filter) continue;
                    if (component is Behaviour behaviour && !behaviour.isActiveAndEnabled) continue;
                    if (component is CanvasGroup group)
                    {
                        if (ignoreParentGroups) continue;
                        if (group.ignoreParentGroups) ignoreParentGroups = true;
                    }
                    if (!filter.IsRaycastLocationValid(sp, eventCamera)) return false;
                }
                if (!continueTraversal) break;
            }
            return true;
        }

        public virtual void CrossFadeColor(Color targetColor, float duration, bool ignoreTimeScale, bool useAlpha)
        {
            CrossFadeColor(targetColor, duration, ignoreTimeScale, useAlpha, true);
        }

        // Fades the canvasRenderer colour to targetColor (the channels chosen) over duration seconds; at once if duration <= 0.
        public virtual void CrossFadeColor(Color targetColor, float duration, bool ignoreTimeScale, bool useAlpha, bool useRGB)
        {
            if (!useRGB && !useAlpha) return;
            Color start = canvasRenderer.GetColor();
            Color end = new Color(
                useRGB ? targetColor.r : start.r,
                useRGB ? targetColor.g : start.g,
                useRGB ? targetColor.b : start.b,
                useAlpha ? targetColor.a : start.a);
            if (m_ColorTween != null)
            {
                StopCoroutine(m_ColorTween);
                m_ColorTween = null;
            }
            if (start.Equals(end)) return;
            if (duration <= 0f || !gameObject.activeInHierarchy)
            {
                canvasRenderer.SetColor(end);
                return;
            }
            m_ColorTween = StartCoroutine(ColorTween(start, end, duration, ignoreTimeScale));
        }

        public virtual void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
        {
            CrossFadeColor(new Color(1f, 1f, 1f, alpha), duration, ignoreTimeScale, true, false);
        }

        private IEnumerator ColorTween(Color start, Color end, float duration, bool ignoreTimeScale)
        {
            float elapsed = 0f;
            while (elapsed < duration)
            {
                elapsed += ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
                canvasRenderer.SetColor(Color.Lerp(start, end, Mathf.Clamp01(elapsed / duration)));
                yield return null;
            }
            canvasRenderer.SetColor(end);
            m_ColorTween = null;
        }
    }

    public abstract class MaskableGraphic : Graphic
    {
        [Serializable]
        public class CullStateChangedEvent : UnityEvent<bool> { }

        [SerializeField] private bool m_Maskable = true;
        [SerializeField] private CullStateChangedEvent m_OnCullStateChanged = new CullStateChangedEvent();

        public bool maskable
        {
            get => m_Maskable;
            // Only stores the flag, whereas Unity also marks the stencil for recalculation and
            // sets the material dirty when the value changes.
            set => m_Maskable = value;
        }

        public CullStateChangedEvent onCullStateChanged
        {
            get => m_OnCullStateChanged;
            set => m_OnCullStateChanged = value;
        }
    }
}
