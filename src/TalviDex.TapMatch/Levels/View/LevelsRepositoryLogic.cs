using System.Collections.Generic;
using System.Linq;
using CalveNor.TalviDex.TapMatch.Levels.Model;
using UnityEngine;

namespace CalveNor.TalviDex.TapMatch.Levels.View
{
  /// <summary>
  /// The levels' map that TileSetsView reads, from LevelLoader's index: each level stands at "chapter/position"
  /// (Tile.GetLevelPosition) and links back to the level before it; the scene's tile sets, by the chapter they begin
  /// </summary>
  internal static class LevelsRepositoryLogic
  {
    internal class LevelLink
    {
      internal int targetLevelX, targetLevelY;
    }

    internal static List<TileSet> StandardTileSets =>
      Object.FindObjectsOfType<TileSet>().OrderBy(tileSet => tileSet.firstChapterLevel).ToList();

    internal static Dictionary<string, List<LevelLink>> LevelLinksByLevelLevelList
    {
      get
      {
        var links = new Dictionary<string, List<LevelLink>>();
        LevelConfig previous = null;
        foreach (var levelConfig in LevelLoader.levelConfigs.GetAllSorted())
        {
          if (previous != null)
            links[Tile.GetLevelPosition(levelConfig.chapterNumber, levelConfig.position)] = new List<LevelLink>
              { new LevelLink { targetLevelX = previous.chapterNumber, targetLevelY = previous.position } };
          previous = levelConfig;
        }
        return links;
      }
    }

    // a chapter -> the first levels of the chapters after it, the next first (past the last, a place with no set)
    internal static Dictionary<int, List<string>> GetLevelPositionByChapterLevelList
    {
      get
      {
        var chapters = LevelLoader.levelConfigs.GetAllSorted().Select(l => l.chapterNumber).Distinct().ToList();
        return chapters.ToDictionary(chapter => chapter, chapter => chapters.Where(c => c > chapter).DefaultIfEmpty(chapter + 1)
          .Select(c => Tile.GetLevelPosition(c, 1)).ToList());
      }
    }
  }
}
