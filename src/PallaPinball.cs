using UnityEngine;

namespace CalveNor.TalviDex.Pinball {
    public class PallaPinball : MonoBehaviour {
        // Il controller di livello
        public ControllerPinball controllerLivello;
        Transform myTransform;
        void Start() {
            myTransform = transform;
        }
        // La pallina che passa la linea di porta (il trigger "Porta" sotto i bracci) da un lato dà il punto all'altro
        void OnTriggerEnter2D(Collider2D collider) {
            // Triggers not tagged Porta are ignored, and no points are awarded once the level is
            // won.
            if (!collider.CompareTag("Porta") || controllerLivello.vinto) return;
            // The ball's side of limiteCPU decides which player is passed to Punto.
            controllerLivello.Punto(myTransform.position.x >= controllerLivello.limiteCPU.position.x ? controllerLivello.J1 : controllerLivello.J2);
        }
        // Sui muri del tavolo la pallina rimbalza
        void OnCollisionEnter2D(Collision2D collisione) {
            var corpo = GetComponent<Rigidbody2D>();
            var normale = collisione.contacts[0].normal;
            // Reflect only while moving into the surface; reflecting a ball already moving away
            // would send it back into the wall.
            if (Vector2.Dot(corpo.velocity, normale) < 0) corpo.velocity = Vector2.Reflect(corpo.velocity, normale);
        }
    }
}
