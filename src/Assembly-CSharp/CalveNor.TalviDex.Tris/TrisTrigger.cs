using UnityEngine;

namespace CalveNor.TalviDex.Tris
{
    public class TrisTrigger : MonoBehaviour
    {
        [SerializeField]
        public ControllerTris controllerLivello;
        [SerializeField]
        public int numeroCella;
        /// <summary>
        /// Tocco sulla cella (messaggio OnTap del Touchable sullo stesso oggetto): ci mette il segno di chi è di turno,
        /// se si può toccare e non è il turno della CPU
        /// </summary>
        public void OnTap()
        {
            if (!controllerLivello.canTap || controllerLivello.vinto) return;
            // Blocks a human tap from placing O while the CPU plays Blu.
            if (controllerLivello.CPU && controllerLivello.turno == Giocatore.Blu) return;

            // The mark follows whose turn it is: Rosso plays X and Blu plays O.
            var segno = controllerLivello.turno == Giocatore.Rosso ? ControllerTris.TipoTris.X : ControllerTris.TipoTris.O;
            controllerLivello.RiempiCella(numeroCella, segno);
        }
    }
}
