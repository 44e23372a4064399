/*
 * A penguin on an ice field, driven either by a joystick or by a CPU that chases fish. Inizializza
 * sets its colour, puts it in the walking state and marks it stopped. Each frame the rigidbody
 * gets a joystick force or a chase velocity, and its speed is capped by state. The stopped flag is
 * derived from speed, and releasing the joystick while walking starts a slide. Touching a hole
 * runs a fall coroutine that chains into respawning at the start position, and touching an edible
 * fish scores. SetStato and SetFermo crossfade the walking and sliding audio through the tween
 * fields.
 */
using UnityEngine;
using System.Collections;

namespace CalveNor.TalviDex.Pinguini
{
	public class Pinguino : MonoBehaviour
	{
		public enum Stato
		{
			Camminata = 0,
			Scivolata = 1
		}

		public Giocatore giocatore;

		public Color coloreRosso;

		public Color coloreBlu;

		public float velocitaCamminata;

		public float velocitaCamminataCPU;

		public float velocitaScivolata;

		public float sogliaFermo;

		public float velocitaLerpRotazione;

		public float velocitaMassimaCamminata;

		public float velocitaMassimaScivolata;

		public LayerMask layerBuco;

		[ReadOnly]
		public PescePinguni bersaglioCPU;

		[ReadOnly]
		public Stato stato;

		[ReadOnly]
		public bool isFermo;

		[ReadOnly]
		public bool canTap;

		[ReadOnly]
		public bool CPU;

		[ReadOnly]
		public float velocitaIstantanea;

		/// <summary>
		/// Previous value of isFermo, kept only so SetFermo can react to changes and not to
		/// repeated values.
		/// </summary>
		private bool wasFermo;

		public Transform ombra;

		public ControllerPinguini controller;

		public SpriteRenderer[] partiDaColorare;

		public Animator animator;

		public Transform pernoRotazione;

		public Rigidbody2D myRigid;

		public CircleCollider2D collisore;

		public PhysicsMaterial2D materialeScivolata;

		public PhysicsMaterial2D materialeCamminata;

		public TrailRenderer scia;

		public AudioSource audioCamminata;

		public AudioSource audioScivolata;

		public Transform corpo;

		public Transform pernoScia;

		public CircleCollider2D myCollider;

		public AudioClip[] suoniZampe;

		public AudioClip[] suoniRimbalzo;

		public AudioClip[] suoniPescePreso;

		public AudioClip[] suoniSplash;

		public AudioClip[] suoniCaduta;

		public AudioClip[] suoniMangia;

		/// <summary>
		/// Captured once in Start; RinasciCoroutine teleports back here.
		/// </summary>
		private Vector3 posizionePartenza;

		/// <summary>
		/// Each fade cancels the opposite tween on the same source, so a fade in and a fade out
		/// never run together.
		/// </summary>
		private Tween tweenFadeInAudioScivolata;

		private Tween tweenFadeOutAudioScivolata;

		private Tween tweenFadeInAudioCamminata;

		private Tween tweenFadeOutAudioCamminata;

		private Tween tweenCaduta;

		private bool isAggiustandoPosizione;

		[SerializeField]
		private float sogliaAzioneCPU;

		[SerializeField]
		private float timerAzioneCPU;

		public JoystickMobile joystick;

		[SerializeField]
		[ButtonInspector]
		private bool inspector_bottone_68;

		[SerializeField]
		[ButtonInspector]
		private bool inspector_bottone_61;

		/// <summary>
		/// True from the start of a fall until the respawn grow ends. It blocks physics, input,
		/// clamping and triggers.
		/// </summary>
		private bool isCadendo;

		/// <summary>
		/// With isCadendo, keeps Cadi from starting a second fall before respawn finishes.
		/// </summary>
		private bool isRinascendo;

		private Vector2 direzioneJoystick;

		private bool IsModalitaScivolata()
		{
			return stato == Stato.Scivolata;
		}

		private bool IsModalitaCamminata()
		{
			return stato == Stato.Camminata;
		}

		private void Start()
		{
			posizionePartenza = transform.position;
		}

		public void Inizializza(bool CPU = false)
		{
			// controller must already be set, because CalcolaSogliaAzioneCPU reads it. SetStato
			// runs before SetFermo(true), so the stopped transition fades out whatever audio was
			// playing.
			this.CPU = CPU;
			canTap = true;
			Colora();
			SetStato(Stato.Camminata);
			SetFermo(true);
			timerAzioneCPU = 0f;
			CalcolaSogliaAzioneCPU();
		}

		private void Colora()
		{
			// Any value other than Rosso gets the blue colour.
			Color colore = giocatore == Giocatore.Rosso ? coloreRosso : coloreBlu;
			foreach (SpriteRenderer parte in partiDaColorare) parte.color = colore;
		}

		public void TogliBersaglio()
		{
			bersaglioCPU = null;
		}

