using System;
using System.Collections;
using UnityEngine;

namespace CalveNor.TalviDex.Archery
{
    /// <summary>
    /// Una freccia: incoccata aspetta sull'arco; scagliata vola dritta, inclinata dal tiro, finché la punta colpisce un
    /// bersaglio o finisce la corsa; poi torna al pool e avvisa l'arco (onCollisioneArco) che può incoccarne un'altra
    /// </summary>
    public class FrecciaArchery : MonoBehaviour
    {
        public Action onCollisioneArco;
        public Giocatore giocatore;
        public Transform puntaFrecciaPrefab;
        public Transform scagliata;
        [Tooltip("Gradi di deviazione con l'inclinazione piena (1)")]
        public float angoloInclinazione = 30f;
        [Tooltip("Secondi di volo prima che la freccia cada")]
        public float durataVolo = 1f;

        // Lancia la freccia con la velocità per il caricamento della corda
        public IEnumerator LanciaFreccia(float caricamento, float velocita, float inclinazione)
        {
            // The tilt is added on top of the current rotation. Full tilt (1) turns by
            // angoloInclinazione; for example 0.5 × 30 gives 15 degrees.
            transform.rotation = Quaternion.Euler(0, 0, inclinazione * angoloInclinazione) * transform.rotation;
            // Flight is time-bound. After durataVolo seconds without a hit the arrow still
            // deactivates and notifies the bow.
            for (float tempo = 0; tempo < durataVolo; tempo += Time.deltaTime)
            {
                // The yield comes before the move, so the first step happens one frame after
                // launch.
                yield return null;
                // Distance per second scales with the draw; caricamento 0.5 covers half the
                // distance of a full draw.
                transform.position += transform.up * caricamento * velocita * Time.deltaTime;
                BersaglioArchery bersaglio = BersaglioSottoLaPunta();
                if (bersaglio != null)
                {
                    bersaglio.Colpito(giocatore);
                    // The loop stops at the first hit, so one arrow scores at most once.
                    break;
                }
            }
            // Deactivated before the callback, so the arrow is already back in the pool when the
            // bow is told.
            gameObject.SetActive(false);
            onCollisioneArco?.Invoke();
        }

        // Il bersaglio che la punta tocca, se c'è
        private BersaglioArchery BersaglioSottoLaPunta()
        {
            // Only the tip point is tested. Any overlapping collider with a target in its parent
            // chain counts.
            foreach (Collider2D collider in Physics2D.OverlapPointAll(puntaFrecciaPrefab.position))
            {
                BersaglioArchery bersaglio = collider.GetComponentInParent<BersaglioArchery>();
                if (bersaglio != null) return bersaglio;
            }
            return null;
        }
    }
}
