/*
 * A ship's shield, holding its ship, the player it scores for and the hit-distance marker.
 */
using UnityEngine;

namespace CalveNor.TalviDex.Pirati
{
    public class Scudo : MonoBehaviour
    {
        public NavePirata nave;
        public Giocatore giocatore; //giocatore colpito passivo 1 = giocatore 1, 2 = giocatore 2
        public Transform puntoDiNonRitornoPalla;

        public Giocatore Colpito()
        {
            return giocatore;
        }
    }
}
