/*
 * Animates a fish that is thrown to a target point and then waits to be eaten, hopping in place at
 * intervals. Lancia resets the fish's sprites, layering and state, then LanciaCoroutine flies it
 * to the target and plays a landing bounce before marking it edible. LateUpdate runs every frame
 * to keep the shadow under the tail, tilt the tail from vertical offsets, and start a hop once the
 * hop timer passes its threshold. Preso sets that threshold, and the landing and each hop share
 * the four tween fields, which CancellaTween kills before new ones start.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;
using DG.Tweening;

namespace CalveNor.TalviDex.Pinguini
{
    using Tween = DG.Tweening.Tween;

    public class PescePinguni : MonoBehaviour
    {
        public Vector3 offsetOmbra;
        public Transform mesh;
        public Transform coda;
        public Transform ombra;
        public Transform puntoArrivo;
        public Transizione transizione;
        public SpriteRenderer spriteCoda;
        public SpriteRenderer spriteCorpo;
        ControllerPinguini controller;
        /// <summary>
        /// Inspector buttons, enabled only in play mode, that call LanciaProva and Preso.
        /// </summary>
        [SerializeField] [ButtonInspector("LanciaProva()")] [EnableInPlayMode()] bool inspector_bottone_10;
        [SerializeField] [ButtonInspector("Preso()")] [EnableInPlayMode()] bool inspector_bottone_11;
        bool isSaltellando;
        bool isLanciando;
        /// <summary>
        /// Becomes true only after a landing finishes or Preso runs, and hops are skipped while it
        /// is false.
        /// </summary>
        [ReadOnly] public bool isEdibile;
        Tween tweenPunch;
        Tween tweenSalta;
        Tween tweenMuovi;
        Tween tweenRuota;
        Coroutine coroutineSaltella;
        float timerSaltello;
        float sogliaTimerSaltello;
        int orderCorpoIniziale;
        int orderCodaIniziale;

        private void LanciaProva()
        {
            // Test throw to a random point near x = 0 at a very high speed, reusing whatever
            // controller was stored by an earlier throw.
            Vector3 target = new Vector3(Random.Range(-.3f,.3f), Random.Range(-11, -13), 0);
            Lancia(target, 10000, controller);
        }

        public void Lancia(Vector3 posizioneArrivo, float velocita, ControllerPinguini controller)
        {
            this.controller = controller;

            transform.SetParent(null);
            // Raises both sprites by 1000 for the flight so the fish draws above other sprites,
            // and the landing subtracts the same 1000.
            spriteCorpo.sortingOrder += 1000;
            spriteCoda.sortingOrder += 1000;
            spriteCorpo.flipX = false;
            spriteCoda.flipX = false;
            spriteCorpo.sprite = controller.Sprite_Preso_Corpo;
            spriteCoda.sprite = controller.Sprite_Preso_Coda;
            mesh.localEulerAngles = new Vector3(0f, 0f, 0f);
            ombra.gameObject.SetActive(false);
            isSaltellando = false;
            isEdibile = false;
            isLanciando = true;

            // Stops any running hop so it cannot move the mesh while the fish flies.
            if (coroutineSaltella != null)
                StopCoroutine(coroutineSaltella);

            mesh.localPosition = Vector3.zero;
            coda.localScale = new Vector3(1f, 1f, 1f);

            StartCoroutine(LanciaCoroutine(posizioneArrivo, velocita));
        }

        IEnumerator LanciaCoroutine(Vector3 posizioneArrivo, float velocita)
        {
            // Keeps the fish's current z, so only x and y are interpolated.
            posizioneArrivo = new Vector3(posizioneArrivo.x,posizioneArrivo.y,transform.position.z);
            float t = 0, step = 0;
            Vector3 start = transform.position;
            while (t < 1)
            {
                // Progress per second is 2 * velocita / distance, so a 10-unit flight at velocita
                // 5 gives t += 1.0 per second and lands in one second.
                step = 1 / Vector3.Distance(posizioneArrivo, start) * velocita;
                t = Mathf.Clamp01(t + 2f * step * Time.deltaTime);
                transform.position = Vector3.Lerp(start, posizioneArrivo, t);
                yield return null;
            }

            // Besides killing the previous tweens, this turns the shadow back on at the moment of
            // landing.
            CancellaTween();
            tweenPunch = spriteCorpo.transform.DOPunchScale(new Vector3(.3f, .3f, .3f), .25f, 0, 0).SetAutoKill();
            tweenSalta = transform.DOPunchPosition(new Vector3(0f, .1f, 0f), .25f, 6, 0).SetAutoKill();
            tweenMuovi = mesh.DOLocalMove(new Vector3(0f, 0f, 0f), .2f).SetAutoKill();
            tweenRuota = mesh.GetChild(0).DORotate(new Vector3(0f, 0f, 20f), .2f).SetAutoKill();
            // Tilts the mesh's first child 20 degrees, then rotates it back to 0 over another 0.2
            // seconds.
            tweenRuota.OnComplete(() => { mesh.GetChild(0).DORotate(new Vector3(0f, 0f, 0f), .2f).SetAutoKill(); });
            yield return new WaitForSeconds(.25f);
            AudioManager.Instance.Play(controller.Sound_Lancio);
            // Restores the original sorting order after the bounce has played.
            spriteCorpo.sortingOrder -= 1000;
            spriteCoda.sortingOrder -= 1000;
            yield return new WaitForSeconds(.2f);
            ombra.gameObject.SetActive(true);
            isLanciando = false;
            isEdibile = true;
            yield break;
        }

        private void CancellaTween()
        {
            if (tweenPunch != null)
            {
                tweenPunch.Kill();
            }
            if (tweenSalta != null)
            {
                tweenSalta.Kill();
            }
            ombra.gameObject.SetActive(true);
            if (tweenMuovi != null)
            {
                tweenMuovi.Kill();
            }
            if (tweenRuota != null)
            {
                tweenRuota.Kill();
            }
        }

        private void LateUpdate()
        {
            // Resets the shadow's parent scale every frame, so the shadow is never scaled by its
            // parent.
            ombra.parent.localScale = new Vector3(1, 1, 1);
            // The shadow follows the tail horizontally but stays at the fixed height
            // offsetOmbra.y.
            ombra.position = new Vector3(coda.position.x, offsetOmbra.y, 0f);
            // During a throw, the hop timer and tail tilt are left alone.
            if (isLanciando)
            {
                return;
            }
            timerSaltello += Time.deltaTime;
            if (timerSaltello >= sogliaTimerSaltello && isEdibile)
            {
                Saltella();
                timerSaltello = 0f;
            }
            // Tail tilt grows with the height of the fish and mesh, e.g. a local y of 0.1 on the
            // fish alone gives -25 degrees.
            coda.transform.localRotation = Quaternion.Euler(0f, 0f, -(transform.localPosition.y * 250f + mesh.transform.localPosition.y * 215f));
        }

        private void Saltella()
        {
            if (isEdibile == false)
                return;

            // Restarting replaces any pending hop instead of running two at once.
            if (coroutineSaltella != null)
                StopCoroutine(coroutineSaltella);

            coroutineSaltella = StartCoroutine(SaltellaCoroutine());
        }
        
        IEnumerator SaltellaCoroutine()
        {
            // A hop already flagged as running makes the new coroutine end without animating.
            if (isSaltellando == false)
            {
                isSaltellando = true;
                CancellaTween();
                tweenPunch = spriteCorpo.transform.DOPunchScale(new Vector3(.3f, .3f, .3f), .25f, 0, 0).SetAutoKill();
                tweenSalta = transform.DOPunchPosition(new Vector3(0f, .1f, 0f), .25f, 6, 0).SetAutoKill();
                tweenMuovi = mesh.DOLocalMove(new Vector3(0f, 0f, 0f), .2f).SetAutoKill();
                tweenRuota = mesh.GetChild(0).DORotate(new Vector3(0f, 0f, 20f), .2f).SetAutoKill();
                tweenRuota.OnComplete(() => { mesh.GetChild(0).DORotate(new Vector3(0f, 0f, 0f), .2f).SetAutoKill(); });
                yield return new WaitForSeconds(.25f);
                ombra.gameObject.SetActive(true);
                isSaltellando = false;
                yield break;
            }
            yield break;
        }

        public void Preso()
        {
            isEdibile = true;
            timerSaltello = 0f;
            // Each catch picks a fresh wait of 8 to 12 seconds before the next hop.
            sogliaTimerSaltello = Random.Range(8f, 12f);
        }
    }
}
