using System;
using UnityEngine;

/// <summary>
/// Eventi di tracking delle partite: in questa build non vengono inviati a nessun servizio, solo scritti nel log.
/// </summary>
public static class GameEvents
{
    /// <summary>
    /// Only the status, level, difficulty, result and time reach the log; the other parameters are
    /// not written.
    /// </summary>
    public static class Levels
    {
        public static void GameStart(GameStatus gameStatus, string levelDifficulty, string levelId, int levelNumber, string playType,
            string levelType, string difficulty, DateTime levelStartDate)
        {
            Debug.Log($"[GameEvents] {gameStatus} {levelId} #{levelNumber} difficulty={difficulty}");
        }

        public static void GameEnd(GameStatus gameStatus, string levelDifficulty, int levelNumber, string result, string playType,
            float time, float startedAt, string levelId, string levelType, string difficulty)
        {
            // Time is written with one decimal, so 12.345 becomes "12.3s".
            Debug.Log($"[GameEvents] {gameStatus} {levelId} #{levelNumber} result={result} time={time:0.0}s");
        }
    }
}
