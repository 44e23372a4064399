// Stand-in for TextMeshPro's TMP_Text, TextMeshProUGUI and TextMeshPro (TMPro package): keep the text and its settings; draw nothing.
using System.Globalization;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public abstract class TMP_Text : MaskableGraphic
    {
        [SerializeField] protected string m_text = string.Empty;
        [SerializeField] protected float m_fontSize = 36f;
        [SerializeField] protected float m_fontSizeMin = 18f;
        [SerializeField] protected float m_fontSizeMax = 72f;
        [SerializeField] protected bool m_enableAutoSizing;
        [SerializeField] protected FontStyles m_fontStyle = FontStyles.Normal;
        [SerializeField] protected TextAlignmentOptions m_textAlignment = TextAlignmentOptions.TopLeft;
        [SerializeField] protected TMP_FontAsset m_fontAsset;
        [SerializeField] protected Material m_sharedMaterial;
        [SerializeField] protected bool m_isRichText = true;
        [SerializeField] protected bool m_isRightToLeft;
        [SerializeField] protected Vector4 m_margin;
        [SerializeField] protected bool m_enableWordWrapping = true;
        [SerializeField] protected TextOverflowModes m_overflowMode = TextOverflowModes.Overflow;
        [SerializeField] protected int m_maxVisibleCharacters = 99999;
        [SerializeField] protected float m_characterSpacing;
        [SerializeField] protected float m_lineSpacing;

        public virtual string text
        {
            get => m_text;
            set
            {
                if (m_text == value) return;
                m_text = value ?? string.Empty;
                SetVerticesDirty();
                SetLayoutDirty();
            }
        }

        public void SetText(string sourceText)
        {
            text = sourceText;
        }

        public void SetText(string sourceText, bool syncTextInputBox)
        {
            text = sourceText;
        }

        public void SetText(StringBuilder sourceText)
        {
            text = sourceText == null ? string.Empty : sourceText.ToString();
        }

        public void SetText(string sourceText, float arg0)
        {
            text = Format(sourceText, arg0, 0f, 0f);
        }

        public void SetText(string sourceText, float arg0, float arg1)
        {
            text = Format(sourceText, arg0, arg1, 0f);
        }

        public void SetText(string sourceText, float arg0, float arg1, float arg2)
        {
            text = Format(sourceText, arg0, arg1, arg2);
        }

        // TMP's format: {0}, {1}, {2} stand for the arguments; {0:2} writes the argument with 2 decimals.
        private static string Format(string format, float arg0, float arg1, float arg2)
        {
            if (format == null) return string.Empty;
            float[] args = { arg0, arg1, arg2 };
            var sb = new StringBuilder();
            for (int i = 0; i < format.Length; i++)
            {
                char c = format[i];
                int close = c == '{' ? format.IndexOf('}', i) : -1;
                if (close > i + 1)
                {
                    string inside = format.Substring(i + 1, close - i - 1);
                    string[] parts = inside.Split(':');
                    if (int.TryParse(parts[0], out int index) && index >= 0 && index < args.Length)
                    {
                        int decimals = 0;
                        if (parts.Length > 1) int.TryParse(parts[1], out decimals);
                        sb.Append(args[index].ToString("F" + decimals, CultureInfo.InvariantCulture));
                        i = close;
                        continue;
                    }
                }
                sb.Append(c);
            }
            return sb.ToString();
        }

        public float alpha
        {
            get => color.a;
            set
            {
                Color c = color;
                c.a = value;
                color = c;
            }
        }

        public float fontSize
        {
            get => m_fontSize;
            set
            {
                m_fontSize = value;
                SetVerticesDirty();
            }
        }

        /// <summary>
        /// Unlike TextMeshPro, whose setters flag the text for a new layout, the font size limits,
        /// auto-sizing and every option from richText down to lineSpacing only store the value here
        /// and mark nothing dirty.
        /// </summary>
        public float fontSizeMin
        {
            get => m_fontSizeMin;
            set => m_fontSizeMin = value;
        }

        public float fontSizeMax
        {
            get => m_fontSizeMax;
            set => m_fontSizeMax = value;
        }

        public bool enableAutoSizing
        {
            get => m_enableAutoSizing;
            set => m_enableAutoSizing = value;
        }

        public FontStyles fontStyle
        {
            get => m_fontStyle;
            set
            {
                m_fontStyle = value;
                SetVerticesDirty();
            }
        }

        public TextAlignmentOptions alignment
        {
            get => m_textAlignment;
            set
            {
                m_textAlignment = value;
                SetVerticesDirty();
            }
        }

        public TMP_FontAsset font
        {
            get => m_fontAsset;
            set
            {
                m_fontAsset = value;
                SetAllDirty();
            }
        }

        public Material fontSharedMaterial
        {
            get => m_sharedMaterial != null ? m_sharedMaterial : (m_fontAsset != null ? m_fontAsset.material : null);
            set => m_sharedMaterial = value;
        }

        public bool richText
        {
            get => m_isRichText;
            set => m_isRichText = value;
        }

        public bool isRightToLeftText
        {
            get => m_isRightToLeft;
            set => m_isRightToLeft = value;
        }

        public Vector4 margin
        {
            get => m_margin;
            set => m_margin = value;
        }

        public bool enableWordWrapping
        {
            get => m_enableWordWrapping;
            set => m_enableWordWrapping = value;
        }

        public TextOverflowModes overflowMode
        {
            get => m_overflowMode;
            set => m_overflowMode = value;
        }

        public int maxVisibleCharacters
        {
            get => m_maxVisibleCharacters;
            set => m_maxVisibleCharacters = value;
        }

        public float characterSpacing
        {
            get => m_characterSpacing;
            set => m_characterSpacing = value;
        }

        public float lineSpacing
        {
            get => m_lineSpacing;
            set => m_lineSpacing = value;
        }

        // Nothing is laid out into a mesh here; the text is already up to date.
        /// <summary>The characters and links of the text as it stands (see TMP_TextUtilities).</summary>
        public TMP_TextInfo textInfo => new TMP_TextInfo(m_text);

        /// <summary>
        /// The body is empty in this stub, while TextMeshPro's ForceMeshUpdate rebuilds the mesh
        /// and textInfo at once; here textInfo is built anew from the text on every read, so no
        /// update call is needed.
        /// </summary>
        public virtual void ForceMeshUpdate(bool ignoreActiveState = false, bool forceTextReparsing = false) { }
    }

    public class TextMeshProUGUI : TMP_Text
    {
    }

    public class TextMeshPro : TMP_Text
    {
        /// <summary>
        /// Both values are only stored here, while TextMeshPro's sortingOrder and sortingLayerID
        /// read and write its MeshRenderer's.
        /// </summary>
        public int sortingOrder { get; set; }

        public int sortingLayerID { get; set; }
    }
}
