using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;

namespace CalveNor.Shared.Views
{
    /// <summary>
    /// On a TextMeshPro text: a tap on one of its &lt;link="id"&gt; hands the link's id (an url or only an id) to OnLinkIDClick
    /// </summary>
    public abstract class AbstractHyperlinkHandler : MonoBehaviour, IPointerClickHandler
    {
        internal abstract void OnLinkIDClick(string linkID);

        public void OnPointerClick(PointerEventData eventData)
        {
            TMP_Text testo = GetComponent<TMP_Text>();
            // -1 means the tap hit no link. The press camera maps the screen point onto the text.
            int link = TMP_TextUtilities.FindIntersectingLink(testo, eventData.position, eventData.pressEventCamera);
            if (link != -1)
                OnLinkIDClick(testo.textInfo.linkInfo[link].GetLinkID());
        }
    }
}
