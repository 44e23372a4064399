// Stand-in for Unity's UnityEngine.UI.Text (Unity UI): keeps the text and its settings; draws nothing.
namespace UnityEngine.UI
{
    public class Text : MaskableGraphic
    {
        [SerializeField] protected string m_Text = string.Empty;
        [SerializeField] private int m_FontSize = 14;

        public virtual string text
        {
            get => m_Text;
            set
            {
                value ??= string.Empty;
                if (m_Text == value) return;
                m_Text = value;
                SetVerticesDirty();
                SetLayoutDirty();
            }
        }

        public int fontSize
        {
            get => m_FontSize;
            set
            {
                m_FontSize = value;
                SetVerticesDirty();
            }
        }

        /// <summary>
        /// Only stored; in Unity, changing it marks the vertices and layout dirty.
        /// </summary>
        public bool supportRichText { get; set; } = true;
    }
}
