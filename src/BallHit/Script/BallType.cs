namespace CalveNor.TalviDex
{
    /// <summary>
    /// The colour of a ball: red or blue (BallHit's goals, Duell's items)
    /// </summary>
    public enum BallType
    {
        BALL_RED,
        BALL_BLUE
    }
}
