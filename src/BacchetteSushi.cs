/*
 * Drives one player's chopsticks in a sushi-grabbing game. A pick starts from OnPress for a human
 * or Pizzica for the CPU. Both set the isPizzicando guard, schedule SetIsPizzicando through Invoke
 * to clear it, and run PizzicaCoroutine, which reaches the plate, tests a circle for a Sashimi,
 * and either carries it to the mouth or reports a miss to the controller. PizzicoCPU is a separate
 * reach that only animates, and it shares the same guard. Start must cache the rest positions
 * before any pick runs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace CalveNor.TalviDex.Sushi
{
    public class BacchetteSushi : MonoBehaviour
    {
        public ControllerSushi controller;

        /// <summary>
        /// Used as a duration in seconds: the reach to the plate takes 2.5 times this value, and
        /// the second move to the plate takes this value.
        /// </summary>
        public float velocitaRaccolta;

        public float velocitaRitorno;

        /// <summary>
        /// Sets the length of the miss-colour fade and is part of the lock time in OnPress.
        /// </summary>
        public float tempoPortareAllaBocca;

        public Giocatore giocatore;

        public AnimationCurve curvaAnimazioneDanno;

        public Color coloreSfondo;

        public Color coloreVisualizzazioneDanno;

        public LayerMask layerMaskSushi;

        public SpriteRenderer visualizzazioneDanno;

        public Transform bocca;

        public SpriteRenderer etichettaColorataSX;

        public SpriteRenderer etichettaColorataDX;

        public Touchable triggerTouchable;

        public Transform bacchettaDestra;

        public Transform bacchettaSinistra;

        public Transform posizioneDestraDaRaggiungere;

        public Transform posizioneSinistraDaRaggiungere;

        public Transform posizioneSushi;

        public float raggioCerchioSushi;

        /// <summary>
        /// Set by the entry point that started the pick, and read later inside the coroutine's
        /// completion callbacks.
        /// </summary>
        private bool CPU;

        private Vector3 posizioneInizialeBacchettaDestra;

        private Vector3 posizioneInizialeBacchettaSinistra;

        private Collider2D[] sushiPreso;

        /// <summary>
        /// Guards every entry point so that only one pick runs at a time, until SetIsPizzicando
        /// clears it.
        /// </summary>
        private bool isPizzicando;

        private Tween tweenDanno;

        public void Start()
        {
            // The chopsticks' local rest positions are cached here so each pick can return to
            // them.
            this.posizioneInizialeBacchettaDestra = this.bacchettaDestra.localPosition;
            this.posizioneInizialeBacchettaSinistra = this.bacchettaSinistra.localPosition;
        }

        public void PizzicoCPU()
        {
            if (this.isPizzicando)
            {
                return;
            }
            this.isPizzicando = true;
            // The guard is cleared after a fixed 2 seconds, whatever the animation's length.
            Invoke("SetIsPizzicando", 2f);
            // The nested Range returns 0 with probability 1/4: an inner 0 gives Range(0,2), which
            // is 0 or 1, and an inner 1 gives Range(1,2), which is always 1.
            int sceltaBacchetta = UnityEngine.Random.Range(UnityEngine.Random.Range(0, 2), 2);
            if (this.giocatore == Giocatore.Rosso)
            {
                if (sceltaBacchetta == 0)
                {
                    // The chopstick overshoots 0.25 to the left over 1 s, then settles on its
                    // target in 0.2 s. Here the right chopstick shows the damage sprite for the
                    // red player and hides it for the blue player.
                    this.bacchettaDestra.LeanMove(this.posizioneDestraDaRaggiungere.localPosition + Vector3.left * 0.25f, 1f).setOnComplete(delegate ()
                    {
                        this.bacchettaDestra.LeanMove(this.posizioneDestraDaRaggiungere.localPosition, 0.2f);
                        this.visualizzazioneDanno.enabled = true;
                    });
                    return;
                }
                this.bacchettaSinistra.LeanMove(this.posizioneSinistraDaRaggiungere.localPosition + Vector3.left * 0.25f, 1f).setOnComplete(delegate ()
                {
                    this.bacchettaSinistra.LeanMove(this.posizioneSinistraDaRaggiungere.localPosition, 0.2f);
                    this.visualizzazioneDanno.enabled = false;
                });
                return;
            }
            else
            {
                if (sceltaBacchetta == 0)
                {
                    this.bacchettaDestra.LeanMove(this.posizioneDestraDaRaggiungere.localPosition + Vector3.left * 0.25f, 1f).setOnComplete(delegate ()
                    {
                        this.bacchettaDestra.LeanMove(this.posizioneDestraDaRaggiungere.localPosition, 0.2f);
                        this.visualizzazioneDanno.enabled = false;
                    });
                    return;
                }
                this.bacchettaSinistra.LeanMove(this.posizioneSinistraDaRaggiungere.localPosition + Vector3.left * 0.25f, 1f).setOnComplete(delegate ()
                {
                    this.bacchettaSinistra.LeanMove(this.posizioneSinistraDaRaggiungere.localPosition, 0.2f);
                    this.visualizzazioneDanno.enabled = true;
                });
                return;
            }
        }

        public void OnPress()
        {
            if (this.isPizzicando)
            {
                return;
            }
            this.CPU = false;
            this.isPizzicando = true;
            // The lock lasts for the sum of the timing fields plus 0.5 s. For example, values of
            // 0.5, 0.4 and 0.3 give a lock of 1.7 s.
            base.Invoke("SetIsPizzicando", this.tempoPortareAllaBocca + this.velocitaRaccolta + this.velocitaRitorno + 0.5f);
            base.StartCoroutine(this.PizzicaCoroutine());
        }

        public void Pizzica()
        {
            if (this.isPizzicando)
            {
                return;
            }
            this.CPU = true;
            this.isPizzicando = true;
            base.Invoke("SetIsPizzicando", 2f);
            base.StartCoroutine(this.PizzicaCoroutine());
        }

        private IEnumerator PizzicaCoroutine()
        {
            this.bocca.LeanMoveLocalX(this.posizioneInizialeBacchettaSinistra.x + 0.1f, 0.1f);
            this.bacchettaSinistra.LeanMove(this.posizioneSinistraDaRaggiungere.localPosition, this.velocitaRaccolta * 2.5f);
            yield return new WaitForSeconds(this.velocitaRaccolta * 2.5f);
            // Le bacchette sono sul piatto: prendono il pezzo che hanno sotto, o pinzano a vuoto
            this.sushiPreso = Physics2D.OverlapCircleAll(this.posizioneSushi.position, this.raggioCerchioSushi, this.layerMaskSushi);
            // Only the first collider found is checked. A hit without a Sashimi component counts
            // as a miss.
            Sashimi pezzo = this.sushiPreso.Length > 0 ? this.sushiPreso[0].GetComponent<Sashimi>() : null;
            if (pezzo != null)
            {
                // worldPositionStays keeps the piece where it is while making it follow the
                // chopstick from here on.
                pezzo.transform.SetParent(this.bacchettaSinistra, true);
            }
            else
            {
                // On a miss, the display flashes the damage colour and then fades back to the
                // background colour over tempoPortareAllaBocca, shaped by the curve.
                this.controller.Mancato(this.giocatore);
                this.visualizzazioneDanno.material.color = this.coloreVisualizzazioneDanno;
                this.tweenDanno = LorrariaTween.Colore(this.visualizzazioneDanno.gameObject, this.visualizzazioneDanno.material, this.coloreSfondo, this.tempoPortareAllaBocca).SetCurvaAnimazione(this.curvaAnimazioneDanno);
            }
            this.bacchettaSinistra.LeanMove(this.posizioneSinistraDaRaggiungere.localPosition, this.velocitaRaccolta).setOnComplete(delegate ()
            {
                this.bocca.LeanMoveLocalX(0f, 0.1f);
                // The chopstick and the mouth return together. Scoring waits for the mouth's tween
                // to finish.
                this.bacchettaSinistra.LeanMove(this.posizioneInizialeBacchettaSinistra, this.velocitaRitorno);
                this.bocca.LeanMoveLocal(Vector3.zero, this.velocitaRitorno).setOnComplete(delegate ()
                {
                    if (this.CPU)
                    {
                        // This change persists, so every later return for this chopstick takes 0.1
                        // s.
                        this.velocitaRitorno = 0.1f;
                    }
                    // Il pezzo arrivato alla bocca è mangiato
                    if (pezzo != null)
                    {
                        pezzo.gameObject.SetActive(false);
                        this.controller.TogliPezzo(this.giocatore, pezzo.isOnigiri);
                        this.PezzoPreso(pezzo.isOnigiri);
                    }
                    // Presses the linked Touchable once the pick has ended, whether it hit or
                    // missed.
                    this.triggerTouchable.Press();
                });
            });
        }

        private void SetIsPizzicando()
        {
            this.isPizzicando = false;
        }

        /// <summary>
        /// Resets the damage display to the background colour. An onigiri adds 4 s of time for
        /// either player, and any other piece adds none.
        /// </summary>
        public void PezzoPreso(bool isOnigiri)
        {
            this.visualizzazioneDanno.material.color = this.coloreSfondo;
            if (isOnigiri && this.giocatore == Giocatore.Rosso)
            {
                this.controller.AggiungiTempo(!this.CPU ? 4f : 4f);
                return;
            }
            if (isOnigiri && this.giocatore == Giocatore.Blu)
            {
                this.controller.AggiungiTempo(!this.CPU ? 4f : 4f);
            }
        }

        /// <summary>
        /// Draws the pick-up circle in the editor so its radius can be tuned.
        /// </summary>
        public void OnDrawGizmos()
        {
            if (this.posizioneSushi != null)
            {
                Gizmos.color = Color.white;
                Gizmos.DrawWireSphere(this.posizioneSushi.transform.position, this.raggioCerchioSushi);
            }
        }
    }
}
