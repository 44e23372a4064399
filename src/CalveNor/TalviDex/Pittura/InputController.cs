using UnityEngine;

namespace CalveNor.TalviDex.Pittura
{
    /// <summary>
    /// L'input dei giocatori: il joystick di ognuno dà la direzione del suo rullo
    /// </summary>
    public class InputController : MonoBehaviour
    {
        public Joystick joystickRosso;
        public Joystick joystickBlu;

        [Tooltip("L'ultimo giocatore che ha toccato il suo joystick")]
        [ReadOnly] public Giocatore ultimoGiocatore;

        /// <summary>
        /// La direzione in cui il giocatore spinge il suo joystick (zero se è al centro)
        /// </summary>
        public Vector2 GetDirezioniInput(Giocatore giocatore)
        {
            var joystick = giocatore.colore == global::Giocatore.Rosso ? joystickRosso : joystickBlu;
            // The last player is recorded as a side effect of reading the direction, and only
            // while the joystick is pressed.
            if (joystick.premuto) ultimoGiocatore = giocatore;
            // Normalised, so any tilt gives unit length and the tilt amount is lost. A centred
            // joystick stays zero.
            return joystick.direzione.normalized;
        }
    }
}
