using CalveNor.TalviDex.TapMatch.Levels.View;
using CalveNor.TalviDex.TapMatch.Levels.View.Powers;
using CalveNor.TalviDex.TapMatch.Shared.InputManagement;
using UnityEngine;

namespace CalveNor.TalviDex.TapMatch.Shared.Model.Powers
{
    // the powers of the level's buttons, by their short type
    internal enum ShortType
    {
        Back,
        Complete,
        Reshuffle
    }

    /// <summary>
    /// A power used on the level in play: it takes one of the power's count and does its work; with none left, or no level
    /// in play, it does nothing and answers false (while a tutorial is open, nothing)
    /// </summary>
    internal static class PowerHelper
    {
        internal static bool AttemptUsePower(ShortType shortType)
        {
            var power = Power.FindByShortType(shortType.ToString());
            var levelView = Object.FindObjectOfType<LevelViewBase>();
            var level = levelView?.level;
            if (power.amount <= 0 || level == null || !level.CanPerformCalls())
                return false;
            // an open tutorial takes the taps: the buttons do nothing, but the one it lets through
            if (InputRouter.instance.receiver != null && InputRouter.instance.receiver != (object)PowerView.FindByShortType(shortType.ToString()))
                return true;

            switch (shortType)
            {
                case ShortType.Back:
                    // the last tile taken goes back to the board; with none in the stack nothing is used
                    if (level.UndoLastTile() == null)
                        return true;
                    break;
                case ShortType.Complete:
                    levelView.Moved(level.CompleteTriple());
                    break;
                case ShortType.Reshuffle:
                    // the icons of the board deal again: each tile gets the view of its new icon
                    level.levelInitializer.Reshuffle();
                    foreach (var tile in level.remainingTiles)
                    {
                        Object.DestroyImmediate(levelView.FindTileView(tile).gameObject);
                        levelView.AddTileView(tile);
                    }
                    break;
            }

            power.Use(false);
            power.Save();
            PowerView.FindByShortType(shortType.ToString())?.ShowValue(power.amount);
            Debug.Log($"[POWER] {shortType}: {power.amount}");
            return true;
        }
    }
}
