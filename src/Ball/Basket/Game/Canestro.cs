/*
 * Handles one basket: rim hits in two-player mode play a sound and set the controller's assist
 * timer, and a scored ball is pulled for 0.3 s toward a net or exit position after the controller
 * is flagged that a point was scored.
 */
using UnityEngine;

namespace CalveNor.TalviDex.Basket
{
    public class Canestro : MonoBehaviour
    {
        public ControllerBasket controllerBasket;
        public Transform mesh;
        public AudioClip suonoBordo;
        public Giocatore giocatore;

        public Transform entrataPalla;
        public Transform rete;
        public Transform uscitaPalla;

        private float timerPallaInRete = 0;

        public void ToccaBordo(Collision collisione)
        {
            // Only objects whose name starts with Rim count, except RimWood (2).
            if (collisione.gameObject.name.StartsWith("Rim") && collisione.gameObject.name != "RimWood (2)")
                if (controllerBasket.modalita == ControllerBasket.Modalita.Normale_2_GIOCATORI)
                {
                    controllerBasket.timerAssistTolto = 0.8f;
                    AudioManager.Instance.Play(suonoBordo);
                }
        }

        private void Update()
        {
            if (timerPallaInRete > 0)
            {
                timerPallaInRete -= Time.deltaTime;

                Vector3 pos = controllerBasket.palla.transform.localPosition;

                // The target is this basket's rete unless it is not the red basket and player 2 is
                // not the CPU; then it is the opposite basket's uscitaPalla.
                Vector3 posXYZ = GetComponent<Canestro>().giocatore == Giocatore.Rosso ? rete.localPosition
                    : controllerBasket.player2 == ControllerBasket.Player2.CPU ? rete.localPosition : controllerBasket.canestroOpposto.GetComponent<Canestro>().uscitaPalla.localPosition;

                pos = Vector3.Lerp(pos, posXYZ, Time.deltaTime * 5);

                controllerBasket.palla.transform.localPosition = pos;
            }
        }

        public void PallaInRete()
        {
            controllerBasket.eventoSegnaUnPunto = true;

            timerPallaInRete = 0.3f;
        }
    }
}
