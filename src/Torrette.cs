/*
 * Two arena turrets, a cannon and a laser, that receive a ControllerRobotArena through Inizializza
 * and are started by it. Each turns on through a coroutine launched by Accendi. Each turns off
 * through Spegni, which stops every coroutine on the object, runs an exit coroutine and then
 * deactivates the GameObject so the same object can be enabled again later. The cannon grows from
 * zero scale, and then Update fires a projectile each time its timer reaches sogliaSparo. The
 * laser repeats a recharge, extend, hold and retract cycle until it is stopped, sliding sideways
 * during the hold when it is mobile.
 */
using System.Collections;
using Il2CppDummyDll;
using UnityEngine;

namespace CalveNor.TalviDex.Robot
{
	/// <summary>
	/// Cannon turret whose firing is driven by Update but gated by the isAcceso flag, which only
	/// the grow coroutine sets.
	/// </summary>
	[TokenAttribute(Token = "0x2000468")]
	public class TorrettaCannone : MonoBehaviour
	{
		/// <summary>
		/// Seconds between shots, compared against timerSparo; at zero or below a shot fires on
		/// every frame while the cannon is on.
		/// </summary>
		[TokenAttribute(Token = "0x4001C41"), FieldOffsetAttribute(Offset = "0x18"), AttributeAttribute(Name = "HeaderAttribute", RVA = "0x5CBE7C", Offset = "0x5CBE7C")]
		public float sogliaSparo;
		[TokenAttribute(Token = "0x4001C42"), FieldOffsetAttribute(Offset = "0x20"), AttributeAttribute(Name = "HeaderAttribute", RVA = "0x5CBEB4", Offset = "0x5CBEB4")]
		public ControllerRobotArena controller;
		[TokenAttribute(Token = "0x4001C43"), FieldOffsetAttribute(Offset = "0x28")]
		public Transform mesh;
		[TokenAttribute(Token = "0x4001C44"), FieldOffsetAttribute(Offset = "0x30")]
		public GameObject prefabProiettile;
		[TokenAttribute(Token = "0x4001C45"), FieldOffsetAttribute(Offset = "0x38")]
		public SquashStretch squash;
		[TokenAttribute(Token = "0x4001C46"), FieldOffsetAttribute(Offset = "0x40")]
		public Transform boccaCannone;
		[TokenAttribute(Token = "0x4001C47"), FieldOffsetAttribute(Offset = "0x48")]
		public AudioClip suonoCannone;
		[TokenAttribute(Token = "0x4001C48"), FieldOffsetAttribute(Offset = "0x50")]
		private float timerSparo;
		[TokenAttribute(Token = "0x4001C49"), FieldOffsetAttribute(Offset = "0x54")]
		private bool isAcceso;
		[TokenAttribute(Token = "0x4001C4A"), FieldOffsetAttribute(Offset = "0x55")]
		private bool isAnimando;
		[TokenAttribute(Token = "0x4001C4B"), FieldOffsetAttribute(Offset = "0x56"), SerializeField, AttributeAttribute(Name = "EnableIf", RVA = "0x5CBEEC", Offset = "0x5CBEEC"), AttributeAttribute(Name = "ButtonInspector", RVA = "0x5CBEEC", Offset = "0x5CBEEC")]
		private bool inspector_bottone_8;

		[TokenAttribute(Token = "0x6001AAD"), AddressAttribute(RVA = "0x935DEC", Offset = "0x935DEC", VA = "0x935DEC")]
		private bool IsPlaying() { return false; }

		[TokenAttribute(Token = "0x6001AAE"), AddressAttribute(RVA = "0x935DF4", Offset = "0x935DF4", VA = "0x935DF4")]
		public void Inizializza(ControllerRobotArena controller, TorrettaLaser.TipoLaser tipoLaser)
		{
			// Il cannone messo in campo dal controller compare e comincia a sparare
			this.controller = controller;
			// Spegni does not reset the timer, so without this reset a reused cannon could fire
			// early with time left over from its previous use.
			timerSparo = 0;
			Accendi();
		}

