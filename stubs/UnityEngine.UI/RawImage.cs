// Stand-in for Unity's UnityEngine.UI.RawImage (Unity UI): a texture graphic with its uvRect; draws nothing.
namespace UnityEngine.UI
{
    public class RawImage : MaskableGraphic
    {
        [SerializeField] private Texture m_Texture;
        [SerializeField] private Rect m_UVRect = new Rect(0f, 0f, 1f, 1f);

        public Texture texture
        {
            get => m_Texture;
            set
            {
                if (m_Texture == value) return;
                m_Texture = value;
                SetVerticesDirty();
                SetMaterialDirty();
            }
        }

        public Rect uvRect
        {
            get => m_UVRect;
            set
            {
                m_UVRect = value;
                SetVerticesDirty();
            }
        }

        /// <summary>
        /// Null when no texture is set, whereas Unity falls back to the material's texture or a
        /// white texture.
        /// </summary>
        public override Texture mainTexture => m_Texture;

        public override void SetNativeSize()
        {
            Texture tex = mainTexture;
            RectTransform rt = rectTransform;
            if (tex == null || rt == null) return;
            int w = Mathf.RoundToInt(tex.width * uvRect.width);
            int h = Mathf.RoundToInt(tex.height * uvRect.height);
            rt.anchorMax = rt.anchorMin;
            rt.sizeDelta = new Vector2(w, h);
        }
    }
}
