using UnityEngine;

namespace CalveNor.TalviDex.WhackAMole
{
    /// <summary>
    /// Il livello delle talpe: la partita a tempo, la curva con cui le talpe rientrano e quante animazioni sono in corso
    /// </summary>
    public class ControllerWhackAMole : ControllerLivello
    {
        public Partita partita;

        [Tooltip("Curva della talpa che rientra nella buca")]
        public AnimationCurve in_curve;

        [ReadOnly]
        public int leanTweenAttivi;
    }
}
