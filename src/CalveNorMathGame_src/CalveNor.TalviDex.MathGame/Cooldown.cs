using UnityEngine;

namespace CalveNor.TalviDex.MathGame
{
    /// <summary>
    /// Un'attesa di alcuni secondi dalla sua creazione
    /// </summary>
    public class Cooldown
    {
        private readonly float endTime;

        public Cooldown(float duration)
        {
            endTime = Time.time + duration;
        }

        /// <summary>
        /// Se l'attesa è finita
        /// </summary>
        public bool IsCooldown()
        {
            return Time.time >= endTime;
        }
    }
}
