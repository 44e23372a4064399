/*
 * Runs a two-sided hot-potato round. BeginGame puts the potato in the hand of the side whose turn
 * it is, the characters throw and catch it, and Update heats it toward red with the round clock
 * and tracks its flight. A round ends when the clock runs out or a throw travels maxThrowDistance
 * uncaught. EndRoundRoutine then gives a point to the side not holding the potato and, unless
 * scoring returns true, starts the next round with the loser serving. Characters reach this
 * controller through the static instance set in Awake, and read their speed, snap angle and CPU
 * hit chance from the difficulty fields here.
 */
using System.Collections;
using OptionalAttribute = System.Runtime.InteropServices.OptionalAttribute;
using Il2CppDummyDll;
using UnityEngine;
using UnityEngine.UI;

namespace CalveNor.TalviDex.HotPotato
{
	[Token(Token = "0x200034B")]
	public class HotPotatoController : ControllerLivello
	{
		[Token(Token = "0x6001366")]
		[Address(RVA = "0xAC63B0", Offset = "0xAC63B0", VA = "0xAC63B0")]
		private void Awake()
		{
			// Set in Awake so that every Character.Start can read it.
			instance = this;
			ballRigidbody2D = ball.GetComponent<Rigidbody2D>();
			SetPositions();
		}

		[Token(Token = "0x6001367")]
		[Address(RVA = "0xAC6468", Offset = "0xAC6468", VA = "0xAC6468")]
		private void OnDestroy()
		{
			// Cleared only if it still points here, so a newer controller's registration is kept.
			if (instance == this) instance = null;
		}

		[Token(Token = "0x6001368")]
		[Address(RVA = "0xAC6400", Offset = "0xAC6400", VA = "0xAC6400")]
		private void SetPositions()
		{
			// I personaggi sui lati corti dello schermo, qualunque sia il suo formato: il Rosso in basso, il Blu in alto
			foreach (Character personaggio in characters)
			{
				// Keeps each character's horizontal viewport position and depth and replaces only
				// its viewport height, so the placement follows the screen's aspect.
				Vector3 posizione = Camera.main.WorldToViewportPoint(personaggio.transform.position);
				posizione.y = personaggio.GetColor() == Giocatore.Rosso ? 0.2f : 0.8f;
				personaggio.transform.position = Camera.main.ViewportToWorldPoint(posizione);
			}
		}

		[Token(Token = "0x6001369")]
		[Address(RVA = "0xAC650C", Offset = "0xAC650C", VA = "0xAC650C", Slot = "4")]
		public override void Start()
		{
			base.Start();
			// The first round starts with taps enabled right away.
			BeginGame(true);
		}

		[Token(Token = "0x600136A")]
		[Address(RVA = "0xAC6778", Offset = "0xAC6778", VA = "0xAC6778")]
		private void Update()
		{
			// inizializzato and vinto are inherited. Because canTap is false between rounds, the
			// clock and flight checks pause then.
			if (!inizializzato || vinto || !canTap) return;
			// La patata si scalda col tempo del round; in volo la sua ombra segue l'arco del lancio, che tocca terra a maxThrowDistance
			float tempo = (Time.time - roundStartTime) / DURATA_IN_SECONDI_DEL_ROUND;
			ballSpriteRenderer.color = Color.Lerp(ballOriginalColor, Color.red, tempo);
			// CatchBall and BeginGame zero the velocity, so a nonzero velocity means the potato is
			// in flight.
			bool inVolo = ballRigidbody2D.velocity != Vector2.zero;
			float distanza = Vector2.Distance(GetBallPosition(), lastThrowPosition);
			// The shadow scale is 1 at the hand and at maxThrowDistance, and smallest halfway.
			// With maxThrowDistance 4 and distance 2, sin(π/2) = 1 gives 0.5, which Ball turns
			// into the largest drop below the potato. The && binds before ||, so distance ends a
			// round only while the potato flies.
			ballCode.SetShadowScale(inVolo ? 1f - Mathf.Sin(Mathf.PI * Mathf.Clamp01(distanza / maxThrowDistance)) / 2f : 1f);
			// Una patata caduta o il tempo del round finito: il round è perso da chi la teneva
			if (tempo >= 1f || inVolo && distanza >= maxThrowDistance) EndRound();
		}

