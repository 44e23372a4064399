// Stand-in for Unity's UnityEngine.SpriteRenderer (Unity engine): keeps sprite, color, flips and size; draws nothing.
namespace UnityEngine
{
    public enum SpriteDrawMode
    {
        Simple = 0,
        Sliced = 1,
        Tiled = 2
    }

    public class SpriteRenderer : Renderer
    {
        private Sprite m_Sprite;
        private Color m_Color = Color.white;
        private bool m_FlipX;
        private Vector2 m_Size;
        private SpriteDrawMode m_DrawMode = SpriteDrawMode.Simple;

        internal override string DefaultMaterialName => "Sprites-Default";

        public Sprite sprite
        {
            get { return m_Sprite; }
            set
            {
                m_Sprite = value;
                // In Simple mode the drawn size follows the sprite, as in Unity.
                if (m_DrawMode == SpriteDrawMode.Simple && value != null) m_Size = (Vector2)value.bounds.size;
            }
        }

        public Color color
        {
            get { return m_Color; }
            set { m_Color = value; }
        }

        public bool flipX
        {
            get { return m_FlipX; }
            set { m_FlipX = value; }
        }

        public SpriteDrawMode drawMode
        {
            get { return m_DrawMode; }
            set { m_DrawMode = value; }
        }

        public Vector2 size
        {
            get { return m_Size; }
            set { m_Size = value; }
        }

        internal override bool TryGetLocalBounds(out Bounds local)
        {
            local = default(Bounds);
            if (m_Sprite == null) return false;
            if (m_DrawMode == SpriteDrawMode.Simple)
            {
                local = m_Sprite.bounds;
                Vector3 c = local.center;
                if (m_FlipX) c.x = -c.x;
                local.center = c;
            }
            else
            {
                // Sliced and Tiled bounds here are centred on the object and ignore the sprite's
                // pivot, unlike Unity, where the pivot still places the drawn rectangle.
                local = new Bounds(Vector3.zero, new Vector3(m_Size.x, m_Size.y, 0f));
            }
            return true;
        }
    }
}
