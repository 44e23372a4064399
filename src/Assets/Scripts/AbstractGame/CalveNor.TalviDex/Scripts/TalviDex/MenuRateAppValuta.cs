using UnityEngine;
using CalveNor.Shared.Sounds;
using TMPro;
using CalveNor.Shared.Tracking;
using CalveNor.Shared.Views.Translations;
using CalveNor.Shared.Tracking.AdsLogger;
using CalveNor.Shared.Models;

using UnityEngine.UI;

using CalveNor.Shared.Tracking;

namespace CalveNor.TalviDex.Menus
{
    public class MenuRateValutaApp : MenuRateAppBase
    {

    }
}
