// Stand-in for Unity's UnityEngine.CanvasRenderer (Unity UI): keeps the colour and alpha that a Graphic is drawn with; draws nothing.
namespace UnityEngine
{
    public sealed class CanvasRenderer : Component
    {
        private Color m_Color = Color.white;

        public bool cull { get; set; }
        public bool cullTransparentMesh { get; set; }

        public Color GetColor()
        {
            return m_Color;
        }

        public void SetColor(Color color)
        {
            m_Color = color;
        }

        public float GetAlpha()
        {
            return m_Color.a;
        }

        public void SetAlpha(float alpha)
        {
            m_Color.a = alpha;
        }
    }
}