		[TokenAttribute(Token = "0x6001AAF"), AddressAttribute(RVA = "0x935EBC", Offset = "0x935EBC", VA = "0x935EBC")]
		private void Update()
		{
			// Acceso, spara ogni sogliaSparo secondi
			if (!isAcceso) return;
			timerSparo += Time.deltaTime;
			// Resetting to zero drops any overshoot. With sogliaSparo 1 at 60 fps the timer
			// crosses 1 on about the 60th frame, so intervals round up to whole frames.
			if (timerSparo < sogliaSparo) return;
			timerSparo = 0;
			Spara();
		}

		[TokenAttribute(Token = "0x6001AB0"), AddressAttribute(RVA = "0x935E84", Offset = "0x935E84", VA = "0x935E84")]
		public void Accendi()
		{
			StartCoroutine(AccendiCoroutine());
		}

		[TokenAttribute(Token = "0x6001AB1"), AddressAttribute(RVA = "0x936088", Offset = "0x936088", VA = "0x936088"), AttributeAttribute(Name = "IteratorStateMachineAttribute", RVA = "0x5DAD4C", Offset = "0x5DAD4C")]
		private IEnumerator AccendiCoroutine()
		{
			// Il cannone cresce dal pavimento in mezzo secondo
			isAnimando = true;
			// A rate of 2 makes the growth take half a second. At 60 fps t rises by 1/30 per
			// frame, which gives about 30 frames.
			for (float t = 0; t < 1; t += Time.deltaTime * 2f)
			{
				mesh.localScale = Vector3.one * t;
				yield return null;
			}
			// The loop exits with the last scale just under 1, so the scale is snapped to full
			// size.
			mesh.localScale = Vector3.one;
			isAnimando = false;
			isAcceso = true;
		}

		[TokenAttribute(Token = "0x6001AB2"), AddressAttribute(RVA = "0x9360F4", Offset = "0x9360F4", VA = "0x9360F4")]
		public void Spegni()
		{
			// Stopping the grow coroutine first keeps two coroutines from writing the mesh scale
			// on the same frames.
			StopAllCoroutines();
			StartCoroutine(SpegniCoroutine());
		}

		[TokenAttribute(Token = "0x6001AB3"), AddressAttribute(RVA = "0x93612C", Offset = "0x93612C", VA = "0x93612C"), AttributeAttribute(Name = "IteratorStateMachineAttribute", RVA = "0x5DADAC", Offset = "0x5DADAC")]
		private IEnumerator SpegniCoroutine()
		{
			// Smette di sparare e rientra nel pavimento; poi torna alla pool
			isAcceso = false;
			isAnimando = true;
			// Shrinking starts from the current scale, so a cannon stopped at scale 0.4 mid-growth
			// shrinks in 0.2 seconds instead of 0.5.
			for (float t = mesh.localScale.x; t > 0; t -= Time.deltaTime * 2f)
			{
				mesh.localScale = Vector3.one * t;
				yield return null;
			}
			isAnimando = false;
			gameObject.SetActive(false);
		}

		/// <summary>
		/// Spawns one projectile and activates that copy, so it runs even if the prefab asset is
		/// saved inactive.
		/// </summary>
		[TokenAttribute(Token = "0x6001AB4"), AddressAttribute(RVA = "0x935F20", Offset = "0x935F20", VA = "0x935F20")]
		public void Spara()
		{
			// Una palla esce dalla bocca nella direzione del cannone, che sussulta
			Instantiate(prefabProiettile, boccaCannone.position, boccaCannone.rotation, controller.transform).SetActive(true);
			squash.PlayOneShot();
			suonoCannone.Play();
		}

		[TokenAttribute(Token = "0x2000469")]
		public enum TipoCannone
		{
			[TokenAttribute(Token = "0x4001C4D")]
			FissoAlto = 0,
			[TokenAttribute(Token = "0x4001C4E")]
			FissoBasso = 1,
			[TokenAttribute(Token = "0x4001C4F")]
			MobileAlto = 2,
			[TokenAttribute(Token = "0x4001C50")]
			MobileBasso = 3,
			[TokenAttribute(Token = "0x4001C51")]
			OscillanteAlto = 4,
			[TokenAttribute(Token = "0x4001C52")]
			OscillanteBasso = 5,
		}
	}

