using UnityEngine;

namespace CalveNor.TalviDex.Bowling
{
    /// <summary>
    /// Un giocatore del Bowling: id 0 è il Blu, 1 il Rosso (come i loro pannelli rotazioneBlu e rotazioneRossa), con il suo
    /// colore; giocatoreControllato se tira con il dito (la CPU no). display è lo schermo girato verso di lui (null: uno solo).
    /// </summary>
    public class Giocatore
    {
        public int id;
        public Color colore;
        public bool giocatoreControllato = true;
        public Transform display;
        [Tooltip("Deve ancora girare lo schermo verso di sé prima di tirare")]
        public bool svoltaNecessaria;

        /// <summary>
        /// Il giocatore di ControllerLivello e del Controller che prende i suoi punti
        /// </summary>
        public global::Giocatore Squadra => id == 1 ? global::Giocatore.Rosso : global::Giocatore.Blu;

        /// <summary>
        /// La telecamera va a guardare il tiro dal punto dato
        /// </summary>
        public void PosizionaCamera(Vector3 posizione, Quaternion rotazione)
        {
            Camera.main.transform.SetPositionAndRotation(posizione, rotazione);
        }
    }
}
