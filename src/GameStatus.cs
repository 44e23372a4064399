/// <summary>
/// Lo stato di una partita comunicato agli eventi di gioco
/// </summary>
public enum GameStatus
{
    /// <summary>
    /// Numbered 0 and 1 by declaration order; reordering changes their values.
    /// </summary>
    LevelStarted,
    LevelRestarted
}
