/*
 * Tutorial levels carry explicit values 1, 5, 9 and 12, so casting 9 yields CompletePower.
 */
namespace CalveNor.TalviDex.TapMatch.Levels.Model
{
    enum TutorialLevel
    {
        SolveTriple = 1,
        BackPower = 5,
        CompletePower = 9,
        ReshufflePower = 12,
    }
}
