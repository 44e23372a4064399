/*
 * Moves one spinning top in the arena. A human top follows its joystick and a CPU top steers
 * toward random points picked on each collision, and both are capped at a top speed. A startup
 * coroutine waits for the level controller and then sets inizializzato, which gates the per-frame
 * code. The controller's canTap flag pauses movement and spin between rounds, while Muori and
 * Rinasci fade the top and switch its collider off and back on.
 */
using UnityEngine;
using CalveNor.TalviDex;

namespace CalveNor.TalviDex.Beyblade
{
	public class Beyblade : MonoBehaviour {
		
		public Giocatore giocatore;
		public bool CPU;
		public JoystickMobile joystick;
		
		public float velocita;
		public float potenzaCollisione;
		public float potenzaAttrazioneCentro;
		public float velocitaMassima;
		public TrailRenderer trailRenderer;
		public AnimationCurve curvaCaduta;

		public ControllerBeyBlade controller;

		public Transform spriteRotazione;
		public Transform ombraSpriteRotazione;
		public float velocitaRotazione;

		public SphereCollider collisore;

		Rigidbody myRigidbody;

		/// <summary>
		/// This is zero until the first collision, so before then a CPU top eases toward standing
		/// still.
		/// </summary>
		Vector3 direzioneCPU;
		
		bool morto;


      
        [ReadOnly]
        public float difficolta;
        bool inizializzato;






		/// <summary>
		/// ControllerBeyBlade.Start assigns controller, so this polls every frame until it is set
		/// and initialized, whichever Start runs first.
		/// </summary>
		System.Collections.IEnumerator Start() {
            while(controller == null || !controller.inizializzato)
                yield return null;


            difficolta = controller.difficoltaCalcolata;

			myRigidbody = GetComponent<Rigidbody>();

            if(!CPU)
            {
                if(joystick == null)
                {
                    Debug.Log("FindController");
                    // The red player takes the north joystick and any other player the south one;
                    // the search repeats each frame until one exists.
                    if(giocatore == Giocatore.Rosso)
                        joystick = FindObjectOfType<Joystick_Nord>();
                    else
                        joystick = FindObjectOfType<Joystick_Sud>();

                    if(joystick == null)
                    {
                        Debug.Log("Not FOUND");
                        while(joystick == null)
                        {
                            yield return null;
                            if(giocatore == Giocatore.Rosso)
                                joystick = FindObjectOfType<Joystick_Nord>();
                            else
                                joystick = FindObjectOfType<Joystick_Sud>();
                        }
                    }
                }
            }

            inizializzato = true;

        }





		 void FixedUpdate() {
            if(!inizializzato)
                return;


            if(!controller.canTap && CPU)
                myRigidbody.velocity = Vector3.zero;

            if(!controller.canTap)
                return;

            if(!CPU)
            {
                Vector2 input = joystick.direzione;
			    myRigidbody.velocity = new Vector3(input.x, myRigidbody.velocity.y, input.y)*velocita;
            }
            else
            {
                // The CPU blends its velocity toward the target by Time.deltaTime each physics
                // step instead of setting it outright, so its turns are gradual.
                Vector3 mossa = direzioneCPU * velocita * difficolta;
                myRigidbody.velocity = Vector3.Lerp(myRigidbody.velocity, mossa, Time.deltaTime);
            }

            // Example: a velocity of (6, 0, 8) has magnitude 10; with velocitaMassima 5 it becomes
            // (3, 0, 4).
            if(myRigidbody.velocity.magnitude > this.velocitaMassima)
                myRigidbody.velocity = myRigidbody.velocity.normalized * this.velocitaMassima;
		}







		
		void Update() {
            if(!inizializzato)
                return;

            if(controller.canTap)
            {
                // The spin scales with current speed, so a stopped top does not turn.
                spriteRotazione.Rotate(myRigidbody.velocity.magnitude * (-10f * velocitaRotazione) * Time.deltaTime, 0, 0, Space.Self);
            }
		}








		void OnCollisionEnter(Collision collisione) {

            if(!CPU)
                Handheld.Vibrate();
            else
            {
                // Picks a random point with x in -7.5..7.5 and z in -5..5, and aims the unit
                // direction from the top toward it.
                direzioneCPU = (new Vector3(Random.Range(-7.5f, 7.5f), myRigidbody.velocity.y, Random.Range(-5f, 5f)) - myRigidbody.transform.position).normalized;
            }
		}
		






		
		/// <summary>
		/// Repeated calls do nothing until Rinasci; the faded top stays visible but no longer
		/// collides while its collider is off.
		/// </summary>
		public void Muori() {
            if(morto)
                return;


			MaterialUtils.ImpostaAlphaMateriali(gameObject, 0.05f, 2);

            collisore.enabled = false;

            morto = true;
		}


        public void Rinasci()
        {
            if(!morto)
                return;


            MaterialUtils.ImpostaAlphaMateriali(gameObject, 1f, 2);

            collisore.enabled = true;

            morto = false;
        }
	}
}
