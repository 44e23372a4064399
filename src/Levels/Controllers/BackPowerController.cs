/*
 * Completes matching tiles as a board power. PerformComplete gathers every level tile whose
 * currentPosition is zero or more, picks one icon number, calls complete() on tiles with that
 * icon, and then starts ContinueCo. ContinueCo waits 0.7 seconds before running the board checks.
 * BackPowerController declares no members.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using CalveNor.TalviDex.TapMatch.Levels.Model;
using CalveNor.TalviDex.TapMatch.Levels.View;
using CalveNor.Shared.Views;
using UnityEngine;

namespace CalveNor.TalviDex.TapMatch.Levels.Controllers
{
    class BackPowerController : SingletonBaseView<BackPowerController>
    {
    }

    class CompletePowerController : SingletonBaseView<CompletePowerController>
    {
        internal void PerformComplete()
        {
            var tiles = LevelView.instance.currentLevel.tiles.ToList().FindAll(t => t.currentPosition >= 0);
            if(!tiles.Any())
            {
                // With no placed tiles it returns before any sound plays or any check runs.
                return;
            }

            var iconNumber = -1;
            var completed = new List<Tile>();
            var t = tiles.FirstOrDefault(t => t.tileState == Tile.TileState.IN_STAGE_COMPLETED);
            if (t == null)
            {
                // Picks the IN_STAGE tile with the highest currentPosition, with ties going to the
                // later index in ControllersHub.layers, so for positions 3 and 5 the tile at 5
                // wins.
                t = tiles.Where(t => t.tileState == Tile.TileState.IN_STAGE && t.currentPosition >= 0).OrderByDescending(t => t.currentPosition).ThenByDescending(t => ControllersHub.layers.IndexOf(t.layer)).FirstOrDefault();
                if(t == null)
                {
                    t = tiles.OrderByDescending(t => t.currentPosition).ThenByDescending(t => ControllersHub.layers.IndexOf(t.layer)).FirstOrDefault();
                }
                if(t != null)
                {
                    iconNumber = t.iconNumber;
                    completed.Add(t);
                    t.complete();
                }
                else
                {
                    LevelView.instance.findLevel();
                    return;
                }
            }
            else
            {
                iconNumber = t.iconNumber;
                // Completes every IN_STAGE_COMPLETED tile that shares the first one's icon.
                completed = tiles.Where(t => t.tileState == Tile.TileState.IN_STAGE_COMPLETED && t.iconNumber == iconNumber).ToList();
                completed.ForEach(t => t.complete());
            }
            // Adds one more tile of that icon, taken in list order from those not yet completed.
            // If there is none, the ?. skips the call.
            tiles.Find(c => c.iconNumber == iconNumber && !completed.Contains(c))?.complete();
            ControllersHub.BoardController.removeTitlesFromHoles();
            ControllersHub.SoundController.CompletePowerPlay();
            StartCoroutine(ContinueCo());
        }

        internal IEnumerator ContinueCo()
        {
            yield return new WaitForSeconds(.7f);
            ControllersHub.BoardController.checkForTripple();
            ControllersHub.BoardController.checkForReverse();
            ControllersHub.BoardController.checkHoleStatus(() =>
            {
                // Runs only when checkHoleStatus calls this callback.
                ControllersHub.GameController.CheckForNoMoreTiles();
            });
        }
    }
}
