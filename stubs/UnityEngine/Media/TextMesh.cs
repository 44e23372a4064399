// Stand-in for Unity's UnityEngine.TextMesh (Unity engine): keeps its color; draws nothing.
namespace UnityEngine
{
    public sealed class TextMesh : Component
    {
        private Color m_Color = Color.white;

        public Color color
        {
            get { return m_Color; }
            set { m_Color = value; }
        }
    }
}
