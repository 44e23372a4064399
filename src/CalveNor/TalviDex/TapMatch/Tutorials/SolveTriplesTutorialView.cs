using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using CalveNor.TalviDex.TapMatch.Levels.Model;
using CalveNor.TalviDex.TapMatch.Levels.Unplugged;
using CalveNor.TalviDex.TapMatch.Levels.View;
using CalveNor.TalviDex.TapMatch.Shared.InputManagement;
using UnityEngine;

namespace CalveNor.TalviDex.TapMatch.Tutorials
{
    // <summary>
    // Tutorial that shows the player how to solve triples.
    // </summary>
    internal class SolveTriplesTutorialView : EnterLevelTutorialView
    {
        internal SolveTriplesTutorialView() : base((int)TutorialLevel.SolveTriple) { }

        // the finger that points at the tile to take
        private TutorialStepView tapPrompt => tutorialSteps[1];

        private protected override IEnumerator OnPlayCo()
        {
            yield return base.OnPlayCo();

            // The tutorial tiles are the collectable tiles of the first icon that has three or
            // more of them left.
            var tutorialTiles = this.GetTutorialTiles(this.level).ToArray();
            
            // Slots count from 1. If none of the tiles are in the slot yet, the first tap must
            // bring the taken count to 1.
            int insertSlot = tutorialTiles.Count(t => t.IsInSlot) + 1;
            // Each pass asks for one tap, until three tutorial tiles are in the slot. The tile to
            // point at is indexed by how many tutorial tiles are already there.
            while (tutorialTiles.Count(t => t.IsInSlot) < 3)
            {
                // point to matching tile on the table.

                var tileView = this.levelView.FindTileView(tutorialTiles[tutorialTiles.Count(t => t.IsInSlot)]);
                this.tapPrompt.PointTo(tileView);
                // Input goes to the pointed tile for this step.
                InputRouter.instance.SetReceiver(tileView);

                yield return OperationUtilities.WhenAny(this.WhenInsertToSlot(insertSlot));
                insertSlot++;
            }

            this.tapPrompt.FadeOut();
            Done();
        }

        // the tiles taken to the stack reach that count (a triple leaves it at once)
        private IEnumerator WhenInsertToSlot(int slot)
        {
            // Polls once per frame until the stack holds at least that many tiles.
            while (this.level.gridHistory.takenTiles.Count < slot)
                yield return null;
        }

        private IEnumerable<Tile> GetTutorialTiles(Level level)
        {
            // Tiles within the group keep their order in remainingTiles.
            return level.remainingTiles
                .Where(t => !t.IsUncollectable)
                .GroupBy(t => t.iconNumber)
                .Where(g => g.Count() >= 3)
                .FirstOrDefault();
        }
    }
}
