using System.Collections;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using CalveNor.Shared.Loader;
using static LanveNix.Utils;

namespace CalveNor.Shared.LorrariaBlu
{
    internal abstract class LorrariaBluLoaderView : LoaderView
    {
        [SerializeField] private Transizione loaderCoverTransizione;

        /// <summary>
        /// Finds the cover lazily, including inactive children, shows it, then waits 0.4 seconds
        /// plus one frame before starting the appear animation.
        /// </summary>
        internal override IEnumerator FadeInCoverCo()
        {
            isFading = true;

            if (loaderCoverTransizione == null)
                loaderCoverTransizione = GetComponentInChildren<Transizione>(true);

            // A second call during an appear returns at once and leaves isFading as it is.
            if (loaderCoverTransizione.isAppearing) yield break;

            // siamo n fps, si sposta l'asse temporale alla prossima operazione abbassando
            ShowCover(true);

            yield return Wait(0.4f);
            yield return null;

            loaderCoverTransizione.Appari();
            isFading = false;
        }

        internal override IEnumerator FadeOutCoverCo()
        {
            isFading = true;

            // nella submitscore si va preliminarmente nella schermata successiva
            // perché in automatico setta il click sui button per cui serve
            // subirito lo scambio delle view
            if (loaderCoverTransizione == null)
                loaderCoverTransizione = GetComponentInChildren<Transizione>(true);

            if (loaderCoverTransizione.isDisappearing) yield break;

            loaderCoverTransizione.Scompari(true);
            // Hides the cover only after the full exit animation, then keeps isFading set for one
            // more real-time second.
            yield return WaitForSecondsWithPausedGame(loaderCoverTransizione.animazioneUscita.TempoAnimazioneTotale());

            ShowCover(false);

            yield return new WaitForSecondsRealtime(1f);
            isFading = false;
        }
    }
}
