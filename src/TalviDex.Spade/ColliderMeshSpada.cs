using UnityEngine;

namespace CalveNor.TalviDex.Spade
{
    public class ColliderMeshSpada : MonoBehaviour
    {
        public Spada spada;

        private void OnTriggerEnter2D(Collider2D colliderColpito)
        {
            // Colpisce solo una spada lanciata: quelle in mano o al loro posto sono le spade del momento
            ControllerSpade controller = spada.controllerSpade;
            // Broken swords are ignored too.
            if (spada.isRotta || spada == controller.spadaRossa || spada == controller.spadaBlu) return;
            ColliderMeshSpada altra = colliderColpito.GetComponent<ColliderMeshSpada>();
            if (altra != null && altra.spada.giocatore.id != spada.giocatore.id)
            {
                // Contro la spada dell'avversario si spezza
                controller.suoniClang.Play();
                spada.Rompi();
            }
            else if (colliderColpito.CompareTag("Bersaglio") && colliderColpito.transform.position.y > 0 == (spada.giocatore.id == 1))
            {
                // Un bersaglio dell'avversario (il Rosso sta in basso): la spada vi resta piantata
                spada.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
                // The test above reads (y > 0) == (id == 1). Red (id 1) scores on targets above y
                // 0, and any other id on targets at or below it. The opponent's current sword
                // gives the owner of the target.
                Spada spadaAvversario = spada.giocatore.id == 1 ? controller.spadaBlu : controller.spadaRossa;
                controller.BersaglioColpito(spadaAvversario.giocatore, colliderColpito.transform);
            }
        }
    }
}
