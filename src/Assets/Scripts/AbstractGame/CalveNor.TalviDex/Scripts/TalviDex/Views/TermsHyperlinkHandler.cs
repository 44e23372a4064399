using System;
using CalveNor.Shared.Views;
using CalveNor.Shared.Views.Translations;
using CalveNor.Shared.Loader;
using UnityEngine;

namespace CalveNor.TalviDex.Menus
{
    /// <summary>
    /// Turns a clicked link id into a terms path, opens it, then plays the button click sound.
    /// </summary>
    internal class TermsHyperlinkHandler : AbstractHyperlinkHandler
    {
        /// <summary>
        /// Linkcontroller returns clicked hyperlink id which can be an url or only id
        /// </summary>
        /// <param name="linkID">URL or ID</param>
        internal override void OnLinkIDClick(string linkID)
        {
            // Convert ID to relative language path (e.g. "en/0_terms")
            string link = LinkConverter.ConvertToTermsLink(linkID);

            // Open the relative language path from the StreamingAssets Front Matter
            FrontMatter.UrlLoader.Instance.openUrl(link);
            AudioManager.Instance.InterfaceSound(Suoni.BtnClick);
        }
    }
}
