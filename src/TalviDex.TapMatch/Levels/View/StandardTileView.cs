/*
 * A TileView subtype that adds nothing; TileSetView keeps and clones its prefabs.
 */
using CalveNor.TalviDex.TapMatch.Levels.Model;
using UnityEngine;
using UnityEngine.UI;

namespace CalveNor.TalviDex.TapMatch.Levels.View
{
  internal class StandardTileView : TileView
  {
  }
}
