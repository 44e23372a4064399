using System.Collections;
using System.Linq;
using CalveNor.Game;
using CalveNor.Shared.PeltaVan;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static LanveNix.Utils;

namespace CalveNor.Shared.LorrariaBlu
{
    internal abstract class LorrariaBluLoaderView : LoaderView
    {
        [SerializeField] private Transizione loaderCoverTransizione;

        internal override IEnumerator FadeInCoverCo()
        {
            isFading = true;
            LorrariaBlu_Manager.frogRigidbody.isKinematic = true;

            if (LorrariaBlu_Manager.targetWhite.Length > 0)
                LorrariaBlu_Manager.targetWhite.First().gameObject.SetActive(false);

            if (loaderCoverTransizione == null)
                loaderCoverTransizione = GetComponentInChildren<Transizione>(true);

            if (loaderCoverTransizione.transizioneFinita) yield break;

            loaderCoverTransizione.ChangeCursore(Color.black);

            // siamo n fps, si sposta l'asse temporale alla prossima operazione abbassando
            loaderCoverTransizione.AttivaRiempitivo();

            yield return Wait(0.4f);
            yield return null;

            loaderCoverTransizione.DisattivaRiempitivo();
            loaderCoverTransizione.TransizioneIn();
            isFading = false;
        }

        internal override IEnumerator FadeOutCoverCo()
        {
            isFading = true;

            // nella submitscore si va preliminarmente nella schermata successiva
            // perché in automatico setta il click sui button per cui serve
            // subirito lo scambio delle view
            if (LorrariaBlu_Manager.targetWhite.Length > 0)
                LorrariaBlu_Manager.targetWhite.First().gameObject.SetActive(true);

            if (loaderCoverTransizione.transizioneFinita) yield break;

            var tempoMinimo = loaderCoverTransizione.AttivaRiempitivo();

            loaderCoverTransizione.TransizioneOut(tempoMinimo);
            yield return WaitForSecondsWithPausedGame(loaderCoverTransizione.tempoTransizione);

            loaderCoverTransizione.DisattivaRiempitivo(tempoMinimo);
            loaderCoverTransizione.ChangeCursore(Color.white);

            StartCoroutine(LorrariaBlu_Manager.instance.FadeOutLorrariaBlu());

            yield return new WaitForSecondsRealtime(1f);
            isFading = false;
        }
    }
}