	/// <summary>
	/// Laser turret whose whole firing cycle lives in one endless coroutine, which ends only when
	/// Spegni or deactivation stops it.
	/// </summary>
	[TokenAttribute(Token = "0x200046C")]
	public class TorrettaLaser : MonoBehaviour
	{
		[TokenAttribute(Token = "0x4001C59"), FieldOffsetAttribute(Offset = "0x18"), AttributeAttribute(Name = "HeaderAttribute", RVA = "0x5CBF7C", Offset = "0x5CBF7C")]
		public bool mobile;
		/// <summary>
		/// Y scale of the beam at full length; Raggio multiplies it by the curve value.
		/// </summary>
		[TokenAttribute(Token = "0x4001C5A"), FieldOffsetAttribute(Offset = "0x1C")]
		public float scalaMassimaRaggio;
		/// <summary>
		/// Sets both phases of motion. The grow and shrink phases last 1/velocitaAccensione seconds
		/// each, and the mobile sway has angular speed velocitaAccensione. At zero, t never
		/// advances and the coroutine stays in the grow phase.
		/// </summary>
		[TokenAttribute(Token = "0x4001C5B"), FieldOffsetAttribute(Offset = "0x20")]
		public float velocitaAccensione;
		[TokenAttribute(Token = "0x4001C5C"), FieldOffsetAttribute(Offset = "0x24")]
		public float tempoAcceso;
		[TokenAttribute(Token = "0x4001C5D"), FieldOffsetAttribute(Offset = "0x28")]
		public float tempoSpento;
		/// <summary>
		/// The four curves are sampled with t from 0 up to just under 1, the entry pair for the
		/// beam and ball growing and the exit pair for them shrinking.
		/// </summary>
		[TokenAttribute(Token = "0x4001C5E"), FieldOffsetAttribute(Offset = "0x30")]
		public AnimationCurve curvaAnimazioneEntrataPallinaFinale;
		[TokenAttribute(Token = "0x4001C5F"), FieldOffsetAttribute(Offset = "0x38")]
		public AnimationCurve curvaAnimazioneUscitaPallinaFinale;
		[TokenAttribute(Token = "0x4001C60"), FieldOffsetAttribute(Offset = "0x40")]
		public AnimationCurve curvaAnimazioneEntrataRaggio;
		[TokenAttribute(Token = "0x4001C61"), FieldOffsetAttribute(Offset = "0x48")]
		public AnimationCurve curvaAnimazioneUscitaRaggio;
		[TokenAttribute(Token = "0x4001C62"), FieldOffsetAttribute(Offset = "0x50"), AttributeAttribute(Name = "HeaderAttribute", RVA = "0x5CBFB4", Offset = "0x5CBFB4")]
		public ControllerRobotArena controller;
		[TokenAttribute(Token = "0x4001C63"), FieldOffsetAttribute(Offset = "0x58")]
		public Transform raggio;
		[TokenAttribute(Token = "0x4001C64"), FieldOffsetAttribute(Offset = "0x60")]
		public Transform pallinaFinale;
		/// <summary>
		/// The point the end ball is moved to on every Raggio call.
		/// </summary>
		[TokenAttribute(Token = "0x4001C65"), FieldOffsetAttribute(Offset = "0x68")]
		public Transform posizioneFinaleRaggio;
		[TokenAttribute(Token = "0x4001C66"), FieldOffsetAttribute(Offset = "0x70")]
		public Animation animazione;
		[TokenAttribute(Token = "0x4001C67"), FieldOffsetAttribute(Offset = "0x78")]
		public AnimationClip animazioneEntrata;
		[TokenAttribute(Token = "0x4001C68"), FieldOffsetAttribute(Offset = "0x80")]
		public AnimationClip animazioneUscita;
		[TokenAttribute(Token = "0x4001C69"), FieldOffsetAttribute(Offset = "0x88")]
		public Shaker shaker;
		[TokenAttribute(Token = "0x4001C6A"), FieldOffsetAttribute(Offset = "0x90")]
		public ParticleSystem particelle;
		[TokenAttribute(Token = "0x4001C6B"), FieldOffsetAttribute(Offset = "0x98")]
		public AudioClip suonoShot;
		[TokenAttribute(Token = "0x4001C6C"), FieldOffsetAttribute(Offset = "0xA0")]
		public AudioSource suonoLoop;
		[TokenAttribute(Token = "0x4001C6D"), FieldOffsetAttribute(Offset = "0xA8")]
		public AudioClip suonoRicarica;
		[TokenAttribute(Token = "0x4001C6E"), FieldOffsetAttribute(Offset = "0xB0"), SerializeField, AttributeAttribute(Name = "ButtonInspector", RVA = "0x5CBFEC", Offset = "0x5CBFEC"), AttributeAttribute(Name = "EnableIf", RVA = "0x5CBFEC", Offset = "0x5CBFEC")]
		private bool inspector_bottone_8;
		[TokenAttribute(Token = "0x4001C6F"), FieldOffsetAttribute(Offset = "0xB1"), SerializeField, AttributeAttribute(Name = "EnableIf", RVA = "0x5CC07C", Offset = "0x5CC07C"), AttributeAttribute(Name = "ButtonInspector", RVA = "0x5CC07C", Offset = "0x5CC07C")]
		private bool inspector_bottone_2;
		[TokenAttribute(Token = "0x4001C70"), FieldOffsetAttribute(Offset = "0xB2")]
		private bool isAnimating;
		[TokenAttribute(Token = "0x4001C71"), FieldOffsetAttribute(Offset = "0xB3")]
		private bool isAcceso;