		[Token(Token = "0x600136B")]
		[Address(RVA = "0xAC657C", Offset = "0xAC657C", VA = "0xAC657C")]
		public void BeginGame(bool canTap = false)
		{
			// La patata, fredda, in mano al personaggio di chi ha il turno
			this.canTap = canTap;
			// The clock restarts here and again at the first throw through isFirst, so time spent
			// aiming the opening throw isn't counted.
			ResetRoundTime();
			ballRigidbody2D.velocity = Vector2.zero;
			ballSpriteRenderer.color = ballOriginalColor;
			// Every hand is cleared before the starting side gets the potato.
			foreach (Character personaggio in characters) personaggio.LoseBall();
			// characters must contain one character with the turn's color, or Array.Find returns
			// null. CatchBall also sets holder and enables only the receiver's collider.
			System.Array.Find(characters, personaggio => personaggio.GetColor() == turn).CatchBall(ball, true);
			// Records the hand position so the flight distance starts from zero.
			SetLastThrowPosition(GetBallPosition());
		}

		[Token(Token = "0x600136C")]
		[Address(RVA = "0xAC6838", Offset = "0xAC6838", VA = "0xAC6838")]
		public void ResetRoundTime()
		{
			roundStartTime = Time.time;
		}

		[Token(Token = "0x600136D")]
		[Address(RVA = "0xAC6860", Offset = "0xAC6860", VA = "0xAC6860")]
		public Rigidbody2D GetBallRigidbody2D()
		{
			return ballRigidbody2D;
		}

		[Token(Token = "0x600136E")]
		[Address(RVA = "0xAC6868", Offset = "0xAC6868", VA = "0xAC6868")]
		public float GetRotationSpeed()
		{
			// Il braccio gira sempre più svelto man mano che il round va avanti, dal minimo al massimo della difficoltà
			Vector2 velocita = GetDifficultySettings(out _);
			// x is the minimum and y the maximum speed, and Lerp clamps the fraction. For example,
			// 100..300 gives 200 at half the round and 300 from the end of the round on.
			return Mathf.Lerp(velocita.x, velocita.y, (Time.time - roundStartTime) / DURATA_IN_SECONDI_DEL_ROUND);
		}

		[Token(Token = "0x600136F")]
		[Address(RVA = "0xAC68D0", Offset = "0xAC68D0", VA = "0xAC68D0")]
		public float GetBotScoreChance(ref float rotationSpeed)
		{
			// La CPU gira il braccio come un giocatore; la probabilità che il suo lancio vada a segno cala con la velocità, lungo la curva della difficoltà
			Vector2 velocita = GetDifficultySettings(out AnimationCurve curva);
			// Written back through ref so the CPU swings at the same speed its chance was computed
			// for. InverseLerp maps that speed to 0..1 on the difficulty range (200 in 100..300
			// gives 0.5), and the curve turns it into the probability compared with Random.value.
			rotationSpeed = GetRotationSpeed();
			return curva.Evaluate(Mathf.InverseLerp(velocita.x, velocita.y, rotationSpeed));
		}

		[Token(Token = "0x6001370")]
		[Address(RVA = "0xAC69F0", Offset = "0xAC69F0", VA = "0xAC69F0")]
		public float GetMaxAngle()
		{
			return maxAngle;
		}

		[Token(Token = "0x6001371")]
		[Address(RVA = "0xAC69F8", Offset = "0xAC69F8", VA = "0xAC69F8")]
		public float GetThrowSpeed()
		{
			return throwSpeed;
		}

		[Token(Token = "0x6001372")]
		[Address(RVA = "0xAC6A00", Offset = "0xAC6A00", VA = "0xAC6A00")]
		public Vector2 GetBallPosition()
		{
			// Drops z, so flight distance and aim are measured in the 2D plane.
			return ball.position;
		}

		[Token(Token = "0x6001373")]
		[Address(RVA = "0xAC6A1C", Offset = "0xAC6A1C", VA = "0xAC6A1C")]
		public void SetLastThrowPosition(Vector2 throwPosition)
		{
			lastThrowPosition = throwPosition;
		}

		/// <summary>
		/// Called with no argument when throwing, which puts the potato under the controller's own
		/// transform. SetParent keeps its world position.
		/// </summary>
		[Token(Token = "0x6001374")]
		[Address(RVA = "0xAC6A24", Offset = "0xAC6A24", VA = "0xAC6A24")]
		public void SetBallParent([Optional] Transform newParent)
		{
			// Senza una mano la patata torna nel livello
			ball.SetParent(newParent != null ? newParent : transform);
		}

