// Stand-in for Unity's UnityEngine.UI.Image (Unity UI): a sprite graphic with its type and fill settings; draws nothing.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Image : MaskableGraphic
    {
        public enum Type
        {
            Simple = 0,
            Sliced = 1,
            Tiled = 2,
            Filled = 3
        }

        public enum FillMethod
        {
            Horizontal = 0,
            Vertical = 1,
            Radial90 = 2,
            Radial180 = 3,
            Radial360 = 4
        }

        public enum OriginHorizontal { Left = 0, Right = 1 }

        public enum OriginVertical { Bottom = 0, Top = 1 }

        public enum Origin90 { BottomLeft = 0, TopLeft = 1, TopRight = 2, BottomRight = 3 }

        public enum Origin180 { Bottom = 0, Left = 1, Top = 2, Right = 3 }

        public enum Origin360 { Bottom = 0, Right = 1, Top = 2, Left = 3 }

        [SerializeField] private Sprite m_Sprite;
        [System.NonSerialized] private Sprite m_OverrideSprite;
        [SerializeField] private Type m_Type = Type.Simple;
        [SerializeField] private bool m_PreserveAspect;
        [SerializeField] private bool m_FillCenter = true;
        [SerializeField] private FillMethod m_FillMethod = FillMethod.Radial360;
        [SerializeField] private float m_FillAmount = 1f;
        [SerializeField] private bool m_FillClockwise = true;
        [SerializeField] private int m_FillOrigin;
        [SerializeField] private float m_PixelsPerUnitMultiplier = 1f;

        public Sprite sprite
        {
            get => m_Sprite;
            set
            {
                if (m_Sprite == value) return;
                m_Sprite = value;
                SetAllDirty();
            }
        }

        public Sprite overrideSprite
        {
            get => m_OverrideSprite != null ? m_OverrideSprite : sprite;
            set
            {
                if (m_OverrideSprite == value) return;
                m_OverrideSprite = value;
                SetAllDirty();
            }
        }

        public Type type
        {
            get => m_Type;
            set
            {
                m_Type = value;
                SetVerticesDirty();
            }
        }

        public bool preserveAspect
        {
            get => m_PreserveAspect;
            set
            {
                m_PreserveAspect = value;
                SetVerticesDirty();
            }
        }

        /// <summary>
        /// Like fillClockwise and fillOrigin, this only stores the value, whereas Unity's setter
        /// also sets the vertices dirty on a change.
        /// </summary>
        public bool fillCenter
        {
            get => m_FillCenter;
            set => m_FillCenter = value;
        }

        public FillMethod fillMethod
        {
            get => m_FillMethod;
            set
            {
                if (m_FillMethod == value) return;
                m_FillMethod = value;
                m_FillOrigin = 0;
                SetVerticesDirty();
            }
        }

        public float fillAmount
        {
            get => m_FillAmount;
            set
            {
                m_FillAmount = Mathf.Clamp01(value);
                SetVerticesDirty();
            }
        }

        public bool fillClockwise
        {
            get => m_FillClockwise;
            set => m_FillClockwise = value;
        }

        public int fillOrigin
        {
            get => m_FillOrigin;
            set => m_FillOrigin = value;
        }

        public float pixelsPerUnitMultiplier
        {
            get => m_PixelsPerUnitMultiplier;
            set => m_PixelsPerUnitMultiplier = Mathf.Max(0.01f, value);
        }

        /// <summary>
        /// Stored only: this Image is not an ICanvasRaycastFilter, so unlike Unity no alpha test
        /// limits raycast hits.
        /// </summary>
        public float alphaHitTestMinimumThreshold { get; set; }

        public bool useSpriteMesh { get; set; }

        public override Texture mainTexture => overrideSprite != null ? overrideSprite.texture : null;

        // Sprite pixels per canvas unit: the sprite's pixelsPerUnit over the canvas's referencePixelsPerUnit.
        public float pixelsPerUnit
        {
            get
            {
                float spritePixelsPerUnit = 100f;
                if (overrideSprite != null) spritePixelsPerUnit = overrideSprite.pixelsPerUnit;
                float referencePixelsPerUnit = 100f;
                Canvas c = canvas;
                if (c != null) referencePixelsPerUnit = c.referencePixelsPerUnit;
                // Unity leaves the multiplier out of pixelsPerUnit, but here it is included, so
                // with sprite 100, reference 100 and multiplier 2 this gives 2, and SetNativeSize
                // makes a 64-pixel-wide sprite 32 wide instead of 64.
                return spritePixelsPerUnit / referencePixelsPerUnit * m_PixelsPerUnitMultiplier;
            }
        }

        // Sizes the RectTransform to the sprite's pixel size.
        public override void SetNativeSize()
        {
            Sprite active = overrideSprite;
            RectTransform rt = rectTransform;
            if (active == null || rt == null) return;
            float w = active.rect.width / pixelsPerUnit;
            float h = active.rect.height / pixelsPerUnit;
            rt.anchorMax = rt.anchorMin;
            rt.sizeDelta = new Vector2(w, h);
            SetAllDirty();
        }
    }
}
