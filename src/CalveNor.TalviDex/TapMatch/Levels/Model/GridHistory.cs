using System.Collections.Generic;
using System.Linq;

namespace CalveNor.TalviDex.TapMatch.Levels.Model
{
    /// <summary>
    /// The tiles taken from a level's board, in order; those still in the stack can go back (the Back power)
    /// </summary>
    internal class GridHistory
    {
        internal readonly List<Tile> takenTiles = new List<Tile>();

        internal Tile[] performedStates => takenTiles.Where(tile => tile.pickedUp).ToArray();
    }
}
