namespace CalveNor.TalviDex.TapMatch.Levels.Model
{
    /// <summary>
    /// The chapters of the levels, as LevelConfigs counts them and the levels index names them
    /// </summary>
    internal enum Chapter
    {
        /// <summary>
        /// Starting at 1 makes the integer casts match chapter numbers. Chapter + 1 and the stop at
        /// Five rely on consecutive values.
        /// </summary>
        One = 1,
        Two,
        Three,
        Four,
        Five
    }

    /// <summary>
    /// The kind of a level's config
    /// </summary>
    internal enum Difficulty
    {
        Long
    }
}
