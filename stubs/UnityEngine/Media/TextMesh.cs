// Stand-in for Unity's UnityEngine.TextMesh (Unity engine): keeps its color; draws nothing.
namespace UnityEngine
{
    public sealed class TextMesh : Component
    {
        private Color m_Color = Color.white;
        private string m_Text = "";
        private int m_FontSize;

        public string text
        {
            get { return m_Text; }
            set { m_Text = value; }
        }

        public int fontSize
        {
            get { return m_FontSize; }
            set { m_FontSize = value; }
        }

        public Color color
        {
            get { return m_Color; }
            set { m_Color = value; }
        }
    }
}
