using CalveNor.TalviDex.TapMatch.Levels.Model.Jsons;
using UnityEngine;

namespace CalveNor.TalviDex.TapMatch.Levels.Model
{
  internal class LevelConfig
  {
    internal string trackingId => null;

    internal bool isEmpty => false;

    internal int chapterNumber;

    internal int position;

    internal string path;

    internal Difficulty difficulty;

    public override string ToString()
    {
      return null;
    }
  }
}
