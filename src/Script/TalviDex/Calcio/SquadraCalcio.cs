using UnityEngine;

namespace CalveNor.TalviDex.Calcio{
    /// <summary>
    /// One team. Joystick input moves every player of the team together.
    /// </summary>
    public class SquadraCalcio : MonoBehaviour{

        public ControllerCalcio controller;
        public Giocatore giocatore;
        public GiocatoreCalcio[] giocatoriSquadra; //All'interno di un array ci sono i giocatori della squadra
        private float[] modificatoriGiocatori;

        // Use this for initialization
        public void Start(){
            // Snapshot of the modifiers at Start. Update writes them back every frame, so a change
            // made to a player's modificatorePotenzaGiocatore lasts only until this team's next
            // Update.
            this.modificatoriGiocatori = new float[giocatoriSquadra.Length];
            for(int i = 0; i<giocatoriSquadra.Length; i++){
                this.modificatoriGiocatori[i] = giocatoriSquadra[i].modificatorePotenzaGiocatore;
            }
        }

        public void JoystickOnKeep(Vector2 direzione){//Durante il movimento, tutti i giocatori eseguono una Corsa
            for(int i = 0; i<giocatoriSquadra.Length; i++){
                giocatoriSquadra[i].Corri(direzione);
            }
        }

        public void JoystickOnRelease(){
            for(int i = 0; i<giocatoriSquadra.Length; i++){
                giocatoriSquadra[i].Fermati();
            }
        }

        void Update(){
            //Ogni giocatore calcia con la potenza del suo modificatore
            for(int i = 0; i<giocatoriSquadra.Length; i++){
                giocatoriSquadra[i].modificatorePotenzaGiocatore = modificatoriGiocatori[i];
            }
        }

        /// <summary>
        /// Call after setting giocatore, since each player copies the current value.
        /// </summary>
        public void AggiornaGiocatori(){//I giocatori della squadra prendono il giocatore che la controlla
            for(int i = 0; i<giocatoriSquadra.Length; i++){
                giocatoriSquadra[i].giocatore = giocatore;
            }
        }

        public void ResettaGiocatori(){
            for(int i = 0; i<giocatoriSquadra.Length; i++){
                giocatoriSquadra[i].Resetta(); //Funzione per resettare i giocatori nella posizione iniziale, utile quando si fa goal
            }
        }
    }
}
