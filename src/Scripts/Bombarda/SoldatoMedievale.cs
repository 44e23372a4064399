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

        private Tween tweenCamminata;
        private bool colorato;

        public void Inizializza(Vector3 puntoSpawn, Vector3 puntoArrivo, Bombarda scriptBombarda)
        {
            StartCoroutine(Inizializza());

            IEnumerator Inizializza()
            {
                transform.position = puntoSpawn;
                transform.localScale = Vector3.one;

                yield return new WaitForEndOfFrame(); /* aspetto perchè così i calcoli sono corretti */

                tweenCamminata = LeanTween.move(this.gameObject, puntoArrivo, 1f / scriptBombarda.percentualeSpawnVelocitaMarciaDelSoldato * (-Vector3.Distance(puntoSpawn, puntoArrivo))).setSpeed(scriptBombarda.velocitaMarciaDelSoldato).setOnComplete(ArrivatoAlCastello);

                if (!colorato)
                {
                    colorato = true;

                    Color coloreGiocatore = giocatore switch
                    {
                        Giocatore.Rosso => CostantsMatch.ColoreBombarda_Rosso,
                        Giocatore.Blu => CostantsMatch.ColoreBombarda_Blu,
                        _ => Color.white
                    };

                    for (int i = 0; i < spriteDaColorare.Length; i++) /* cambio colore */
                    {
                        spriteDaColorare[i].color = coloreGiocatore;
                    }

                    elmo.sprite = spriteElmi[(int)giocatore - 1];
                }
            }
        }

        private void ArrivatoAlCastello()
        {
            UI.main.AggiornaPunteggio();

            gameObject.SetActive(false);
        }

        public void Attacca()
        {
            tweenCamminata.setPaused(true);

            CambiaStato(StatoSoldato.isAttaccando);
        }

        public void CambiaStato(StatoSoldato stato)
        {
            this.stato = stato;

            animatore.SetInteger("Stato", (int)stato);
        }

        public void Esplodi(Vector3 posizioneEsplosione)
        {
            tweenCamminata.setPaused(true);

            CambiaStato(StatoSoldato.isEsplodendo);

            animatore.speed = 4;
            ombra.gameObject.SetActive(false);

            LeanTween.cancel(elmo.gameObject);
            elmo.transform.localPosition = new Vector3(-0.4f, 1f, 0f);
            elmo.transform.rotation = Quaternion.identity;

            LeanTween.value(0f, 180f, 3).setOnUpdate(valore => elmo.transform.localRotation = Quaternion.Euler(0f, 0f, valore));
            LeanTween.moveY(elmo.gameObject, 3f, 1.75f).setEaseOutCirc();

            transform.LeanMoveLocalY(3f, 1.75f).setOnComplete(() => elmo.gameObject.SetActive(false)).setEaseOutCirc();
            transform.LeanScale(Vector3.one * 2, 0.5f);

            for (int i = 0; i < spriteDaColorare.Length; i++)
            {
                LeanTween.color(spriteDaColorare[i].gameObject, Color.clear, 0.5f);
            }

            GameObject particellaEsplosioneSoldato = bombarda.giocatore switch
            {
                Giocatore.Rosso => bombarda.poolParticelleEsplosioneSoldatoBlu.PrendiOggetto(),
                Giocatore.Blu => bombarda.poolParticelleEsplosioneSoldatoRosso.PrendiOggetto(),
                _ => null
            };

            if (particellaEsplosioneSoldato != null)
            {
                particellaEsplosioneSoldato.transform.position = posizioneEsplosione;
                particellaEsplosioneSoldato.SetActive(true);
            }

            LeanTween.delayedCall(2.25f, () =>
            {
                int giocatoreAvversario = ((int)giocatore + 1) % 2;
                UI.main.GuadagnaPunteggio(giocatoreAvversario == (int)Giocatore.Rosso ? 1 : -1, 5, ModalitaPunti.PunteggioSoldatoMurato);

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