		private void InseguiBersaglio()
		{
			// Senza un pesce da mangiare la CPU si lascia rallentare
			if (bersaglioCPU == null || !bersaglioCPU.isEdibile || !bersaglioCPU.gameObject.activeInHierarchy)
			{
				TogliBersaglio();
				return;
			}
			Vector2 direzione = bersaglioCPU.transform.position - transform.position;
			// Velocity is set directly, so the CPU moves at a constant speed in any state. If it
			// sits on the fish, the normalized zero vector yields no motion.
			myRigid.velocity = direzione.normalized * velocitaCamminataCPU;
		}

		private void FixedUpdate()
		{
			if (!canTap || isCadendo) return;
			// Camminando spinge dove punta il joystick (la CPU va verso il suo pesce); scivolando va dove lo porta lo slancio
			if (CPU) InseguiBersaglio();
			else if (IsModalitaCamminata()) myRigid.AddForce(direzioneJoystick * velocitaCamminata);
			float velocitaMassima = IsModalitaScivolata() ? velocitaMassimaScivolata : velocitaMassimaCamminata;
			// Example: a velocity of (6,8) has magnitude 10, and with a cap of 5 it becomes (3,4),
			// keeping its direction.
			if (myRigid.velocity.magnitude > velocitaMassima) myRigid.velocity = myRigid.velocity.normalized * velocitaMassima;
		}

		private void Update()
		{
			velocitaIstantanea = myRigid.velocity.magnitude;
			if (isCadendo) return;
			// Runs every frame, but SetFermo does nothing unless the value changes.
			SetFermo(velocitaIstantanea < sogliaFermo);
			// Finita la scivolata il pinguino si rialza
			if (isFermo && IsModalitaScivolata()) SetStato(Stato.Camminata);
			if (!CPU || !canTap) return;
			// A ogni sua azione la CPU punta il pesce più vicino
			timerAzioneCPU += Time.deltaTime;
			// Frame times accumulate; with a threshold of 0.7, the first frame where the sum
			// reaches 0.7 resets the timer and picks a new fish.
			if (timerAzioneCPU < sogliaAzioneCPU) return;
			timerAzioneCPU = 0f;
			CalcolaSogliaAzioneCPU();
			bersaglioCPU = controller.PrendiPesceEdibilePiuVicino(transform.position);
		}

		private void CalcolaSogliaAzioneCPU()
		{
			// Più la CPU è difficile, prima reagisce
			sogliaAzioneCPU = Random.Range(0f, controller.difficoltaCalcolataInversa);
		}

		private void LateUpdate()
		{
			// Il pinguino resta sul ghiaccio e si gira verso dove va
			if (!isCadendo && controller.areaDiGioco.IsPositionOutside(transform.position))
				transform.position = controller.areaDiGioco.Clampa(transform.position);
			if (isFermo) return;
			// Atan2 measures from the +x axis, and the -90 points the sprite's up axis along the
			// motion. For example, a velocity of (0,1) gives 90-90=0, so there is no rotation. The
			// angle is skipped when stopped, so the last heading is kept.
			float angolo = Mathf.Atan2(myRigid.velocity.y, myRigid.velocity.x) * Mathf.Rad2Deg - 90f;
			pernoRotazione.rotation = Quaternion.Lerp(pernoRotazione.rotation, Quaternion.Euler(0f, 0f, angolo), velocitaLerpRotazione * Time.deltaTime);
		}

		private void FadeInScivolata(float durata = 0.4f)
		{
			tweenFadeOutAudioScivolata?.Cancella();
			// Play is called only when the source is silent, so a fade in that interrupts a fade
			// out resumes the sound instead of restarting it.
			if (!audioScivolata.isPlaying) audioScivolata.Play();
			tweenFadeInAudioScivolata = LorrariaTween.Audio(audioScivolata, 1f, durata);
		}

		private void FadeOutScivolata(float durata = 0.4f)
		{
			tweenFadeInAudioScivolata?.Cancella();
			tweenFadeOutAudioScivolata = LorrariaTween.Audio(audioScivolata, 0f, durata).SetOnComplete(audioScivolata.Stop);
		}

		private void FadeInCamminata(float durata = 0.4f)
		{
			tweenFadeOutAudioCamminata?.Cancella();
			if (!audioCamminata.isPlaying) audioCamminata.Play();
			tweenFadeInAudioCamminata = LorrariaTween.Audio(audioCamminata, 1f, durata);
		}

		private void FadeOutCamminata(float durata = 0.2f)
		{
			tweenFadeInAudioCamminata?.Cancella();
			tweenFadeOutAudioCamminata = LorrariaTween.Audio(audioCamminata, 0f, durata).SetOnComplete(audioCamminata.Stop);
		}

		public void Blocca()
		{
			// With canTap false, physics, CPU retargeting, release, presses and triggers all stop.
			// In this file, only Inizializza sets it back to true.
			canTap = false;
			direzioneJoystick = Vector2.zero;
			myRigid.velocity = Vector2.zero;
			TogliBersaglio();
			SetFermo(true);
		}

