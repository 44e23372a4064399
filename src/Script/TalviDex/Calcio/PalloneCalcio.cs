using UnityEngine;

namespace CalveNor.TalviDex.Calcio{
    /// <summary>
    /// Keeps the ball's spin in step with its speed, adjusts bounces, and plays impact sounds.
    /// </summary>
    public class PalloneCalcio : MonoBehaviour {

        public ControllerCalcio controller;

        private Rigidbody2D myRigid;
		public float potenzaRimbalzo;
		public float potenzaCalcio;
		
        public float velocitaRotazione;

        public Transform mesh;//Mesh del pallone, necessario per la rotazione
        
        public Transform ombra; //GameObject figlio del pallone che disegna l'ombra

        public AudioClip[] suonoImpatto;
        public AudioClip suonoPalo;
        // Use this for initialization
        void Start() {
            myRigid = GetComponent<Rigidbody2D>(); //Prende il rigidbody del pallone
        }

        // Update is called once per frame
        void Update() {
            //Il mesh del pallone rotola nella direzione in cui corre, tanto più veloce quanto più corre
            mesh.Rotate(new Vector3(myRigid.velocity.y, -myRigid.velocity.x, 0f) * velocitaRotazione * Time.deltaTime, Space.World);
        }

        void OnCollisionEnter2D(Collision2D collisione){//Serve per rendere le collisioni corrette e trovare angoli di uscita erronei
            // Only the first contact's normal is read. A normal near y 0.5 is a corner: x is
            // reversed and y raised 10%, so (4, 2) becomes (-4, 2.2).
            if(collisione.contacts[0].normal.y >= 0.45f && collisione.contacts[0].normal.y <= 0.55f){//A seconda da dove collide il pallone...
                myRigid.velocity = new Vector2(-1 * myRigid.velocity.x, 1.1f * myRigid.velocity.y);//...troverà un angolo di uscita diverso.
                                                                                                    //Di fatto crea un effetto di "spigolo"
            }else if((collisione.contacts[0].normal.y >= 0.95f && collisione.contacts[0].normal.y <= 1.05f)
                     || (collisione.contacts[0].normal.y >= -1.05f && collisione.contacts[0].normal.y <= -0.95f)){
                // A flat top or bottom surface reverses y at 90%, so (3, -5) becomes (3, 4.5).
                myRigid.velocity = new Vector2(myRigid.velocity.x, 0.9f * -myRigid.velocity.y);
            }else if(collisione.contacts[0].normal.x >= 0.45f && collisione.contacts[0].normal.x <= 0.55f){
                myRigid.velocity = new Vector2(1.1f * myRigid.velocity.x, -1 * myRigid.velocity.y);
            }else if((collisione.contacts[0].normal.x >= 0.95f && collisione.contacts[0].normal.x <= 1.05f)
                     || (collisione.contacts[0].normal.x >= -1.05f && collisione.contacts[0].normal.x <= -0.95f)){
                // A flat side reverses x at 90%. Normals matching none of the ranges keep the
                // physics result.
                myRigid.velocity = new Vector2(0.9f * -myRigid.velocity.x, myRigid.velocity.y);
            }
        }

        void OnTriggerEnter2D(Collider2D collider){
            // A "Portiere" trigger plays the post sound instead of an impact.
            if(collider.tag == "Portiere"){
                AudioManager.Instance.Play(suonoPalo);
            }else{
                // The int Random.Range excludes Length, so any clip can play. suonoImpatto must
                // not be empty.
                AudioManager.Instance.Play(suonoImpatto[UnityEngine.Random.Range(0, suonoImpatto.Length)]);
            }
        }
    }
}
