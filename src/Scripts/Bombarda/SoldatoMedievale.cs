/*
 * Drives one pooled soldier. Inizializza puts it back at the spawn point in the walking state and
 * tweens it toward the castle, where ArrivatoAlCastello damages the bombard and hides the soldier.
 * Esplodi interrupts that walk, plays the blast animation and spawns a pooled particle. After a
 * delay it awards points to the other player and hides the soldier. CambiaStato keeps the stato
 * field and the Animator's Stato integer in step.
 */
using System.Collections;
using UnityEngine;

namespace CalveNor.TalviDex.Bombarda
{
    public class SoldatoMedievale : MonoBehaviour
    {
        [ReadOnly] public Giocatore giocatore;
        public Animator animatore;
        public Transform ombra;
        public Vector2 offsetOmbra;
        [Header("Animazioni")]
        public SpriteRenderer[] spriteDaColorare;
        public SpriteRenderer elmo;
        public Sprite[] spriteElmi;
        [ReadOnly] public Bombarda bombarda;
        [ReadOnly] public StatoSoldato stato;

        /// <summary>
        /// Set by Inizializza one frame after it is called; Attacca and Esplodi pause it.
        /// </summary>
        private LTDescr tweenCamminata;
        /// <summary>
        /// Colour and helmet are applied only on the first Inizializza, since a reused soldier
        /// keeps them.
        /// </summary>
        private bool colorato;

        public void Inizializza(Vector3 puntoSpawn, Vector3 puntoArrivo, Bombarda scriptBombarda)
        {
            StartCoroutine(Inizializza());

            IEnumerator Inizializza()
            {
                transform.position = puntoSpawn;
                transform.localScale = Vector3.one;
                CambiaStato(StatoSoldato.isCamminando); /* dalla pool torna in marcia */

                yield return new WaitForEndOfFrame(); /* aspetto perchè così i calcoli sono corretti */

                // LeanTween's setSpeed replaces the duration passed here, so the walk runs at
                // controller.velocitaSoldati whatever the distance.
                tweenCamminata = LeanTween.move(this.gameObject, puntoArrivo, 1f / scriptBombarda.percentualeSpawnVelocitaMarciaDelSoldato * (-Vector3.Distance(puntoSpawn, puntoArrivo))).setSpeed(scriptBombarda.controller.velocitaSoldati).setOnComplete(ArrivatoAlCastello);

                if (!colorato)
                {
                    colorato = true;

                    // Any player other than Rosso or Blu is left white.
                    Color coloreGiocatore = giocatore switch
                    {
                        Giocatore.Rosso => scriptBombarda.coloreRosso,
                        Giocatore.Blu => scriptBombarda.coloreBlu,
                        _ => Color.white
                    };

                    for (int i = 0; i < spriteDaColorare.Length; i++) /* cambio colore */
                    {
                        spriteDaColorare[i].color = coloreGiocatore;
                    }

                    // The helmet sprite is picked by the player's integer value, so spriteElmi
                    // needs one entry per player.
                    elmo.sprite = spriteElmi[(int)giocatore];
                }
            }
        }

        private void ArrivatoAlCastello()
        {
            bombarda.PrendiDanno();

            gameObject.SetActive(false);
        }

        public void Attacca()
        {
            tweenCamminata.pause();

            CambiaStato(StatoSoldato.isAttaccando);
        }

        public void CambiaStato(StatoSoldato stato)
        {
            this.stato = stato;

            // The Animator receives the enum index: 0 for walking, 1 for attacking, 2 for
            // exploding.
            animatore.SetInteger("Stato", (int)stato);
        }

        public void Esplodi(Vector3 posizioneEsplosione)
        {
            if (stato == StatoSoldato.isEsplodendo) return; /* già colpito: i suoi punti sono già dati */

            tweenCamminata.pause();

            CambiaStato(StatoSoldato.isEsplodendo);

            animatore.speed = 4;
            ombra.gameObject.SetActive(false);

            LeanTween.cancel(elmo.gameObject);
            elmo.transform.localPosition = new Vector3(-0.4f, 1f, 0f);
            elmo.transform.rotation = Quaternion.identity;

            // The helmet spins half a turn over 3 s while rising to y 3 in 1.75 s. The body rises,
            // doubles in scale and fades its sprites out in 0.5 s.
            LeanTween.value(0f, 180f, 3).setOnUpdate(valore => elmo.transform.localRotation = Quaternion.Euler(0f, 0f, valore));
            LeanTween.moveY(elmo.gameObject, 3f, 1.75f).setEaseOutCirc();

            transform.LeanMoveLocalY(3f, 1.75f).setOnComplete(() => elmo.gameObject.SetActive(false)).setEaseOutCirc();
            transform.LeanScale(Vector3.one * 2, 0.5f);

            for (int i = 0; i < spriteDaColorare.Length; i++)
            {
                LeanTween.color(spriteDaColorare[i].gameObject, Color.clear, 0.5f);
            }

            // The particle comes from the pool of the colour opposite the bombard's player; any
            // other player value gives null, so no particle is shown.
            GameObject particellaEsplosioneSoldato = bombarda.giocatore switch
            {
                Giocatore.Rosso => bombarda.poolParticelleEsplosioneSoldatoBlu.GetItemDisponibile(),
                Giocatore.Blu => bombarda.poolParticelleEsplosioneSoldatoRosso.GetItemDisponibile(),
                _ => null
            };

            if (particellaEsplosioneSoldato != null)
            {
                particellaEsplosioneSoldato.transform.position = posizioneEsplosione;
                particellaEsplosioneSoldato.SetActive(true);
            }

            LeanTween.delayedCall(2.25f, () =>
            {
                // With two players this maps 0 to 1 and 1 to 0, so the 5 points go to the
                // soldier's opponent once the 2.25 s animation is over.
                int giocatoreAvversario = ((int)giocatore + 1) % 2;
                bombarda.controller.AumentaPunteggioGiocatore((Giocatore)giocatoreAvversario, 5, false);

                elmo.gameObject.SetActive(false);
                gameObject.SetActive(false);
            });
        }

        public enum StatoSoldato
        {
            isCamminando, isAttaccando, isEsplodendo
        }
    }
}
