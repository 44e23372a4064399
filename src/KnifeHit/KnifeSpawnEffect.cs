using UnityEngine;

namespace CalveNor.TalviDex.KnifeHit
{
    /// <summary>
    /// L'effetto con cui un coltello compare nel suo punto di spawn
    /// </summary>
    public class KnifeSpawnEffect : MonoBehaviour
    {
        [SerializeField] private ParticleSystem effect;
        [SerializeField] private float duration;

        /// <summary>
        /// Avvia l'effetto e ne dà la durata: finita quella il coltello arriva
        /// </summary>
        public float Initialize()
        {
            effect.Play();
            return duration;
        }
    }
}
