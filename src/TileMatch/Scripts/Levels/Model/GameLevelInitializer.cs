/*
 * Increases the level's maximum stack size by one for each purchased item listed in the
 * GameSettings itemsThatIncreaseStackSize list; for example, base 7 with two of three items
 * purchased gives 9.
 */
using UnityEngine;
using CalveNor.TalviDex.TapMatch.Levels.Model;
using CalveNor.Shared;

namespace CalveNor.TileMatch
{
    internal class GameLevelInitializer : LevelInitializer
    {
        private protected override int GetAdjustedMaxStackSize(int maxStackSize)
        {
            foreach (string itemId in ((GameSettings)Settings.instance).itemsThatIncreaseStackSize)
            {
                if (ShopController.IsItemPurchased(itemId))
                {
                    maxStackSize++;
                }
            }
            return maxStackSize;
        }
    }
}
