/*
 * Drives a single rocket for one player. It waits locked in its wheel's slot, flies toward the
 * opponent's wall once launched, and explodes on enemy-tagged contact or when it leaves the
 * viewport, after which the wheel reloads it. Tags derived from the player identify friend and foe
 * in collisions.
 */
using System.Collections;
using UnityEngine;

namespace CalveNor.TalviDex.Fireworks
{
	public class Razzo : MonoBehaviour
	{
		public void Inizializza(Giocatore giocatore)
		{
			this.giocatore = giocatore;
			tagAmica = giocatore.ToString();
			tagAvversario = giocatore.Inverso().ToString();
			gameObject.tag = tagAmica;
			spriteRazzo.color = Controller.Instance.PrendiColoreGiocatore(giocatore);
			// Parti does nothing until this has run, which GirandolaRazzi.Start does.
			inizializzato = true;
		}

		public void Pronto()
		{
			bloccato = false;
		}

		public void Spawna()
		{
			Reset();
			gameObject.SetActive(true);
		}

		private void Update()
		{
			if (!isPartito || isEsplodendo)
				return;
			// La traiettoria si corregge verso il muro avversario; fuori dallo schermo il razzo esplode
			Vector3 versoMuro = girandola.Avversario().muro.transform.position - myTransform.position;
			// The heading turns at most velocitaCorrezione degrees per second: at 90 and 60 fps
			// that is 1.5 degrees per frame, and speed is then reapplied along the new heading.
			myTransform.up = Vector3.RotateTowards(myTransform.up, versoMuro, velocitaCorrezione * Mathf.Deg2Rad * Time.deltaTime, 0f);
			myRigid.velocity = myTransform.up * velocitaRazzo;
			Vector3 schermo = Camera.main.WorldToViewportPoint(myTransform.position);
			// Viewport coordinates run from 0 to 1 across the main camera, so any value outside
			// that range means the rocket has left the screen.
			if (schermo.x < 0f || schermo.x > 1f || schermo.y < 0f || schermo.y > 1f)
				Esplodi();
		}

		private void Reset()
		{
			isPartito = false;
			isEsplodendo = false;
			bloccato = true;
			myRigid.velocity = Vector2.zero;
			myCollider.enabled = false;
			// Parenting without keeping the world pose, then zeroing the local values, puts the
			// rocket exactly in the wheel's slot.
			myTransform.SetParent(girandola.incavo, false);
			myTransform.localPosition = Vector3.zero;
			myTransform.localRotation = Quaternion.identity;
			mesh.SetActive(true);
		}

		public void Parti()
		{
			if (!inizializzato || bloccato || isPartito)
				return;
			isPartito = true;
			// Keeps the world pose so the rocket leaves from wherever the spinning slot currently
			// holds it.
			myTransform.SetParent(girandola.container, true);
			myCollider.enabled = true;
			myRigid.velocity = myTransform.up * velocitaRazzo;
			particelleFuoco.Play();
			suonoSibilo.Play();
			AudioManager.Instance.Play(suonoPartenza);
		}

		public void Esplodi()
		{
			if (isEsplodendo)
				return;
			isEsplodendo = true;
			StartCoroutine(EsplodiCoroutine());
		}

		private IEnumerator EsplodiCoroutine()
		{
			myRigid.velocity = Vector2.zero;
			myCollider.enabled = false;
			mesh.SetActive(false);
			particelleFuoco.Stop();
			suonoSibilo.Stop();
			particelleEsplosione.Play();
			AudioManager.Instance.Play(suoniEsplosione, 1f, 0.1f);
			yield return new WaitForSeconds(1f);
			// Reloading goes through the wheel, whose Spawna and Reset path clears isEsplodendo
			// and relocks the rocket until Pronto.
			girandola.CreaRazzo();
		}

		private void OnTriggerEnter2D(Collider2D collider)
		{
			if (!isPartito || isEsplodendo)
				return;
			// Il power-up preso fa partire il drago della propria girandola
			FireworkPowerUp powerUp = collider.GetComponent<FireworkPowerUp>();
			if (powerUp != null && powerUp.isAttivo)
			{
				powerUp.Preso();
				girandola.SpawnaDrago();
			}
			// Muro, drago o razzo dell'avversario: esplode (il drago ride)
			if (collider.CompareTag(tagAvversario))
			{
				// The hit collider may be a child of the dragon, so the lookup also searches its
				// parents.
				DragoCinese drago = collider.GetComponentInParent<DragoCinese>();
				if (drago != null)
					drago.Ridi();
				Esplodi();
			}
		}

		[Header("---PARAMETRI---")]
		public float velocitaRazzo;

		public float velocitaCorrezione;

		[ReadOnly]
		public Giocatore giocatore;

		[Header("---RIFERIMENTI---")]
		public Transform myTransform;

		public Rigidbody2D myRigid;

		public ParticleSystem particelleEsplosione;

		public ParticleSystem particelleFuoco;

		public BoxCollider2D myCollider;

		public GameObject mesh;

		public SpriteRenderer spriteRazzo;

		public AudioClip[] suoniEsplosione;

		public AudioClip suonoPartenza;

		public AudioSource suonoSibilo;

		public GirandolaRazzi girandola;

		private bool isEsplodendo;

		private bool isPartito;

		private string tagAvversario;

		private string tagAmica;

		private bool inizializzato;

		private bool bloccato;

		[SerializeField]
		[ButtonInspector]
		private bool inspector_bottone_24;
	}
}
