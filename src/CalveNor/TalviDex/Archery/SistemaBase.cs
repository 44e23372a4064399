using System.Collections;
using UnityEngine;

namespace CalveNor.TalviDex.Archery
{
    /// <summary>
    /// Il sistema del tiro con l'arco: il livello, che conta i bersagli colpiti fino a punteggioPerVincere;
    /// contro la CPU l'arco del Blu tira da solo
    /// </summary>
    public class SistemaBase : ControllerLivello
    {
        public static SistemaBase singletonSistemaArchery;

        public Swipe swipeControls;
        public ArcoArchery arcoCPU;
        public Vector3 metriFreccia;

        private void Awake()
        {
            // Set in Awake, before any Start, so targets can reach it. A later instance replaces
            // it.
            singletonSistemaArchery = this;
        }

        public override void Start()
        {
            base.Start();
            // Deferred by a coroutine so the handover waits one frame.
            if (CPU) StartCoroutine(ImpostaCPU());
        }

        // Dopo lo Start degli archi (che imposta i giocatori), l'arco del Blu passa alla CPU
        private IEnumerator ImpostaCPU()
        {
            yield return null;
            arcoCPU.ImpostaCPU();
        }
    }
}
