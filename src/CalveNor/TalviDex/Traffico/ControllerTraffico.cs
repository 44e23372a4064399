using UnityEngine;
using System.Collections;
using CalveNor.TalviDex;

namespace CalveNor.TalviDex.Traffico
{
    public class ControllerTraffico : ControllerLivello {

        [Header("Valori")]

        public float velocitaCorsa;
        public float sogliaResetStrada;
        public float sogliaResetOstacoli;

        [Header("Corsie")]

        public MacchininaTraffico[] macchinine;
        public OstacoloTraffico[] ostacoli;

        public Transform strada;

        public Transform posizioneCorsiaDestra;
        public Transform posizioneCorsiaSinistra;

        [Header("Giro")]

        [ReadOnly] public Giocatore turno;

        private float internalTime;
        private Vector3 posizioneStrada;




        public override void Start()
        {
            base.Start();
        }




        public override void Inizializza()
        {
            base.Inizializza();

            // Cars are bound to this controller first, because MettiInCorsia reads the lane
            // positions from it.
            for(int i=0; i<this.macchinine.Length; i++)
            {
                this.macchinine[i].Inizializza(this);
            }

            for(int i=0; i<this.ostacoli.Length; i++)
            {
                this.ostacoli[i].Inizializza(this.ostacoli[i].tipoOstacolo);
            }

            // Il primo giro è del Rosso; il traffico, fermo dietro la soglia degli ostacoli, entra con il ricarico di Update
            posizioneStrada = strada.localPosition;
            turno = Giocatore.Rosso;
            PreparaGiro();
            // Prepared before time is blocked, so the turn is set up while the countdown runs.
            BloccaTempo();
        }

        public void BloccaTempo()
        {
            internalTime = Time.time;
            StartCoroutine(BlockTime());
        }

        /// <summary>
        /// Il tempo resta bloccato (strada ferma, urti e arrivo non contano) per il conto alla rovescia del Controller
        /// partito a internalTime; poi la corsa riprende, se la partita non è finita
        /// </summary>
        private IEnumerator BlockTime()
        {
            // Once the match is won, stato is left alone.
            if(vinto)
                yield break;

            // FINE during the countdown makes Update and MacchinaCaduta ignore the road, crashes
            // and the finish.
            stato = StatoLivello.FINE;
            controller.AttivaCoolDown(gameRotation);
            // Waits on the countdown's full duration measured from internalTime, the moment it was
            // started.
            yield return new WaitUntil(() => Time.time >= internalTime + controller.cooldown.GetDurataComplessiva());

            if(!vinto)
                stato = StatoLivello.PARTITA;
        }

        /// <summary>
        /// La macchinina del giocatore ha urtato un ostacolo: il punto va all'altro e, se la partita non è finita,
        /// il giro passa all'altro dopo il conto alla rovescia
        /// </summary>
        public void MacchinaCaduta(Giocatore giocatore)
        {
            if(stato != StatoLivello.PARTITA)
                return;

            // The point goes to the other player. A true result ends the match here, with no new
            // turn.
            if(AumentaPunteggioGiocatore(giocatore == Giocatore.Rosso ? Giocatore.Blu : Giocatore.Rosso))
                return;

            // Time is blocked before the turn changes, so the new turn starts frozen behind the
            // countdown.
            BloccaTempo();
            Avanza();
        }

        /// <summary>
        /// Il giro passa all'altro giocatore
        /// </summary>
        public void Avanza()
        {
            if(vinto)
                return;

            turno = turno == Giocatore.Rosso ? Giocatore.Blu : Giocatore.Rosso;
            PreparaGiro();
        }

        /// <summary>
        /// La strada torna al via con sopra la sola macchinina del giocatore di turno, nella sua corsia di partenza
        /// </summary>
        private void PreparaGiro()
        {
            controller.Turno(turno);
            strada.localPosition = posizioneStrada;

            for(int i=0; i<macchinine.Length; i++)
            {
                // Only the current player's car stays active on the road.
                macchinine[i].gameObject.SetActive(macchinine[i].giocatore == turno);
                macchinine[i].Inizializza(this);
            }
        }

        #region Update
        void Update()
        {
            if(!inizializzato)
                return;

            if(stato != StatoLivello.PARTITA)
                return;


            for(int i=0; i<macchinine.Length; i++)
            {
                // The road moves toward negative z with the car on it, so passing this threshold
                // means the car reached the finish.
                if(macchinine[i].transform.position.z < sogliaResetStrada)
                {
                    if(turno == macchinine[i].giocatore)
                    {


                        if(turno == Giocatore.Rosso)
                            AumentaPunteggioGiocatore(Giocatore.Rosso);
                        else
                            AumentaPunteggioGiocatore(Giocatore.Blu);

                        BloccaTempo();


                        controller.ShowUIPunteggio();
                        Avanza();


                    // Avanza has already switched turno, so this obstacle is loaded for the next
                    // player.
                    ostacoli[UnityEngine.Random.Range(0, ostacoli.Length)].Carica(turno == Giocatore.Rosso);            
                    }
                    
                }
            }

            for(int i=0; i<ostacoli.Length; i++)
            {
                // Obstacles past this threshold are reloaded for the current turn.
                if(ostacoli[i].transform.position.z > sogliaResetOstacoli)
                {
                    ostacoli[i].Carica(turno == Giocatore.Rosso);
                }
            }

            if(!TutorialHandler.Instance || TutorialHandler.Instance.IsHandled(TutorialHandler.Mode.Standard))
                velocitaCorsa = strada.transform.localScale.z/10f/DURATA_IN_SECONDI_DEL_ROUND;
            else
                velocitaCorsa = strada.transform.localScale.z/10f/(DURATA_IN_SECONDI_DEL_ROUND + controller.cooldown.GetDurataComplessiva());

            strada.Translate(0, 0, -Time.deltaTime * velocitaCorsa, Space.Self);
        }
        #endregion
    }
}
