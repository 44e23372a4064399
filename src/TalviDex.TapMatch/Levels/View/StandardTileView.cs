using CalveNor.TalviDex.TapMatch.Levels.Model;
using CalveNor.TalviDex.TapMatch.UI.Shared.StatusCounter.View;
using UnityEngine;
using UnityEngine.UI;

namespace CalveNor.TalviDex.TapMatch.Levels.View
{
  internal class StandardTileView : TileView
  {
  }
}
