/*
 * Runs a two-team soccer match. Inizializza loads the saved player for each team, puts every
 * player back at its start, launches the ball from the centre with a random impulse and starts the
 * countdown. Update takes one second off the clock each time a full second has built up. When the
 * clock runs out, the higher score wins, and a tie starts 30 seconds of extra time with the ball
 * held still. A goal runs a coroutine that awards points, resets the field and pauses the clock
 * for a moment. The flags matchInCorso, isScoringGoal and finished decide when the clock runs,
 * when Space can relaunch the ball and whether Vittoria does anything.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace CalveNor.TalviDex.Calcio{

    public class ControllerCalcio : ControllerLivello{

        public Transform palla; //Gameobject della palla
        public TextMeshPro scrittaSecondi; //Il campo di testo dove viene visualizzato il timer rimasto
        public SquadraCalcio[] squadre; //Array di squadre presenti sul campo, a 2vs2 ci saranno 2 squadre da 2 giocatori

        public AudioClip suonoFischio; // Suono chiamato quando inizia la partita
        public AudioClip suonoOvazione; // Suono chiamato quando si fa un goal
        public AudioClip suonoTriploFischio; // Suono chiamato quando un giocatore fa vittoria
		
		/// <summary>
		/// True during a goal sequence and from the start of extra time; it blocks the Space
		/// relaunch but not the F key.
		/// </summary>
		private bool isScoringGoal;
        private Rigidbody2D pallaRigid;
        public int tempoMatch; //Tempo in secondi della partita
        /// <summary>
        /// Remaining seconds: starts at tempoMatch-1 (90 gives 89) and is set to 30 for extra time.
        /// </summary>
        private int timerMatch; //Sarà la funzione con cui calcolo il tempo  rimanente della partita
        /// <summary>
        /// Builds up deltaTime; once past 1, only one second is taken off, so a value of 1.05
        /// leaves 0.05 toward the next tick.
        /// </summary>
        private float timerAggiornamento;
        private bool matchInCorso; //Serve per capire se la partita è in corso oppure no
        private bool finished; // Se è vero vuol dire che un giocatore ha fatto vittoria
        public GameObject tempoMobileFoot; //La scritta del tempo regolamentare
        public GameObject supplementareMobileFoot; //La scritta dei tempi supplementari
        private PartitaSaveData datiSalvataggio => PartitaSaveData.current; //I dati salvati delle partite
	
        public override void Start() {
            base.Start();
            Inizializza();
        }
        
        public override void Inizializza(){
            base.Inizializza();
            pallaRigid = palla.GetComponent<Rigidbody2D>();
            for(int i=0; i<squadre.Length; i++){
                // The keys "players_1" and "players_2" map to squadre[0] and squadre[1]; with no
                // key, the team keeps the player it already has.
                if(datiSalvataggio.HasKey("players_"+(i+1))){
                    Giocatore giocatore = datiSalvataggio.GetValue<Giocatore>("players_"+(i+1));
                    squadre[i].giocatore = giocatore;
                    squadre[i].AggiornaGiocatori();
                }
                squadre[i].ResettaGiocatori();
            }

            matchInCorso=true;
            AttivaPalla();
            timerMatch = tempoMatch-1;
        }

        public void Goal(Giocatore giocatore){
            StartCoroutine(GoalCoroutine(giocatore));
		}
		
		private IEnumerator GoalCoroutine(Giocatore giocatore) {
			this.isScoringGoal = true;
			FermaPalla();
            // This local holds the same object as the datiSalvataggio property.
            PartitaSaveData datiSalvataggio = PartitaSaveData.current;
            datiSalvataggio.goal++;
			AumentaPunteggioGiocatore(giocatore, datiSalvataggio.puntiGoal, false);
            AudioManager.Instance.Play(suonoOvazione);
			yield return new WaitForSeconds(0.32f);
            foreach (SquadraCalcio squadra in squadre){
                GiocatoreCalcio[] giocatori = squadra.giocatoriSquadra;
                for(int i=0; i<giocatori.Length; i++){
                    giocatori[i].Resetta();
                }
            }
            datiSalvataggio.Save();
			AttivaPalla();
            // Holds the clock for 0.32 s while players and ball restart.
            matchInCorso=false;
			yield return new WaitForSeconds(0.32f);
			// If Vittoria ran during the wait, the clock stays stopped.
			matchInCorso = !finished; //Il tempo riprende a scorrere
			this.isScoringGoal = false;
			yield break;
		}

        void FermaPalla(){
            pallaRigid.velocity = Vector2.zero;
            pallaRigid.isKinematic = true;
        }

        void AttivaPalla(){
            pallaRigid.velocity = Vector2.zero;
            pallaRigid.isKinematic = false;
            palla.position = Vector3.zero;
            pallaRigid.AddForce(new Vector2(UnityEngine.Random.Range(-50, 50),UnityEngine.Random.Range(-50, 50)), ForceMode2D.Impulse);
        }

        void Update(){
            this.timerAggiornamento += Time.deltaTime;
            if(this.timerAggiornamento>1){
                this.timerAggiornamento = timerAggiornamento-1;
                if(matchInCorso){
                    timerMatch--;
                    // Below 10 seconds left the timer turns red, otherwise green.
                    if(timerMatch < 10){
                        scrittaSecondi.color = TextColor.Instance.red;
                    }else
                        scrittaSecondi.color = TextColor.Instance.green;

                    if(timerMatch <= 0){
                        matchInCorso=false;
                        scrittaSecondi.SetText("TIME");
                        // Only squadre[0] and squadre[1] are compared; equal scores fall through
                        // to extra time.
                        if(GetPunteggioGiocatore(squadre[0].giocatore) > GetPunteggioGiocatore(squadre[1].giocatore))
                            squadre[0].controller.Vittoria(squadre[0].giocatore);
                        else if(GetPunteggioGiocatore(squadre[0].giocatore) < GetPunteggioGiocatore(squadre[1].giocatore))
                            squadre[1].controller.Vittoria(squadre[1].giocatore);
                        else{
                            tempoMobileFoot.SetActive(false);
                            supplementareMobileFoot.SetActive(true);
                            matchInCorso = true;
                            timerMatch = 30;
                            timerAggiornamento = 0f;
                            scrittaSecondi.SetText("SUPPLEMENTARE");
                            // Extra time starts with the ball kinematic and still. Since
                            // isScoringGoal is now set, only F, through Resume, relaunches it.
                            FermaPalla();
                            this.isScoringGoal = true;
                        }
                    }
                }
            }
            // F relaunches even during a goal sequence, while Space needs isScoringGoal false;
            // both need matchInCorso.
            if(matchInCorso && ((!isScoringGoal && Input.GetKeyDown(KeyCode.Space)) || Input.GetKeyDown(KeyCode.F))){
                Resume();
                // Clearing the build-up makes the next second count from the relaunch.
                timerAggiornamento = 0;
            }
            if(matchInCorso)
                scrittaSecondi.SetText(timerMatch<=0? "TIME" : timerMatch+"");
		}

        public void Resume(){//Riprende il gioco: la palla riparte dal centro
            this.isScoringGoal = false;
            AttivaPalla();
        }

        /// <summary>
        /// The finished flag makes later calls do nothing; the first call stops the ball, resets
        /// and disables both teams, then hands over to the base class.
        /// </summary>
        public override void Vittoria(Giocatore? giocatore, float tempoAttesa = 0){
            if(!finished){
                matchInCorso=false;
                finished = true;
                scrittaSecondi.SetText("WIN");
                AudioManager.Instance.Play(suonoTriploFischio);
                FermaPalla();
                squadre[0].ResettaGiocatori();
                squadre[1].ResettaGiocatori();
                squadre[1].enabled = false;
                squadre[0].enabled = false;
                base.Vittoria(giocatore, tempoAttesa);
            }
        }
    }
}