		public void SetStato(Stato stato)
		{
			this.stato = stato;
			// Material, trail and animator follow the state even when stopped. Audio is left to
			// SetFermo in that case.
			collisore.sharedMaterial = IsModalitaScivolata() ? materialeScivolata : materialeCamminata;
			scia.emitting = IsModalitaScivolata();
			animator.SetBool("Scivolata", IsModalitaScivolata());
			if (isFermo) return;
			if (IsModalitaScivolata())
			{
				FadeOutCamminata();
				FadeInScivolata();
			}
			else
			{
				FadeOutScivolata();
				FadeInCamminata();
			}
		}

		public void SetFermo(bool valore)
		{
			wasFermo = isFermo;
			isFermo = valore;
			// The early return keeps fades from restarting every frame.
			if (wasFermo == isFermo) return;
			animator.SetBool("Fermo", isFermo);
			if (isFermo)
			{
				FadeOutCamminata();
				FadeOutScivolata();
			}
			else if (IsModalitaScivolata()) FadeInScivolata();
			else FadeInCamminata();
		}

		public void OnJoystickPress()
		{
			if (canTap && !CPU && !isCadendo && IsModalitaCamminata()) suoniZampe.Play();
		}

		public void OnJoystickKeep(Vector2 direzione)
		{
			direzioneJoystick = direzione;
		}

		public void OnJoystickRelease()
		{
			direzioneJoystick = Vector2.zero;
			// Releasing while stopped is ignored, since a zero velocity has no direction for the
			// impulse.
			if (!canTap || CPU || isCadendo || isFermo || IsModalitaScivolata()) return;
			// Lasciato il joystick mentre cammina, il pinguino si butta di pancia e scivola
			SetStato(Stato.Scivolata);
			// The impulse follows the current heading. For example, a velocity of (3,4) with
			// velocitaScivolata 2 gives an impulse of (1.2,1.6).
			myRigid.AddForce(myRigid.velocity.normalized * velocitaScivolata, ForceMode2D.Impulse);
		}

		public void OnCollisionEnter2D(Collision2D collisione)
		{
			// L'urto con l'altro pinguino
			if (collisione.gameObject.GetComponent<Pinguino>() != null) suoniRimbalzo.Play();
		}

		public void OnTriggerStay2D(Collider2D oggetto)
		{
			if (!canTap || isCadendo) return;
			// Sul buco cade in acqua quando il suo centro è dentro il raggio del buco
			if ((layerBuco.value & (1 << oggetto.gameObject.layer)) != 0)
			{
				// The distance check means brushing the edge of a hole's trigger is not enough to
				// fall.
				if (Vector2.Distance(transform.position, oggetto.transform.position) < controller.raggioBuco) Cadi();
				return;
			}
			// Un pesce sul ghiaccio: lo mangia ed è un punto
			PescePinguni pesce = oggetto.GetComponent<PescePinguni>();
			if (pesce == null || !pesce.isEdibile) return;
			// Cleared before notifying, so a later Stay from either penguin, which checks
			// isEdibile first, cannot score the same fish again.
			pesce.isEdibile = false;
			suoniPescePreso.Play();
			suoniMangia.Play();
			controller.PescePreso(pesce);
			controller.AumentaPunteggioGiocatore(giocatore);
		}

		public void OnTriggerEnter2D(Collider2D oggetto)
		{
			// Forwarding makes a contact count on its first frame as well as while it lasts.
			OnTriggerStay2D(oggetto);
		}

		public void Cadi()
		{
			if (isCadendo || isRinascendo) return;
			StartCoroutine(CadiCoroutine());
		}

		private IEnumerator CadiCoroutine()
		{
			isCadendo = true;
			direzioneJoystick = Vector2.zero;
			myRigid.velocity = Vector2.zero;
			// The collider stays off while underwater, so no triggers or bounces happen until
			// respawn.
			myCollider.enabled = false;
			TogliBersaglio();
			SetFermo(true);
			// Called after SetFermo(true), so the switch back to walking changes no audio.
			SetStato(Stato.Camminata);
			ombra.gameObject.SetActive(false);
			suoniCaduta.Play();
			// Sparisce nell'acqua del buco con uno schizzo, poi dopo un po' rinasce
			tweenCaduta = LorrariaTween.Scala(corpo.gameObject, 0f, 0.3f);
			yield return new WaitForSeconds(0.3f);
			// A single shared particle system is moved to wherever this penguin fell.
			controller.particelleSchizzo.transform.position = transform.position;
			controller.particelleSchizzo.Play();
			suoniSplash.Play();
			yield return new WaitForSeconds(1.5f);
			Rinasci();
		}

		public void Rinasci()
		{
			StartCoroutine(RinasciCoroutine());
		}

		private IEnumerator RinasciCoroutine()
		{
			// Riemerge al suo punto di partenza
			isRinascendo = true;
			transform.position = posizionePartenza;
			ombra.gameObject.SetActive(true);
			tweenCaduta?.Cancella();
			tweenCaduta = LorrariaTween.Scala(corpo.gameObject, 1f, 0.3f);
			yield return new WaitForSeconds(0.3f);
			// Collider and flags are restored only after the body has fully regrown.
			myCollider.enabled = true;
			isCadendo = false;
			isRinascendo = false;
		}

		private void OnDrawGizmos()
		{
		}
	}
}