		[Token(Token = "0x6001375")]
		[Address(RVA = "0xAC6A40", Offset = "0xAC6A40", VA = "0xAC6A40")]
		public float GetAngleSnap()
		{
			// Any difficulty other than Facile and Difficile uses the medium value. The snap is a
			// half-width in degrees around the aim.
			switch (impostazioneDifficolta)
			{
				case Difficolta.Facile:
					return easyAngleSnap;
				case Difficolta.Difficile:
					return hardAngleSnap;
				default:
					return mediumAngleSnap;
			}
		}

		[Token(Token = "0x6001376")]
		[Address(RVA = "0xAC6A74", Offset = "0xAC6A74", VA = "0xAC6A74")]
		public Character GetNextCharacter(Character previousCharacter)
		{
			// Follows the array order and wraps at the end: with two characters, 0 passes to 1 and
			// 1 back to 0. A character not in the array gives IndexOf -1, which selects index 0.
			return characters[(System.Array.IndexOf(characters, previousCharacter) + 1) % characters.Length];
		}

		[Token(Token = "0x6001377")]
		[Address(RVA = "0xAC6B6C", Offset = "0xAC6B6C", VA = "0xAC6B6C")]
		public void UpdateColliders(Character currentCharacter)
		{
			// Solo chi deve prendere la patata può prenderla
			foreach (Character personaggio in characters) personaggio.SetColliderState(personaggio == currentCharacter);
		}

		[Token(Token = "0x6001378")]
		[Address(RVA = "0xAC67F4", Offset = "0xAC67F4", VA = "0xAC67F4")]
		public void EndRound()
		{
			// Set before the coroutine starts, so Update stops and no trigger can catch.
			canTap = false;
			StartCoroutine(EndRoundRoutine());
		}

		[Token(Token = "0x6001379")]
		[Address(RVA = "0xAC6C98", Offset = "0xAC6C98", VA = "0xAC6C98")]
		private IEnumerator EndRoundRoutine()
		{
			// La patata cade: il punto all'altro giocatore, e chi l'ha persa comincia il prossimo round
			ballRigidbody2D.velocity = Vector2.zero;
			potatoFallEffect.transform.position = ball.position;
			potatoFallEffect.Play();
			PlayFallSound();
			foreach (Character personaggio in characters) personaggio.LoseBall();
			// The side that was holding the potato lost, so it starts the next round.
			turn = holder;
			// The point goes to the other side. When AumentaPunteggioGiocatore returns true, no
			// further round is started here.
			if (AumentaPunteggioGiocatore(holder == Giocatore.Rosso ? Giocatore.Blu : Giocatore.Rosso, 1, true, null, 1f)) yield break;
			// A one-second pause with canTap still false before the next round.
			yield return new WaitForSeconds(1f);
			BeginGame(true);
		}

		[Token(Token = "0x600137A")]
		[Address(RVA = "0xAC6D04", Offset = "0xAC6D04", VA = "0xAC6D04")]
		public void PlayCatchSound()
		{
			AudioManager.Instance.Play(catchClip);
		}

		[Token(Token = "0x600137B")]
		[Address(RVA = "0xAC6C3C", Offset = "0xAC6C3C", VA = "0xAC6C3C")]
		public void PlayFallSound()
		{
			AudioManager.Instance.Play(potatoFallClip);
		}

		[Token(Token = "0x600137C")]
		[Address(RVA = "0xAC6D60", Offset = "0xAC6D60", VA = "0xAC6D60")]
		public void PlayThrowSound()
		{
			AudioManager.Instance.Play(throwingClip);
		}

		/// <summary>
		/// Le velocità del braccio (minima e massima) e la curva dei lanci a segno della CPU della difficoltà scelta
		/// </summary>
		private Vector2 GetDifficultySettings(out AnimationCurve curve)
		{
			// Falls back to medium for any other value, as GetAngleSnap does.
			switch (impostazioneDifficolta)
			{
				case Difficolta.Facile:
					curve = easyCurve;
					return speedEasyMinMax;
				case Difficolta.Difficile:
					curve = hardCurve;
					return speedHardMinMax;
				default:
					curve = mediumCurve;
					return speedMediumMinMax;
			}
		}

		[Token(Token = "0x400112A")]
		[FieldOffset(Offset = "0x0")]
		public static HotPotatoController instance;

		/// <summary>
		/// Color whose character starts the next round; EndRoundRoutine sets it to the loser.
		/// </summary>
		[Token(Token = "0x400112B")]
		[FieldOffset(Offset = "0x7C")]
		public Giocatore turn;

		[Token(Token = "0x400112C")]
		[Header("GameObjects")]
		[SerializeField]
		[FieldOffset(Offset = "0x80")]
		private Transform ball;