		[TokenAttribute(Token = "0x6001AC2"), AddressAttribute(RVA = "0x9361A0", Offset = "0x9361A0", VA = "0x9361A0")]
		private bool IsPlaying() { return false; }

		[TokenAttribute(Token = "0x6001AC3"), AddressAttribute(RVA = "0x9361A8", Offset = "0x9361A8", VA = "0x9361A8")]
		public void Inizializza(ControllerRobotArena controller, TipoLaser tipoLaser)
		{
			// Il laser messo in campo dal controller: quelli movibili scorrono lungo il loro lato mentre sparano
			this.controller = controller;
			// Any type other than the two movable ones sets mobile to false.
			mobile = tipoLaser == TipoLaser.MovibileAlto || tipoLaser == TipoLaser.MovibileBasso;
			Accendi();
		}

		[TokenAttribute(Token = "0x6001AC4"), AddressAttribute(RVA = "0x93627C", Offset = "0x93627C", VA = "0x93627C")]
		private void OnEnable()
		{
			// Compare spento, col raggio dentro la torretta
			isAcceso = isAnimating = false;
			raggio.gameObject.SetActive(false);
			pallinaFinale.localScale = Vector3.zero;
			animazione.Play(animazioneEntrata.name);
		}

		[TokenAttribute(Token = "0x6001AC5"), AddressAttribute(RVA = "0x936230", Offset = "0x936230", VA = "0x936230")]
		public void Accendi()
		{
			StartCoroutine(AccendiCoroutine());
		}

		[TokenAttribute(Token = "0x6001AC6"), AddressAttribute(RVA = "0x936298", Offset = "0x936298", VA = "0x936298"), AttributeAttribute(Name = "IteratorStateMachineAttribute", RVA = "0x5DAEAC", Offset = "0x5DAEAC")]
		private IEnumerator AccendiCoroutine()
		{
			// Spento per tempoSpento mentre si ricarica, poi il raggio esce fino a scalaMassimaRaggio a velocitaAccensione,
			// resta acceso per tempoAcceso e rientra; e così via finché non lo si spegne
			Vector3 posizioneIniziale = transform.position;
			// The cycle length is tempoSpento + tempoAcceso + 2/velocitaAccensione. For example, 1
			// + 3 + 2/2 gives 5 seconds per cycle.
			while (true)
			{
				suonoRicarica.Play();
				particelle.Play();
				// The recharge sound and particles start before the wait, so they cover the whole
				// off period.
				yield return new WaitForSeconds(tempoSpento);
				isAnimating = true;
				raggio.gameObject.SetActive(true);
				suonoShot.Play();
				suonoLoop.Play();
				shaker.Attiva();
				for (float t = 0; t < 1; t += Time.deltaTime * velocitaAccensione)
				{
					Raggio(curvaAnimazioneEntrataRaggio.Evaluate(t), curvaAnimazioneEntrataPallinaFinale.Evaluate(t));
					yield return null;
				}
				// isAcceso is true only during the hold phase, not while the beam is growing or
				// shrinking.
				isAcceso = true;
				isAnimating = false;
				// The hold phase forces full size every frame, which also covers the entry loop
				// ending before its curves reach t = 1.
				for (float tempo = 0; tempo < tempoAcceso; tempo += Time.deltaTime)
				{
					Raggio(1, 1);
					// The offset swings between plus and minus the distance between the
					// controller's top-centre and top-right points, along the turret's own right
					// axis. With velocitaAccensione 2 one full swing takes about 3.14 seconds. The
					// turret stays where the hold ends until the next hold, whose first frame puts
					// it back at posizioneIniziale because sin(0) is 0.
					if (mobile) transform.position = posizioneIniziale + transform.right * Mathf.Sin(tempo * velocitaAccensione) * Vector3.Distance(controller.posizioneTorrettaAltoCentro.position, controller.posizioneTorrettaAltoDestra.position);
					yield return null;
				}
				isAcceso = false;
				isAnimating = true;
				for (float t = 0; t < 1; t += Time.deltaTime * velocitaAccensione)
				{
					Raggio(curvaAnimazioneUscitaRaggio.Evaluate(t), curvaAnimazioneUscitaPallinaFinale.Evaluate(t));
					yield return null;
				}
				// Hiding the beam after the shrink loop means its last curve value, which comes
				// from t just under 1, never shows.
				raggio.gameObject.SetActive(false);
				suonoLoop.Stop();
				shaker.Disattiva();
				isAnimating = false;
			}
		}

