/*
 * Turns touches on the level screen into game actions, building on the shared touch tracking in
 * its base class. A press in the upper band selects a bottom-panel power, and a press elsewhere
 * forwards a click to the player-panel power on the touched side. Dragging moves the power cursor
 * and pulls each tile the finger passes over toward the touch. Releasing finds the tile under the
 * finger, then either applies a selected click power or runs the automatic power followed by the
 * level's normal click.
 */
using UnityEngine;
using CalveNor.TalviDex.TapMatch.Levels.Model;
using CalveNor.TalviDex.TapMatch.Services;
using CalveNor.TalviDex.TapMatch.Shared.Model.Powers;

namespace CalveNor.TalviDex.TapMatch.Levels.View
{
    internal class GameLevelTouchHandler : LevelTouchHandler
    {
        /// <summary>
        /// Tolerance added to LevelView.LEVEL_POSITION_RADIUS in every hit test, so a touch
        /// slightly outside a tile's circle still counts as touching it.
        /// </summary>
        private protected static readonly float ALLOWED_ERROR = 0.3f;

        /// <summary>
        /// Also reports blocked while OnReleased is inside level.OnClick, so the base Process
        /// starts no new touch during that click.
        /// </summary>
        private protected override bool inputBlocked { get { return levelView.gameInputBlocked || levelView.wasMakingClick; } }

        // ==============================
        // ========== TOUCHES ===========
        // ==============================

        private protected override void OnStart(Touch touch)
        {
            // localPosition comes from GetLevelPositionFromScreenPosition, which puts 0 at the
            // canvas centre, so this splits on a fixed canvas-local height.
            if (touch.localPosition.y > 300) // bottom panel
            {
                if (PowerHelper.IsPowerSelectionEnabled())
                {
                    Power power = BottomPanelView.current.Convert(touch.localPosition);

                    // The haptic pulse plays only when SelectPower returns true, so a press that
                    // selects nothing stays silent.
                    if (Level.current.powers.SelectPower(power))
                    {
                        HapticService.Play(HapticType.MEDIUM_2);
                    }
                }
            }
            else // game area
            {
                // The side is picked by the sign of GetX; for example, a local x of 900 gives (900
                // - 1000) / radius, which is below zero, so LEFT.
                LevelView.half playerHalf = GetX(touch.localPosition) < 0 ? LevelView.half.LEFT : LevelView.half.RIGHT;

                // Convert may return null when no power sits under the point, and then nothing is
                // clicked.
                PlayerPanelView.current.powers.Convert(touch.localPosition)?.OnClick(playerHalf);
            }
        }

        private protected override void OnDragged(Touch touch)
        {
            if (levelView.wereComboToolTipsShown)
            {
                levelView.HideComboToolTips();
            }

            levelView.selectedPanel?.powers.cursor.OnDrag(touch.localPosition);

            // Each tile inside the hit circle is moved toward the finger only once per touch;
            // createdTiles remembers the tiles already handled, so later drag frames skip them.
            foreach (Tile tile in level.enumerable)
            {
                if (!touch.createdTiles.Contains(tile)) // lastly create only new tiles but not all within radius
                {
                    if (MathHelper.IsInsideCircle(tile.position, GetX(touch.localPosition), GetY(touch.localPosition), LevelView.LEVEL_POSITION_RADIUS + ALLOWED_ERROR))
                    {
                        if (Cells.TryGet(tile, out CellView cell))
                        {
                            // touch.x and touch.y are the level-unit coordinates refreshed by the
                            // base UpdateTouchXY before this hook runs.
                            cell.MoveToTouch(touch.x, touch.y);
                        }

                        touch.createdTiles.Add(tile);
                    }
                }
            }
        }

        private protected override void OnReleased(Touch touch)
        {
            levelView.selectedPanel?.powers.cursor.OnRelease(touch.localPosition);

            // find the closest tile
            Tile tile = FindClosestAccessibleTile(touch.x, touch.y);

            // The cursor release above has already run, so only the tile action is skipped when
            // the finger ends on no tile or on a blocked tile.
            if (tile == null || tile.color == level.blockColor)
            {
                return;
            }

            // A selected click power uses the tap, and the automatic power and normal click are
            // skipped.
            if (PowerHelper.IsClickSelected())
            {
                PowerHelper.OnClick(level, tile);

                return;
            }

            AutoPowerHelper.OnClick(level, tile);

            // The flag is raised only for the span of level.OnClick, so both inputBlocked and the
            // base Process reject presses that arrive meanwhile.
            levelView.wasMakingClick = true;
            level.OnClick(tile);
            levelView.wasMakingClick = false;
        }

        private protected override void OnCancelled(Touch touch)
        {
            levelView.selectedPanel?.powers.cursor.OnCancel(touch.localPosition);
        }

        /// <summary>
        /// Returns the first tile in level.enumerable order whose widened circle contains (x, y);
        /// distances are not compared, so where circles overlap, the earlier tile wins.
        /// </summary>
        internal Tile FindClosestAccessibleTile(float x, float y)
        {
            foreach (Tile tile in level.enumerable)
            {
                if (MathHelper.IsInsideCircle(tile.position, x, y, LevelView.LEVEL_POSITION_RADIUS + ALLOWED_ERROR))
                {
                    return tile;
                }
            }

            return null;
        }
    }
}
