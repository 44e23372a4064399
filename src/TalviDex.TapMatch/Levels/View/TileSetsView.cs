/*
 * Finds the tile set view for a level by walking level links to a chapter's first level. Awake
 * pairs child i of this object with StandardTileSets[i] and keys it by that set's first chapter
 * level position. The children must therefore be in the same order and at least as many as the
 * sets. GetTileSetView follows first links until it reaches such a key. GetLastChapterTileSetView
 * steps from one chapter's set to the next.
 */
using System.Collections.Generic;
using CalveNor.Shared.Views;
using CalveNor.TalviDex.TapMatch.Levels.Model;
using UnityEngine;

namespace CalveNor.TalviDex.TapMatch.Levels.View
{
  internal class TileSetsView : SingletonBaseView<TileSetsView>
  {
    private Dictionary<string, TileSetView> tileSetViewsByLevelPosition;

    internal override void Awake()
    {
      base.Awake();
      tileSetViewsByLevelPosition = new Dictionary<string, TileSetView>();
      var standardTileSets = LevelsRepositoryLogic.StandardTileSets;
      for (int i = 0; i < standardTileSets.Count; i++)
      {
        var tileSetView = transform.GetChild(i).GetComponent<TileSetView>();
        var firstChapterLevelPosition = standardTileSets[i].firstChapterLevelPosition;
        tileSetViewsByLevelPosition[firstChapterLevelPosition] = tileSetView;
      }
    }

    internal TileSetView GetTileSetView(string levelPath)
    {
      if (LevelsRepositoryLogic.LevelLinksByLevelLevelList.TryGetValue(levelPath, out var levelLinks))
      {
        var chapterLevelLink = levelLinks[0];
        var levelPosition = Tile.GetLevelPosition(chapterLevelLink.targetLevelX,
          chapterLevelLink.targetLevelY);
        // Each step follows the first link; a position with no links falls back to the first
        // chapter's view.
        while (tileSetViewsByLevelPosition.ContainsKey(levelPosition) == false)
        {
          if (LevelsRepositoryLogic.LevelLinksByLevelLevelList.TryGetValue(levelPosition,
            out var prevLevelLinks))
          {
            chapterLevelLink = prevLevelLinks[0];
            levelPosition = Tile.GetLevelPosition(chapterLevelLink.targetLevelX, chapterLevelLink.targetLevelY);
          }
          else
          {
            return GetFirstChapterTileSetView();
          }
        }

        return tileSetViewsByLevelPosition[levelPosition];
      }

      // A path with no links must itself be a chapter's first position, or the indexer throws
      // KeyNotFoundException.
      return tileSetViewsByLevelPosition[levelPath];
    }

    internal TileSetView GetLastChapterTileSetView()
    {
      int tileSetCount = tileSetViewsByLevelPosition.Count;
      var tileSetView = tileSetViewsByLevelPosition["0/0"];
      // Post-decrement allows at most count + 1 steps: with 3 sets the loop runs for 3, 2, 1 and
      // 0, so a chain that leads back on itself still ends.
      while (tileSetCount-- >= 0)
      {
        var level = tileSetView.tileSet.firstChapterLevel;
        var nextLevelPosition = LevelsRepositoryLogic.GetLevelPositionByChapterLevelList[level][0];
        if (tileSetViewsByLevelPosition.TryGetValue(nextLevelPosition, out var nextTileSetView))
        {
          tileSetView = nextTileSetView;
          continue;
        }

        break;
      }
      return tileSetView;
    }

    internal TileSetView GetFirstChapterTileSetView()
    {
      return tileSetViewsByLevelPosition[Tile.GetLevelPosition(1, 1)];
    }
  }
}
