/*
 * Animates a hand that moves to posizioneImpatto and back, and lets a kept touch drag it sideways
 * while the teca is raised. OnPress calls Prendi, whose coroutine tells ControllerDiamante to take
 * the teche, moves mano along a curve to the impact point, then reports the outcome through
 * PrendiTeca. Ritorna first stops both coroutines and snaps mano home through FermaAzione. It then
 * animates mano back and clears isPrendendo, which lets the next Prendi run.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace CalveNor.TalviDex.Diamante
{
    public class ManoDiamante : MonoBehaviour
    {
        public Giocatore giocatore;

        [Header("Prendi")]
        public float velocitaPrendi;
        public AnimationCurve curvaAnimazionePrendi;

        public float velocitaRitorna;
        public AnimationCurve curvaAnimazioneRitorna;
        public float velocitaRitornaPiano;
        public AnimationCurve curvaAnimazioneRitornaPiano;

        [Header("Riferimenti")]
        public ControllerDiamante controllerDiamante;
        public Transform mano;
        public Transform posizioneDiamante;
        public Transform posizioneImpatto;
        public Transform posizioneRiportoDiamante;

        [Header("Audio")]
        public AudioClip[] suonoTeca;
        public AudioClip suonoVuoto;
        public AudioClip suonoPreso;

        private Coroutine coroutinePrendi;
        private Coroutine coroutineRitorno;
        /// <summary>
        /// Set by Prendi and cleared only at the end of CoroutineRitorno; together with
        /// coroutinePrendi it blocks repeated grabs.
        /// </summary>
        public bool isPrendendo = false;
        public bool isRitornando = false;
        private bool diamantePreso = false;

        [Header("Presa")]
        [Tooltip("La mano è arrivata alla teca e la tiene")]
        public bool isDestra;
        [Tooltip("Quanto stringe la mano: sale a ogni frame in cui il dito la tiene a teca alzata")]
        public int pressione;

        /// <summary>
        /// La presa è chiusa: la mano stringe o tiene il diamante
        /// </summary>
        public bool presaBlocca => pressione > 0 || diamantePreso;

        private Vector3 posizioneManoIniziale;

        // Start is called before the first frame update
        void Start()
        {
            posizioneManoIniziale = mano.localPosition;
        }

        public void OnPress(Tocco tocco)
        {
            Prendi();
        }

        /// <summary>
        /// A teca alzata la mano che la tiene stringe e segue il dito: tirandola indietro si porta via il diamante
        /// </summary>
        public void OnKeep(Tocco tocco)
        {
            if (!isDestra || !controllerDiamante.isTecaAlzata)
                return;

            // Rises once per frame while the touch is kept; OnRelease resets it, so presaBlocca
            // stays true only while the finger holds or the diamante is held.
            pressione++;
            // Moves the whole object, not just mano, along x to the touch point, keeping y and z.
            transform.position = new Vector3(tocco.pointOnClipPlane.x, transform.position.y, transform.position.z);
        }

        public void OnRelease(Tocco tocco)
        {
            pressione = 0;
        }

        /// <summary>
        /// La mano stringe il diamante e lo porta con sé, o lo lascia dove va riportato
        /// </summary>
        public void Diamante(bool preso)
        {
            diamantePreso = preso;
            // Reparenting with worldPositionStays false and then zeroing localPosition puts the
            // diamante exactly on the chosen anchor.
            controllerDiamante.diamante.SetParent(preso ? posizioneDiamante : posizioneRiportoDiamante, false);
            controllerDiamante.diamante.localPosition = Vector3.zero;
        }

        public void Prendi()
        {
            // coroutinePrendi is not cleared when CoroutinePrendi ends, so a new call proceeds
            // only after FermaAzione has nulled it and CoroutineRitorno has cleared isPrendendo.
            if (coroutinePrendi != null || isPrendendo)
                return;

            isPrendendo = true;
            coroutinePrendi = StartCoroutine(CoroutinePrendi());
        }

        private IEnumerator CoroutinePrendi()
        {
            controllerDiamante.PrendiLeTeche();
            controllerDiamante.PrendeTecheDaiGiocatori();

            float tempo = 0;
            // The duration is the time of the curve's last key; tempo grows by deltaTime times
            // velocitaPrendi, so a last key at 1 with speed 2 takes about 0.5 s.
            float durataAnimazione = curvaAnimazionePrendi[curvaAnimazionePrendi.length - 1].time;
            float progresso;

            while (tempo < durataAnimazione)
            {
                tempo += Time.deltaTime * velocitaPrendi;

                progresso = tempo;
                mano.localPosition = Vector3.Lerp(posizioneManoIniziale, posizioneImpatto.localPosition, curvaAnimazionePrendi.Evaluate(progresso));

                yield return null;
            }

            // This pause uses real time and ignores Time.timeScale, unlike the motion above.
            yield return new WaitForSecondsRealtime(0.1f);

            if (!controllerDiamante.isVuoto)
            {
                AudioManager.Instance.Play(suonoPreso);
                // Random.Range with ints excludes the upper bound, so any entry of suonoTeca can
                // play.
                AudioManager.Instance.Play(suonoTeca[Random.Range(0, suonoTeca.Length)]);
            }

            controllerDiamante.PrendiTeca(giocatore, !controllerDiamante.isVuoto);
        }

        public void Ritorna(bool piano = false)
        {
            // Stopping both coroutines first keeps an unfinished grab or return from moving mano
            // at the same time as the new return.
            FermaAzione();
            coroutineRitorno = StartCoroutine(CoroutineRitorno(piano));
        }

        private IEnumerator CoroutineRitorno(bool piano = false)
        {
            isRitornando = true;
            controllerDiamante.AttivaMigliaiaDiDiamanti();

            float tempo = 0;
            float durataAnimazione = piano ? curvaAnimazioneRitornaPiano[curvaAnimazioneRitornaPiano.length - 1].time : curvaAnimazioneRitorna[curvaAnimazioneRitorna.length - 1].time;
            float progresso;

            while (tempo < durataAnimazione)
            {
                tempo += Time.deltaTime * (piano ? velocitaRitornaPiano : velocitaRitorna);

                progresso = tempo;
                mano.localPosition = Vector3.Lerp(posizioneImpatto.localPosition, posizioneManoIniziale, piano ? curvaAnimazioneRitornaPiano.Evaluate(progresso) : curvaAnimazioneRitorna.Evaluate(progresso));

                yield return null;
            }

            yield return new WaitForSecondsRealtime(0.1f);

            controllerDiamante.SpegniMigliaiaDiDiamanti();
            isPrendendo = false;
            isRitornando = false;
        }

        public void FermaAzione()
        {
            if (coroutinePrendi != null)
                StopCoroutine(coroutinePrendi);
            if (coroutineRitorno != null)
                StopCoroutine(coroutineRitorno);

            coroutinePrendi = null;
            coroutineRitorno = null;

            mano.localPosition = posizioneManoIniziale;
        }
    }
}
