using UnityEngine;

namespace CalveNor.TalviDex.Pool
{

    public class PallaBiliardoBianca : MonoBehaviour
    {
        public Rigidbody2D myRigidbody;
        public float sogliaVelocita;    //velocità minima per respawnare palla bianca (nel caso di fallo)
        public ControllerPool controllerLivello;

        public TipoPallaBiliardo primaPallaColpita;
        //al primo contatto della bianca registro il tipo di palla colpita
        void OnCollisionEnter2D(Collision2D collisione)
        {
            // Contacts with no body, a static body or no sprite never count as the first hit.
            if (collisione.rigidbody == null || collisione.rigidbody.bodyType == RigidbodyType2D.Static || collisione.gameObject.GetComponent<SpriteRenderer>() == null)
                return;
            if(controllerLivello.biancaHaColpito == false)
            {
                DataHandler.RedShotsMade += 1;
                controllerLivello.biancaHaColpito = true; 
                // Checked in order: cue ball, eight ball, then sprite red above 0.8 means ROSSA;
                // any other ball counts as BLU.
                primaPallaColpita = collisione.gameObject.GetComponent<PallaBiliardoBianca>() != null? TipoPallaBiliardo.BIANCA: collisione.gameObject.GetComponent<PallaOtto>() != null? TipoPallaBiliardo.NERA: collisione.gameObject.GetComponent<SpriteRenderer>().color.r> .8f? TipoPallaBiliardo.ROSSA: TipoPallaBiliardo.BLU;
            }

        }

        //la bianca in buca (se non ci passa sopra troppo veloce) lo dice al controller
        void OnTriggerEnter2D(Collider2D collider)
        {
            BucaBiliardo buca = collider.GetComponent<BucaBiliardo>();
            // Faster than the limit, the ball rolls over the pocket.
            if (buca != null && myRigidbody.velocity.magnitude <= controllerLivello.velocitaMassimaPerEntrareInBuca)
                controllerLivello.PallaInBuca(TipoPallaBiliardo.BIANCA, gameObject, buca.transform);
        }


    }
}
