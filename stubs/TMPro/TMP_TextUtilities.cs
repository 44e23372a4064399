// Stand-in for TextMeshPro's link lookup (TMPro package: TMP_TextUtilities.FindIntersectingLink, TMP_TextInfo.linkInfo): with no
// glyphs, the text is laid out plainly on one line across its RectTransform, each visible character the same width.
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;

namespace TMPro
{
    public struct TMP_LinkInfo
    {
        internal string linkId;
        public int linkTextfirstCharacterIndex;
        public int linkTextLength;

        public string GetLinkID() => linkId;
    }

    public class TMP_TextInfo
    {
        public int characterCount;
        public int linkCount;
        public TMP_LinkInfo[] linkInfo = new TMP_LinkInfo[0];

        // The visible characters and the links of a rich text: <link="id">text</link>, other tags left out.
        internal TMP_TextInfo(string text)
        {
            List<TMP_LinkInfo> links = new List<TMP_LinkInfo>();
            foreach (Match parte in Regex.Matches(text ?? "", "<link=\"?([^\">]*)\"?>|</link>|<[^>]*>|[^<]+|<"))
            {
                if (parte.Groups[1].Success)
                    links.Add(new TMP_LinkInfo { linkId = parte.Groups[1].Value, linkTextfirstCharacterIndex = characterCount });
                else if (parte.Value == "</link>" && links.Count > 0)
                {
                    TMP_LinkInfo link = links[links.Count - 1];
                    link.linkTextLength = characterCount - link.linkTextfirstCharacterIndex;
                    links[links.Count - 1] = link;
                }
                else if (!parte.Value.StartsWith("<") || parte.Value == "<")
                    characterCount += parte.Value.Length;
            }
            linkInfo = links.ToArray();
            linkCount = linkInfo.Length;
        }
    }

    public static class TMP_TextUtilities
    {
        /// <summary>The index in textInfo.linkInfo of the link under the screen point, or -1.</summary>
        public static int FindIntersectingLink(TMP_Text text, Vector3 position, Camera camera)
        {
            RectTransform rect = text.rectTransform;
            TMP_TextInfo info = text.textInfo;
            if (info.characterCount == 0 || !RectTransformUtility.ScreenPointToLocalPointInRectangle(rect, position, camera, out Vector2 locale)
                || !rect.rect.Contains(locale))
                return -1;
            int carattere = Mathf.Min(info.characterCount - 1, (int)((locale.x - rect.rect.xMin) / rect.rect.width * info.characterCount));
            for (int i = 0; i < info.linkCount; i++)
                if (carattere >= info.linkInfo[i].linkTextfirstCharacterIndex && carattere < info.linkInfo[i].linkTextfirstCharacterIndex + info.linkInfo[i].linkTextLength)
                    return i;
            return -1;
        }
    }
}
