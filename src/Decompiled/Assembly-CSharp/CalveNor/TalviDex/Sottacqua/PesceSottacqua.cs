/*
 * Drives one player fish. Joystick input sets direzioneAttuale through Muovi, or, for the blue
 * fish against the CPU, a timed search for the nearest checkpoint ahead sets it. FixedUpdate
 * pushes the body along that direction and caps the speed. Contact with tagged obstacles starts a
 * coroutine that subtracts life, knocks the fish back and makes it blink while further damage is
 * ignored. The controller must call Inizializza first: it sets life, captures the colour the blink
 * restores and picks the CPU frequency.
 */
using System.Collections;
using UnityEngine;

namespace CalveNor.TalviDex.Sottacqua
{
	public class PesceSottacqua : MonoBehaviour
	{
		public void Inizializza()
		{
			vita = controller.vitaMassima;
			coloreOriginale = spriteCorpo.color;
			rigidbodyPesce.velocity = Vector2.zero;
			direzioneAttuale = Vector3.zero;
			frequenzaControlloCPU = PrendiFrequenzaControlloCPU();
		}

		public void Update()
		{
			//La CPU guarda frequenzaControlloCPU volte al secondo il checkpoint davanti a sé e nuota verso di esso
			if (controller.CPU && giocatore == Giocatore.Blu && controller.canTap)
			{
				timerControlloCPU -= Time.deltaTime;
				if (timerControlloCPU <= 0f)
				{
					// The wait is the inverse of the frequency, so 4 checks per second reschedule
					// every 0.25 s.
					timerControlloCPU = 1f / frequenzaControlloCPU;
					Transform checkPoint = PrendiCheckPoint(distanzaMassimaCheckpoint);
					if (checkPoint == null)
					{
						checkPoint = checkpointSenzaMeta;
					}
					//Senza meta davanti il pesce non torna indietro: si lascia portare finché la vista non lo raggiunge
					direzioneAttuale = checkPoint.position.x > transform.position.x ? (checkPoint.position - transform.position).normalized : Vector3.zero;
				}
			}
			//Il pesce si gira dove nuota, coda e corpo ondeggiano più svelti più va veloce
			velocitaAttuale = rigidbodyPesce.velocity.magnitude;
			// Below this speed the heading is left alone, so a nearly still fish does not spin
			// after jittery velocity.
			if (velocitaAttuale > 0.1f)
			{
				pesce.rotation = Quaternion.Slerp(pesce.rotation, Quaternion.Euler(0f, 0f, Mathf.Atan2(rigidbodyPesce.velocity.y, rigidbodyPesce.velocity.x) * Mathf.Rad2Deg), velocitaRotazione * Time.deltaTime);
			}
			// The ratio runs from 0 at rest to 1 at velocitaMassima. Mathf.Lerp clamps it, so at
			// top speed both pendulums get intervalloVelocitaPendolo.y.
			pendoloCoda.velocita = pendoloCorpo.velocita = Mathf.Lerp(intervalloVelocitaPendolo.x, intervalloVelocitaPendolo.y, velocitaAttuale / velocitaMassima);
		}

		public void Muovi(Vector2 direzione)
		{
			//Dal joystick (eventoOnKeep) ogni frame; il pesce della CPU non lo ascolta
			if (controller.CPU && giocatore == Giocatore.Blu)
			{
				return;
			}
			// The bubble sound plays only when input starts from rest, not on every frame the
			// input is held.
			if (direzioneAttuale == Vector3.zero && direzione != Vector2.zero)
			{
				suonoBolla.Play();
			}
			// The direction is clamped so diagonal or oversized input never exceeds unit length,
			// which bounds the force in FixedUpdate.
			direzioneAttuale = Vector2.ClampMagnitude(direzione, 1f);
		}

		private void FixedUpdate()
		{
			if (!controller.canTap)
			{
				return;
			}
			// The force is at most velocitaAccelerazione. The CPU direction is either unit length
			// or zero, so the CPU always pushes at full strength or not at all.
			rigidbodyPesce.AddForce(direzioneAttuale * velocitaAccelerazione);
			LimitaVelocita();
		}

		private float PrendiFrequenzaControlloCPU()
		{
			switch (controller.impostazioneDifficolta)
			{
			case Difficolta.Facile:
				return controller.frequenzaControlloCPUEasy;
			case Difficolta.Difficile:
				return controller.frequenzaControlloCPUHard;
			// Any setting other than Facile or Difficile uses the medium frequency.
			default:
				return controller.frequenzaControlloCPUMedium;
			}
		}

		private Transform PrendiCheckPoint(float distanzaMassimaRicerca = 2f)
		{
			//Il checkpoint dei blocchi (tag "Checkpoint") più vicino davanti al pesce, entro distanzaMassimaRicerca
			Transform checkPoint = null;
			float distanzaMinima = distanzaMassimaRicerca;
			foreach (Transform punto in controller.containerBlocchi.GetComponentsInChildren<Transform>())
			{
				float distanza = Vector2.Distance(punto.position, transform.position);
				// distanzaMinima starts at the search limit, so only checkpoints strictly closer
				// than that qualify. Each match shrinks it, which keeps the nearest one. The
				// result is null when nothing qualifies.
				if (punto.CompareTag("Checkpoint") && punto.position.x > transform.position.x && distanza < distanzaMinima)
				{
					checkPoint = punto;
					distanzaMinima = distanza;
				}
			}
			return checkPoint;
		}

