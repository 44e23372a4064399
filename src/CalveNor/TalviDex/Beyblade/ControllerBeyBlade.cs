/*
 * Runs a match between a north top and a south top. A top that leaves the arena trigger while play
 * is live gives the other player a point. Play then pauses and, unless the match is won, both tops
 * return to their start spots after a delay. It hands itself to both tops at start, which ends
 * their startup wait.
 */
using System.Collections;
using UnityEngine;

namespace CalveNor.TalviDex.Beyblade
{
    public class ControllerBeyBlade : ControllerLivello {

        public Beyblade giocatoreNORD;
        public Beyblade giocatoreSUD;


        public AudioClip[] suoniClang;


        public override void Start()
        {
            base.Start();
            posizioneNORD = giocatoreNORD.transform.localPosition;
            posizioneSUD = giocatoreSUD.transform.localPosition;

            giocatoreNORD.controller = this;
            giocatoreSUD.controller = this;


            // With the level's CPU option on, the computer drives the south top.
            if(CPU)
                giocatoreSUD.CPU = true;
        }




        void OnTriggerExit(Collider collider)
        {
            if(collider.gameObject.GetComponent<Beyblade>())
            {
                Beyblade beyblade = collider.gameObject.GetComponent<Beyblade>();

                // Avanza clears canTap at once, so a second top leaving during the pause scores
                // nothing.
                if(canTap)
                {
                    if(beyblade.giocatore == Giocatore.Rosso)
                        AumentaPunteggioGiocatore(Giocatore.Blu);
                    else
                        AumentaPunteggioGiocatore(Giocatore.Rosso);

                    beyblade.Muori();

                    
                    Avanza();


                }
            }
        }


        /// <summary>
        /// Secondi tra il punto e il round successivo
        /// </summary>
        const float ATTESA_NUOVO_ROUND = 1.5f;

        /// <summary>
        /// These are the local start positions captured in Start and reused by every new round.
        /// </summary>
        Vector3 posizioneNORD, posizioneSUD;

        /// <summary>
        /// Dopo un punto il round si ferma; se la partita non è vinta, dopo un'attesa le trottole tornano al loro posto,
        /// rinascono e si riparte
        /// </summary>
        public void Avanza()
        {
            canTap = false;

            if(!vinto)
                StartCoroutine(NuovoRound());
        }

        IEnumerator NuovoRound()
        {
            yield return new WaitForSeconds(ATTESA_NUOVO_ROUND);

            Riposiziona(giocatoreNORD, posizioneNORD);
            Riposiziona(giocatoreSUD, posizioneSUD);

            canTap = true;
        }

        void Riposiziona(Beyblade beyblade, Vector3 posizione)
        {
            beyblade.transform.localPosition = posizione;
            // Zeroing the velocity stops the top carrying its last speed into the next round.
            beyblade.GetComponent<Rigidbody>().velocity = Vector3.zero;
            beyblade.Rinasci();
        }
    }
}
