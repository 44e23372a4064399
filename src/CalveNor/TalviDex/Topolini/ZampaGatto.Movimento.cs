using System.Collections;
using UnityEngine;

namespace CalveNor.TalviDex.Topolini
{
    public partial class ZampaGatto
    {
        /// <summary>
        /// Porta la zampa alla posizione lungo la curva, in 1/velocita secondi: mentre entra (occupata) si sposta tutta,
        /// poi solo la zampa che si abbassa e si rialza
        /// </summary>
        void RaggiungiPosizione(Vector3 posizione, float velocita, AnimationCurve curva)
        {
            // While the paw is entering, the whole object moves; afterwards, only the paw child
            // moves.
            StartCoroutine(RaggiungiPosizioneCoroutine(isOccupata ? transform : zampa, posizione, velocita, curva));
        }

        IEnumerator RaggiungiPosizioneCoroutine(Transform oggetto, Vector3 posizione, float velocita, AnimationCurve curva)
        {
            Vector3 partenza = oggetto.position;

            // t grows by deltaTime × velocita, so the move lasts about 1/velocita seconds;
            // velocita 2 gives 0.5 s. A velocita of 0 never ends.
            for (float t = 0f; t < 1f; t += Time.deltaTime * velocita)
            {
                oggetto.position = Vector3.LerpUnclamped(partenza, posizione, curva.Evaluate(t));
                yield return null;
            }

            // The loop stops with t short of 1, and LerpUnclamped lets the curve overshoot, so the
            // paw snaps to the exact target at the end.
            oggetto.position = posizione;
        }
    }
}
