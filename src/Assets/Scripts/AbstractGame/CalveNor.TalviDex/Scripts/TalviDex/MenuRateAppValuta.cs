/*
 * Adds nothing to MenuRateAppBase, so all of its behavior is inherited.
 */
using UnityEngine;
using TMPro;
using CalveNor.Shared.Models;

using UnityEngine.UI;


namespace CalveNor.TalviDex.Menus
{
    public class MenuRateValutaApp : MenuRateAppBase
    {

    }
}
