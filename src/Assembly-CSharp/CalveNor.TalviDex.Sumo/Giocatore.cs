using System;
using UnityEngine;

namespace CalveNor.TalviDex.Sumo
{
    /// <summary>
    /// Un giocatore del Sumo: id 1 il Rosso, 2 il Blu; il suo pulsante (tocco), chi lo controlla, e i suoi punti, che sono
    /// quelli di ControllerLivello
    /// </summary>
    [Serializable]
    public class Giocatore
    {
        public int id;
        public Punch tocco;
        public ControllerLivello.ControlloGiocatore tipoGiocatore;
        public ControllerSumo controllerLivello;

        private global::Giocatore Colore => id == 1 ? global::Giocatore.Rosso : global::Giocatore.Blu;

        /// <summary>
        /// Il pulsante prende il colore del giocatore
        /// </summary>
        public void Colora()
        {
            tocco.GetComponent<SpriteRenderer>().color = Controller.Instance.PrendiColoreGiocatore(Colore);
        }

        /// <summary>
        /// Un incontro vinto: il punto va a ControllerLivello, fino alla vittoria
        /// </summary>
        public void Punto()
        {
            controllerLivello.AumentaPunteggioGiocatore(Colore);
        }
    }
}
