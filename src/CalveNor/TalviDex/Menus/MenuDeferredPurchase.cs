/*
 * Simple menu shown by Open; pressing continue just hides it, with no state change and no
 * follow-up menu.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.Video;
using CalveNor.Shared.Models;
using Object = UnityEngine.Object;

namespace CalveNor.TalviDex.Menus
{
    public class MenuDeferredPurchase : MenuInterfaccia
    {
        internal void Open()
        {
            ShowMenu();
        }

        public void ContinuePressed()
        {
            HideMenu();
        }
    }
}
