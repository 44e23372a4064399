/*
 * Holds a level's chapter number, position, difficulty and path; a null or empty path makes the
 * config count as empty.
 */
using CalveNor.TalviDex.TapMatch.Levels.Model.Jsons;
using UnityEngine;

namespace CalveNor.TalviDex.TapMatch.Levels.Model
{
  internal class LevelConfig
  {
    /// <summary>
    /// Chapter 2, position 5 gives "2-5".
    /// </summary>
    internal string trackingId => $"{chapterNumber}-{position}";

    internal bool isEmpty => string.IsNullOrEmpty(path);

    internal int chapterNumber;

    internal int position;

    internal string path;

    internal Difficulty difficulty;

    public override string ToString()
    {
      return $"{trackingId} {path}";
    }
  }
}
