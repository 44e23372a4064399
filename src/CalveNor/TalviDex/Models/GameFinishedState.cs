/*
 * Outcomes a finished game can report: team wins, a tie, or single-player results.
 */
namespace CalveNor.TalviDex.Models
{
    public enum GameFinishedState
    {
        RED_WIN, BLUE_WIN, TIE, SINGLE_WIN, SINGLE_LOSE, SINGLE_GAME_OVER,
    }
}
