using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using CalveNor.TalviDex.TapMatch.Levels.Model;
using CalveNor.TalviDex.TapMatch.Levels.Unplugged;
using CalveNor.TalviDex.TapMatch.Levels.View;
using UnityEngine;

namespace CalveNor.TalviDex.TapMatch.Tutorials
{
    // <summary>
    // Tutorial that shows the player how to solve triples.
    // </summary>
    internal class SolveTriplesTutorialView : EnterLevelTutorialView
    {
        private protected override IEnumerator OnPlayCo()
        {
            yield return base.OnPlayCo();

            var tutorialTiles = this.GetTutorialTiles(this.level).ToArray();
            
            int insertSlot = tutorialTiles.Count(t => t.IsInSlot) + 1;
            while (tutorialTiles.Count(t => t.IsInSlot) < 3)
            {
                // point to matching tile on the table.

                this.tapPrompt.PointTo(this.levelView.GetTileView(tutorialTiles[tutorialTiles.Count(t => t.IsInSlot)]));

                yield return OperationUtilities.WhenAny(this.WhenInsertToSlot(insertSlot));
            }

            this.tapPrompt.FadeOut();
        }

        private IEnumerable<Tile> GetTutorialTiles(Level level)
        {
            return level.ActiveTiles
                .Where(t => !t.IsUncollectable)
                .GroupBy(t => t.AnimalType)
                .Where(g => g.Count() >= 3)
                .FirstOrDefault();
        }
    }
}
