// Stand-in for Unity's UnityEngine.Texture, Texture2D, RenderTexture, CustomRenderTexture and Sprite (Unity engine): sizes and pixels in memory, no GPU.
using UnityEngine.Experimental.Rendering;

namespace UnityEngine
{
    public enum FilterMode
    {
        Point = 0,
        Bilinear = 1,
        Trilinear = 2
    }

    public enum TextureFormat
    {
        Alpha8 = 1,
        ARGB4444 = 2,
        RGB24 = 3,
        RGBA32 = 4,
        ARGB32 = 5,
        RGB565 = 7,
        R16 = 9,
        RGBA4444 = 13,
        BGRA32 = 14,
        RHalf = 15,
        RGHalf = 16,
        RGBAHalf = 17,
        RFloat = 18,
        RGFloat = 19,
        RGBAFloat = 20
    }

    public enum RenderTextureFormat
    {
        ARGB32 = 0,
        Depth = 1,
        ARGBHalf = 2,
        Shadowmap = 3,
        RGB565 = 4,
        ARGB4444 = 5,
        ARGB1555 = 6,
        Default = 7,
        ARGB2101010 = 8,
        DefaultHDR = 9,
        ARGB64 = 10,
        ARGBFloat = 11,
        RGFloat = 12,
        RGHalf = 13,
        RFloat = 14,
        RHalf = 15,
        R8 = 16,
        ARGBInt = 17,
        RGInt = 18,
        RInt = 19,
        BGRA32 = 20
    }

    public enum SpriteMeshType
    {
        FullRect = 0,
        Tight = 1
    }

    public class Texture : Object
    {
        internal int m_Width;
        internal int m_Height;

        public int width => m_Width;

        public int height => m_Height;

        public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
    }

    public class Texture2D : Texture
    {
        private Color32[] m_Pixels;

        // A new texture is clear (all pixels 0), as in Unity's RGBA32 textures.
        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, -1, false) { }

        public Texture2D(int width, int height, TextureFormat textureFormat, int mipCount, bool linear)
        {
            m_Width = width;
            m_Height = height;
            m_Pixels = new Color32[System.Math.Max(0, width) * System.Math.Max(0, height)];
        }

        public Color32[] GetPixels32()
        {
            return (Color32[])m_Pixels.Clone();
        }

        // Copies the pixels of RenderTexture.active (source rect, from the bottom left) into this texture at (destX, destY).
        public void ReadPixels(Rect source, int destX, int destY)
        {
            RenderTexture rt = RenderTexture.active;
            if (rt == null) return;
            for (int y = 0; y < (int)source.height; y++)
            {
                for (int x = 0; x < (int)source.width; x++)
                {
                    int sx = (int)source.x + x, sy = (int)source.y + y, dx = destX + x, dy = destY + y;
                    if (sx < 0 || sy < 0 || sx >= rt.width || sy >= rt.height || dx < 0 || dy < 0 || dx >= m_Width || dy >= m_Height) continue;
                    m_Pixels[dy * m_Width + dx] = rt.m_Pixels[sy * rt.width + sx];
                }
            }
        }

        // Uploads to the GPU in Unity; there is none here.
        public void Apply()
        {
        }
    }

    public class RenderTexture : Texture
    {
        // What a camera drew: nothing renders here, so it stays clear.
        internal Color32[] m_Pixels;

        public RenderTexture(int width, int height, int depth, RenderTextureFormat format)
        {
            m_Width = width;
            m_Height = height;
            m_Pixels = new Color32[System.Math.Max(0, width) * System.Math.Max(0, height)];
        }

        public static RenderTexture active { get; set; }

        // Frees the GPU copy in Unity; there is none here.
        public void Release()
        {
        }

        // ---- host side ----

        /// <summary>Draws a pixel (from the bottom left) as the GPU would when a camera renders here; outside the texture nothing happens.</summary>
        public void SetPixel(int x, int y, Color32 color)
        {
            if (x >= 0 && y >= 0 && x < width && y < height) m_Pixels[y * width + x] = color;
        }
    }

    public class CustomRenderTexture : RenderTexture
    {
        public CustomRenderTexture(int width, int height, GraphicsFormat format) : base(width, height, 0, RenderTextureFormat.Default)
        {
        }

        public bool doubleBuffered { get; set; }
    }

    public class Sprite : Object
    {
        private Texture2D m_Texture;
        private Rect m_Rect;
        private Vector2 m_Pivot;
        private float m_PixelsPerUnit;

        // A blank placeholder sprite: 100x100 pixels at 100 pixels per unit (one unit square), pivot at the centre.
        public Sprite()
        {
            m_Rect = new Rect(0f, 0f, 100f, 100f);
            m_Pivot = new Vector2(50f, 50f);
            m_PixelsPerUnit = 100f;
        }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f, uint extrude = 0,
            SpriteMeshType meshType = SpriteMeshType.Tight, Vector4 border = default(Vector4), bool generateFallbackPhysicsShape = false)
        {
            var s = new Sprite();
            s.m_Texture = texture;
            s.m_Rect = rect;
            s.m_Pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height);
            s.m_PixelsPerUnit = pixelsPerUnit;
            return s;
        }

        public Texture2D texture => m_Texture;

        public Rect rect => m_Rect;

        public float pixelsPerUnit => m_PixelsPerUnit;

        public Bounds bounds
        {
            get
            {
                var size = new Vector3(m_Rect.width / m_PixelsPerUnit, m_Rect.height / m_PixelsPerUnit, 0f);
                var center = new Vector3((m_Rect.width * 0.5f - m_Pivot.x) / m_PixelsPerUnit, (m_Rect.height * 0.5f - m_Pivot.y) / m_PixelsPerUnit, 0f);
                return new Bounds(center, size);
            }
        }
    }
}

namespace UnityEngine.Experimental.Rendering
{
    public enum GraphicsFormat
    {
        None = 0,
        R8_SRGB = 1,
        R8G8_SRGB = 2,
        R8G8B8_SRGB = 3,
        R8G8B8A8_SRGB = 4,
        R8_UNorm = 5,
        R8G8_UNorm = 6,
        R8G8B8_UNorm = 7,
        R8G8B8A8_UNorm = 8
    }
}