		private void LimitaVelocita()
		{
			rigidbodyPesce.velocity = Vector2.ClampMagnitude(rigidbodyPesce.velocity, velocitaMassima);
		}

		public void OnCollisionStay2D(Collision2D collisione)
		{
			//Coralli e piranha si riconoscono dal tag
			Vector2 contatto = collisione.contacts.Length > 0 ? collisione.contacts[0].point : (Vector2)collisione.transform.position;
			// This runs on every physics step while the fish is touching, so a single hit rests on
			// the invulnerability gate in PrendiDanno.
			if (collisione.collider.CompareTag("Pirana"))
			{
				PrendiDanno(dannoPirana, collisione.transform.position, contatto, PesceSottacqua.TipoDanno.Pirana);
			}
			else if (collisione.collider.CompareTag("Corallo"))
			{
				PrendiDanno(dannoCorallo, collisione.transform.position, contatto, PesceSottacqua.TipoDanno.Corallo);
			}
		}

		public void PrendiDanno(int danno, Vector3 posizione, Vector2 posizioneContatto, PesceSottacqua.TipoDanno tipoDanno)
		{
			//Finché lampeggia il pesce è invincibile
			if (isPrendendoDanno || !controller.canTap)
			{
				return;
			}
			// Damage is also ignored while controller.canTap is false.
			StartCoroutine(PrendiDannoCoroutine(danno, posizione, posizioneContatto, tipoDanno));
		}

		private IEnumerator PrendiDannoCoroutine(int danno, Vector3 posizione, Vector2 posizioneContatto, PesceSottacqua.TipoDanno tipoDanno)
		{
			isPrendendoDanno = true;
			// Life can go below zero; the controller counts anything at or below zero as a loss.
			vita -= danno;
			(tipoDanno == PesceSottacqua.TipoDanno.Pirana ? suonoMorso : suonoDannoCorallo).Play();
			// After the shake, the knockback replaces the current velocity, and the next
			// FixedUpdate cuts it to velocitaMassima.
			controller.shakerCamera.OneShot();
			//Lo sbalzo lo allontana dal punto di contatto
			rigidbodyPesce.velocity = ((Vector2)transform.position - posizioneContatto).normalized * potenzaSbalzo;
			//Lampeggia per durataInvicibilitaDanno, poi torna del suo colore e può riprendere danno
			for (float timer = 0f; timer < durataInvicibilitaDanno; timer += Time.deltaTime)
			{
				// With velocitaLampeggia 4 the phase wraps every 0.25 s and shows coloreLampeggia
				// for the first half, so the colour switches every 0.125 s.
				spriteCorpo.color = Mathf.Repeat(timer * velocitaLampeggia, 1f) < 0.5f ? coloreLampeggia : coloreOriginale;
				yield return null;
			}
			spriteCorpo.color = coloreOriginale;
			// The flag clears only after the loop, so invulnerability lasts
			// durataInvicibilitaDanno, summed from frame times.
			isPrendendoDanno = false;
		}

		[Header("Parametri Movimento")]
		public float velocitaRotazione;

		public Giocatore giocatore;

		[ReadOnly]
		public int vita;

		public float velocitaAccelerazione;

		public float velocitaMassima;

		public float durataInvicibilitaDanno;

		public float velocitaLampeggia;

		public Color coloreLampeggia;

		public int dannoPirana;

		public int dannoCorallo;

		public float potenzaSbalzo;

		public Vector2 intervalloVelocitaPendolo;

		public float frequenzaControlloCPU;

		private float timerControlloCPU;

		public float distanzaMassimaCheckpoint;

		public Transform checkpointSenzaMeta;

		[Header("Suoni")]
		public AudioClip[] suonoBolla;

		public AudioClip[] suonoMorso;

		public AudioClip[] suonoDannoCorallo;

		public ControllerSottacqua controller;

		public Rigidbody2D rigidbodyPesce;

		public Transform pesce;

		public SpriteRenderer spriteCorpo;

		public Pendolo pendoloCoda;

		public Pendolo pendoloCorpo;

		[Header("Debug Velocita")]
		[ReadOnly]
		public float velocitaAttuale;

		/// <summary>
		/// Shared by the CPU branch of Update, by Muovi and by FixedUpdate; zero means no push.
		/// </summary>
		private Vector3 direzioneAttuale;

		private bool isPrendendoDanno;

		/// <summary>
		/// Captured in Inizializza and put back after each blink.
		/// </summary>
		private Color coloreOriginale;

		public enum TipoDanno
		{
			Corallo,
			Pirana
		}
	}
}
