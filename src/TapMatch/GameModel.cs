using UnityEngine;

namespace CalveNor.TalviDex.TapMatch
{
    /// <summary>
    /// The state of a TapMatch game: the level played (from 1), the tiles gone in triples, the mode and who of the two
    /// has cleared the level
    /// </summary>
    internal static class GameModel
    {
        internal static int LevelNumber = 1;
        internal static int TilesSolved;
        internal static bool multiplayer;
        internal static bool Player1CompletedLevel;
        internal static bool Player2CompletedLevel;
        internal static bool RevivingLevel;
        internal static bool FinishedRoundOffline;

        internal static void Reset(bool multiplayer)
        {
            LevelNumber = 1;
            TilesSolved = 0;
            GameModel.multiplayer = multiplayer;
            Player1CompletedLevel = Player2CompletedLevel = RevivingLevel = FinishedRoundOffline = false;
        }
    }

    /// <summary>
    /// The size of a level's cell in the world (a tile is two cells wide)
    /// </summary>
    internal static class GameConfig
    {
        internal const float TILE_SIZE = 0.4f;
    }

    /// <summary>
    /// The levels completed, alone and in two, and the best count of tiles solved in a game, kept in the PlayerPrefs
    /// </summary>
    internal static class ProgressManager
    {
        internal const string CompletedLevels = "tapmatch_completed_";
        internal const string CompletedLevelsMultiplayer = "tapmatch_completed_multiplayer_";
        internal const string BEST_TILES_SOLVED = "tapmatch_best_tiles_solved";

        // the level played, completed before
        internal static bool GetLevelCompleted(string completedLevels)
        {
            return PlayerPrefs.GetInt(completedLevels + GameModel.LevelNumber, 0) == 1;
        }

        internal static void SetLevelCompleted(string completedLevels)
        {
            PlayerPrefs.SetInt(completedLevels + GameModel.LevelNumber, 1);
        }

        internal static void CompareBestScore(int tilesSolved)
        {
            if (tilesSolved > PlayerPrefs.GetInt(BEST_TILES_SOLVED, 0))
                PlayerPrefs.SetInt(BEST_TILES_SOLVED, tilesSolved);
        }
    }
}
