using UnityEngine;

namespace CalveNor.TalviDex.Calcio{

    /// <summary>
    /// Il trigger di una porta: quando la palla ci entra è goal del giocatore che attacca questa porta
    /// </summary>
    public class PortaCalcio : MonoBehaviour{

        public ControllerCalcio controller;
        public Giocatore giocatore; //Il giocatore che segna in questa porta

        void OnTriggerEnter2D(Collider2D collider){
            if(collider.tag=="Palla")
                controller.Goal(giocatore);
        }
    }
}