		/// <summary>
		/// Il raggio lungo la parte data di scalaMassimaRaggio, con la pallina della scala data al suo capo
		/// </summary>
		private void Raggio(float scalaRaggio, float scalaPallina)
		{
			// Only the Y scale changes, and the X and Z scale are kept. For example, a fraction of
			// 0.5 with a maximum of 10 gives a Y scale of 5.
			raggio.localScale = new Vector3(raggio.localScale.x, scalaRaggio * scalaMassimaRaggio, raggio.localScale.z);
			// Moving the ball after the scale change means it reads this frame's tip position if
			// posizioneFinaleRaggio moves with the beam.
			pallinaFinale.position = posizioneFinaleRaggio.position;
			pallinaFinale.localScale = Vector3.one * scalaPallina;
		}

		[TokenAttribute(Token = "0x6001AC7"), AddressAttribute(RVA = "0x936304", Offset = "0x936304", VA = "0x936304")]
		public void Spegni()
		{
			// Stopping every coroutine is the only shown way to end the endless firing loop before
			// the exit runs.
			StopAllCoroutines();
			StartCoroutine(SpegniCoroutine());
		}

		[TokenAttribute(Token = "0x6001AC8"), AddressAttribute(RVA = "0x936350", Offset = "0x936350", VA = "0x936350"), AttributeAttribute(Name = "IteratorStateMachineAttribute", RVA = "0x5DAF0C", Offset = "0x5DAF0C")]
		private IEnumerator SpegniCoroutine()
		{
			// Il raggio si spegne, la torretta esce di scena; poi torna alla pool
			isAcceso = false;
			isAnimating = true;
			raggio.gameObject.SetActive(false);
			pallinaFinale.localScale = Vector3.zero;
			suonoLoop.Stop();
			shaker.Disattiva();
			animazione.Play(animazioneUscita.name);
			// Waits until the Animation component reports no clip playing, which is normally when
			// the exit clip ends.
			yield return new WaitWhile(() => animazione.isPlaying);
			isAnimating = false;
			// Deactivating the turret here means the next activation passes through OnEnable
			// again.
			gameObject.SetActive(false);
		}

		[TokenAttribute(Token = "0x200046D")]
		public enum TipoLaser
		{
			[TokenAttribute(Token = "0x4001C73")]
			MovibileAlto = 0,
			[TokenAttribute(Token = "0x4001C74")]
			MovibileBasso = 1,
			[TokenAttribute(Token = "0x4001C75")]
			DiagonaleAlto = 2,
			[TokenAttribute(Token = "0x4001C76")]
			DiagonaleBasso = 3,
			[TokenAttribute(Token = "0x4001C77")]
			DiagonaleAltoDestra = 4,
			[TokenAttribute(Token = "0x4001C78")]
			DiagonaleBassoDestra = 5,
			[TokenAttribute(Token = "0x4001C79")]
			CentroAlto = 6,
			[TokenAttribute(Token = "0x4001C7A")]
			CentroBasso = 7,
		}
	}
}
