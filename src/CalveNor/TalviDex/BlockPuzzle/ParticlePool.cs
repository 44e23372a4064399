using UnityEngine;

namespace CalveNor.TalviDex.BlockPuzzle
{
    /// <summary>
    /// Le particelle di un blocco che scoppia: prendono il colore del blocco, partono e spariscono a effetto finito
    /// </summary>
    public class ParticlePool : MonoBehaviour
    {
        public void PlayParticle(Color color)
        {
            var particelle = GetComponent<ParticleSystem>();
            var main = particelle.main;
            main.startColor = color;
            particelle.Play();
            // The whole object is destroyed after the system's duration, so it is not reused.
            Destroy(gameObject, main.duration);
        }
    }
}
