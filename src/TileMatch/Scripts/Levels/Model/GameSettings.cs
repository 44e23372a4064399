using UnityEngine;

namespace CalveNor.TileMatch
{
    /// <summary>
    /// The game's settings, one instance
    /// </summary>
    internal class Settings
    {
        internal static Settings instance = new GameSettings();
    }

    /// <summary>
    /// TapMatch's settings: the shop items that each add a slot to the stack (none on sale)
    /// </summary>
    internal class GameSettings : Settings
    {
        internal string[] itemsThatIncreaseStackSize = new string[0];
    }

    /// <summary>
    /// The shop's purchases, kept when the store confirms them (the billing stand-in never does)
    /// </summary>
    internal static class ShopController
    {
        internal const string PURCHASED_PREF = "shop_purchased_";

        internal static bool IsItemPurchased(string itemId)
        {
            return PlayerPrefs.GetInt(PURCHASED_PREF + itemId, 0) == 1;
        }
    }
}