		[Token(Token = "0x400112D")]
		[SerializeField]
		[FieldOffset(Offset = "0x88")]
		private Ball ballCode;

		/// <summary>
		/// The array order sets the passing sequence used by GetNextCharacter.
		/// </summary>
		[Token(Token = "0x400112E")]
		[SerializeField]
		[FieldOffset(Offset = "0x90")]
		private Character[] characters;

		[Token(Token = "0x400112F")]
		[SerializeField]
		[FieldOffset(Offset = "0x98")]
		private ParticleSystem potatoFallEffect;

		[Token(Token = "0x4001130")]
		[SerializeField]
		[FieldOffset(Offset = "0xA0")]
		private SpriteRenderer ballSpriteRenderer;

		/// <summary>
		/// Restored at each round start as the potato's cool color.
		/// </summary>
		[Token(Token = "0x4001131")]
		[SerializeField]
		[FieldOffset(Offset = "0xA8")]
		private Color ballOriginalColor;

		[Token(Token = "0x4001132")]
		[Header("Settings")]
		[SerializeField]
		[FieldOffset(Offset = "0xB8")]
		private float maxAngle;

		[Token(Token = "0x4001133")]
		[SerializeField]
		[FieldOffset(Offset = "0xBC")]
		private float throwSpeed;

		/// <summary>
		/// Overwritten at every throw and round start.
		/// </summary>
		[Token(Token = "0x4001134")]
		[SerializeField]
		[FieldOffset(Offset = "0xC0")]
		private Vector2 lastThrowPosition;

		/// <summary>
		/// Flight length at which an uncaught potato counts as fallen.
		/// </summary>
		[Token(Token = "0x4001135")]
		[SerializeField]
		[FieldOffset(Offset = "0xC8")]
		private float maxThrowDistance;

		/// <summary>
		/// Color of the last character to catch, which decides who loses the round.
		/// </summary>
		[Token(Token = "0x4001136")]
		[HideInInspector]
		[FieldOffset(Offset = "0xCC")]
		public Giocatore holder;

		[Token(Token = "0x4001137")]
		[Header("Audio Clips")]
		[SerializeField]
		[FieldOffset(Offset = "0xD0")]
		private AudioClip throwingClip;

		[Token(Token = "0x4001138")]
		[SerializeField]
		[FieldOffset(Offset = "0xD8")]
		private AudioClip catchClip;

		[Token(Token = "0x4001139")]
		[SerializeField]
		[FieldOffset(Offset = "0xE0")]
		private AudioClip potatoFallClip;

		/// <summary>
		/// Half-widths in degrees of the aim window; a throw inside it goes straight to the
		/// receiver.
		/// </summary>
		[Token(Token = "0x400113A")]
		[Header("Difficulty")]
		[FieldOffset(Offset = "0xE8")]
		public float easyAngleSnap;

		[Token(Token = "0x400113B")]
		[FieldOffset(Offset = "0xEC")]
		public float mediumAngleSnap;

		[Token(Token = "0x400113C")]
		[FieldOffset(Offset = "0xF0")]
		public float hardAngleSnap;

		/// <summary>
		/// x is the minimum and y the maximum arm speed, and the position of a speed within this
		/// range is the curve's input.
		/// </summary>
		[Token(Token = "0x400113D")]
		[FieldOffset(Offset = "0xF4")]
		public Vector2 speedEasyMinMax;

		[Token(Token = "0x400113E")]
		[FieldOffset(Offset = "0x100")]
		public AnimationCurve easyCurve;

		[Token(Token = "0x400113F")]
		[FieldOffset(Offset = "0x108")]
		public Vector2 speedMediumMinMax;

		[Token(Token = "0x4001140")]
		[FieldOffset(Offset = "0x110")]
		public AnimationCurve mediumCurve;

		[Token(Token = "0x4001141")]
		[FieldOffset(Offset = "0x118")]
		public Vector2 speedHardMinMax;

		[Token(Token = "0x4001142")]
		[FieldOffset(Offset = "0x120")]
		public AnimationCurve hardCurve;

		[Token(Token = "0x4001143")]
		[FieldOffset(Offset = "0x128")]
		private Rigidbody2D ballRigidbody2D;

		/// <summary>
		/// Time.time at the last reset, the zero point for the round fraction.
		/// </summary>
		[Token(Token = "0x4001144")]
		[FieldOffset(Offset = "0x130")]
		private float roundStartTime;
	}
}
