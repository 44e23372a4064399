/*
 * Opens store pages with Application.OpenURL, picking the iOS or Android link by
 * Application.platform: RateApp builds the link from this app's identifier, while OpenStorePage
 * uses the links stored on a GiocoMoreGames entry.
 */
using UnityEngine;

namespace CalveNor.TalviDex
{
    /// <summary>
    /// Apre le pagine dello store (dell'app o di un altro gioco).
    /// </summary>
    internal static class StoreUtils
    {
        internal static void RateApp()
        {
            switch (Application.platform)
            {
                case RuntimePlatform.IPhonePlayer:
                    Application.OpenURL("itms-apps://itunes.apple.com/app/" + Application.identifier);
                    break;
                default:
                    Application.OpenURL("market://details?id=" + Application.identifier);
                    break;
            }
        }

        /// <summary>
        /// The links are passed to OpenURL as stored, with nothing added; only iPhone uses linkIOS.
        /// </summary>
        internal static void OpenStorePage(GiocoMoreGames gioco)
        {
            switch (Application.platform)
            {
                case RuntimePlatform.IPhonePlayer:
                    Application.OpenURL(gioco.linkIOS);
                    break;
                default:
                    Application.OpenURL(gioco.linkAndroid);
                    break;
            }
        }
    }
}
