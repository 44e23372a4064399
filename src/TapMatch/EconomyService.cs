/*
 * Keeps the coin balance in one PlayerPrefs key, zero when unset.
 */
using UnityEngine;

namespace CalveNor.TalviDex.TapMatch
{
    /// <summary>
    /// The player's coins, kept in the PlayerPrefs
    /// </summary>
    internal static class EconomyService
    {
        internal const string COINS_PREF = "tapmatch_coins";

        internal static int coins => PlayerPrefs.GetInt(COINS_PREF, 0);

        internal static bool SpendCoins(int amount)
        {
            // Too few coins: nothing is spent, false returns; 5 coins spending 3 leaves 2.
            if (coins < amount) return false;
            PlayerPrefs.SetInt(COINS_PREF, coins - amount);
            return true;
        }
    }
}
