using UnityEngine;

namespace CalveNor.TalviDex.TapMatch.Levels.Model
{
    /// <summary>
    /// A tile of a level: its icon and its place in its layer, in cells (a tile covers Level.TILE_SIZE x Level.TILE_SIZE
    /// cells from x, y; the tiles of the layer above, shifted by a cell, cover it)
    /// </summary>
    internal abstract class Tile
    {
        internal abstract string Type { get; }

        internal Layer layer;
        internal int x, y;
        internal int iconNumber = -1;
        // in the stack (the tray), and gone with its triple
        internal bool pickedUp, solved;

        internal int layerIndex => layer.index;

        // for the tutorial: taken to the stack (or gone from it with its triple), and not free to take
        internal bool IsInSlot => pickedUp || solved;
        internal bool IsUncollectable => !IsAccessible();

        /// <summary>
        /// Where a level stands on the levels' map: its chapter and its position in it
        /// </summary>
        internal static string GetLevelPosition(int chapterNumber, int position) => $"{chapterNumber}/{position}";

        /// <summary>
        /// The centre of the tile, in cells
        /// </summary>
        internal Vector2 position => new Vector2(x + Level.TILE_SIZE / 2f, y + Level.TILE_SIZE / 2f);

        /// <summary>
        /// On the board and covered by no tile of the layers above
        /// </summary>
        internal bool IsAccessible()
        {
            if (pickedUp || solved) return false;
            for (var above = layer.GetNext(); above != null; above = above.GetNext())
            {
                if (!above.IsAreaEmpty(x - Level.TILE_SIZE + 1, y - Level.TILE_SIZE + 1, 2 * Level.TILE_SIZE - 1, 2 * Level.TILE_SIZE - 1))
                    return false;
            }
            return true;
        }
    }
}
