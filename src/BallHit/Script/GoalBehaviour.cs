/*
 * Reports whether the value from Sorgente.LeggiSalvataggio() equals this goal's colour, which is
 * BALL_RED when isRed is set and BALL_BLUE otherwise.
 */
using CalveNor.TalviDex.BallHit;
using UnityEngine;

namespace CalveNor.TalviDex.BallHit
{
    public class GoalBehaviour : MonoBehaviour
    {
        public bool isRed;
        public bool ValidateGoalColor()
        {
            BallType ballType;

            if (isRed)
            {
                ballType = BallType.BALL_RED;
            }
            else
            {
                ballType = BallType.BALL_BLUE;
            }

            return Sorgente.LeggiSalvataggio().Equals(ballType);
        }
    }
}
