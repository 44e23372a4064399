using System.Collections.Generic;

namespace CalveNor.TalviDex.TapMatch.Levels.Model
{
    /// <summary>
    /// The tray of a level: the tapped tiles, each beside the others of its icon; three equal icons leave it
    /// </summary>
    internal class LevelStack
    {
        internal const int SIZE = 9;

        internal int maxSize = SIZE;
        internal readonly List<Tile> tiles = new List<Tile>();

        internal bool isFull => tiles.Count >= maxSize;

        /// <summary>
        /// Puts the tile after the last of its icon; returns the three that leave, or null
        /// </summary>
        internal List<Tile> Add(Tile tile)
        {
            var index = tiles.FindLastIndex(t => t.iconNumber == tile.iconNumber);
            tiles.Insert(index + 1, tile);
            var triple = tiles.FindAll(t => t.iconNumber == tile.iconNumber);
            if (triple.Count < 3) return null;
            tiles.RemoveAll(triple.Contains);
            return triple;
        }
    }
}
