/*
 * Drives one player's arm. While the character holds the potato, the arm swings back and forth
 * around the aim and throws on a touch in that player's half of the screen. When controller.CPU is
 * set, the blue character throws by itself when the arm reaches an angle picked at catch time.
 * CatchBall and LoseBall switch the hasBall flag and the arm sprites, and ThrowBall sets the
 * potato's Rigidbody2D velocity through HotPotatoController.instance. Catching goes through the
 * trigger, which the controller leaves enabled only on the character due to receive the next
 * throw.
 */
using Il2CppDummyDll;
using UnityEngine;

namespace CalveNor.TalviDex.HotPotato
{
	[Token(Token = "0x200034A")]
	public class Character : MonoBehaviour
	{
		[Token(Token = "0x600135C")]
		[Address(RVA = "0x81564C", Offset = "0x81564C", VA = "0x81564C")]
		private void Start()
		{
			// Read in Start rather than Awake, so the controller's Awake has already set instance.
			maxRotation = HotPotatoController.instance.GetMaxAngle();
		}

		[Token(Token = "0x600135D")]
		[Address(RVA = "0x8156AC", Offset = "0x8156AC", VA = "0x8156AC")]
		private void Update()
		{
			HotPotatoController controller = HotPotatoController.instance;
			// The arm is still while the character doesn't hold the potato, between rounds (canTap
			// false) and once vinto is set.
			if (!hasBall || !controller.canTap || controller.vinto) return;
			// Il braccio con la patata oscilla da una parte all'altra della mira, di maxRotation gradi
			totalRotated += rotationSpeed * Time.deltaTime;
			// PingPong keeps the offset within -maxRotation..maxRotation. With maxRotation 30 and
			// totalRotated 45, PingPong(45, 60) = 45 and the arm sits 15 degrees past the aim.
			// With totalRotated 0 the arm starts at -30.
			myTransform.localEulerAngles = aimingEulerAngle + Vector3.forward * (Mathf.PingPong(totalRotated, 2f * maxRotation) - maxRotation);
			// The tolerance equals one frame's step of the arm, so the throw fires on the frame
			// the arm crosses the chosen angle. ClampAngle handles the 0..360 wrap of
			// localEulerAngles.
			if (controller.CPU && color == Giocatore.Blu)
			{
				// La CPU lancia quando il braccio passa dall'angolo che ha scelto
				if (Mathf.Abs(ClampAngle(myTransform.localEulerAngles.z - botThrowAngle.z)) <= rotationSpeed * Time.deltaTime) ThrowBall();
				// The CPU side never reads touches.
				return;
			}
			// Un tocco nella propria metà dello schermo (il Rosso in basso, il Blu in alto) lancia
			foreach (Touch tocco in Input.touches)
			{
				// The < is evaluated before !=, so a touch is skipped when "in the bottom half"
				// differs from "is red". A touch exactly on the middle line counts as the top
				// half.
				if (tocco.phase != TouchPhase.Began || tocco.position.y < Screen.height / 2f != (color == Giocatore.Rosso)) continue;
				ThrowBall();
				// Only the first matching touch throws.
				return;
			}
		}

		[Token(Token = "0x600135E")]
		[Address(RVA = "0x815C1C", Offset = "0x815C1C", VA = "0x815C1C")]
		public void CatchBall(Transform ball, bool first = false)
		{
			HotPotatoController controller = HotPotatoController.instance;
			// Called from the trigger and, with first true, from BeginGame. When first is true the
			// catch sound is skipped and the next throw restarts the round clock.
			hasBall = true;
			isFirst = first;
			controller.holder = color;
			controller.SetBallParent(ballPivot);
			ball.localPosition = Vector3.zero;
			// A held potato has zero velocity, which is how the controller's Update tells it is no
			// longer in flight.
			controller.GetBallRigidbody2D().velocity = Vector2.zero;
			armsActive.SetActive(true);
			armsInactive.SetActive(false);
			// The swing restarts at -maxRotation from the aim.
			totalRotated = 0f;
			if (controller.CPU && color == Giocatore.Blu)
			{
				// La CPU sceglie ora dove lancerà: dentro l'aggancio della mira se il lancio va a segno, fuori se no
				float aggancio = controller.GetAngleSnap();
				// GetBotScoreChance also writes this catch's arm speed into rotationSpeed. A miss
				// lands at least twice the snap away from the aim, so it never snaps toward the
				// receiver. For example, snap 5 and maxRotation 30 give 10..30 degrees on a random
				// side.
				float scarto = Random.value < controller.GetBotScoreChance(ref rotationSpeed)
					? Random.Range(-aggancio, aggancio)
					: Random.Range(aggancio * 2f, maxRotation) * (Random.value < 0.5f ? -1f : 1f);
				botThrowAngle = aimingEulerAngle + Vector3.forward * scarto;
			}
			else rotationSpeed = controller.GetRotationSpeed();
			// Only the receiver's collider stays on, so this character's own trigger is off while
			// it holds and throws.
			controller.UpdateColliders(controller.GetNextCharacter(this));
			if (!first) controller.PlayCatchSound();
		}

		[Token(Token = "0x600135F")]
		[Address(RVA = "0x815964", Offset = "0x815964", VA = "0x815964")]
		public void ThrowBall()
		{
			HotPotatoController controller = HotPotatoController.instance;
			// Il tempo del round parte dal primo lancio
			if (isFirst) controller.ResetRoundTime();
			// Il lancio va dove punta il braccio; vicino abbastanza alla mira, dritto al prossimo personaggio
			Vector2 direzione = myTransform.up;
			// Within the snap window the throw goes straight from the potato to the receiver,
			// whatever the arm's exact angle. With snap 5, an arm 3 degrees off the aim throws
			// straight, while one 8 degrees off follows the arm.
			if (Mathf.Abs(ClampAngle(myTransform.localEulerAngles.z - aimingEulerAngle.z)) <= controller.GetAngleSnap())
				direzione = ((Vector2)controller.GetNextCharacter(this).transform.position - controller.GetBallPosition()).normalized;
			// LoseBall resets the arm rotation, so the direction has to be read before this call.
			LoseBall();
			// The potato keeps its world position when unparented, and that position is recorded
			// as the start of the flight the controller measures.
			controller.SetBallParent();
			controller.SetLastThrowPosition(controller.GetBallPosition());
			// Both possible directions have unit length, so the launch speed is always throwSpeed.
			controller.GetBallRigidbody2D().velocity = direzione * controller.GetThrowSpeed();
			controller.PlayThrowSound();
		}

		[Token(Token = "0x6001360")]
		[Address(RVA = "0x815928", Offset = "0x815928", VA = "0x815928")]
		public void LoseBall()
		{
			// Also called on every character at round start and end, holder or not; it only resets
			// the flag, the arm pose and the sprites.
			hasBall = false;
			myTransform.localEulerAngles = initialEulerAngle;
			armsActive.SetActive(false);
			armsInactive.SetActive(true);
		}

		/// <summary>
		/// canTap is false between rounds, so contacts after a fall don't catch.
		/// </summary>
		[Token(Token = "0x6001361")]
		[Address(RVA = "0x815E64", Offset = "0x815E64", VA = "0x815E64")]
		private void OnTriggerEnter2D(Collider2D collision)
		{
			// Solo la patata ha un corpo: chi la tocca la prende
			if (!hasBall && HotPotatoController.instance.canTap) CatchBall(collision.transform);
		}

		[Token(Token = "0x6001362")]
		[Address(RVA = "0x815EA0", Offset = "0x815EA0", VA = "0x815EA0")]
		public void SetColliderState(bool state)
		{
			circleCollider.enabled = state;
		}

		[Token(Token = "0x6001363")]
		[Address(RVA = "0x815F38", Offset = "0x815F38", VA = "0x815F38")]
		public Giocatore GetColor()
		{
			return color;
		}

		/// <summary>
		/// For example, 350 - 10 = 340 becomes -20, and 190 becomes -170.
		/// </summary>
		[Token(Token = "0x6001364")]
		[Address(RVA = "0x815930", Offset = "0x815930", VA = "0x815930")]
		private float ClampAngle(float angle)
		{
			// Un angolo tra -180 e 180 gradi
			return Mathf.Repeat(angle + 180f, 360f) - 180f;
		}

		[Token(Token = "0x400111C")]
		[SerializeField]
		[FieldOffset(Offset = "0x18")]
		private Transform myTransform;

		[Token(Token = "0x400111D")]
		[SerializeField]
		[FieldOffset(Offset = "0x20")]
		private Giocatore color;

		[Token(Token = "0x400111E")]
		[SerializeField]
		[FieldOffset(Offset = "0x28")]
		private Transform ballPivot;

		[Token(Token = "0x400111F")]
		[SerializeField]
		[FieldOffset(Offset = "0x30")]
		private CircleCollider2D circleCollider;

		[Token(Token = "0x4001120")]
		[SerializeField]
		[FieldOffset(Offset = "0x38")]
		private Vector3 initialEulerAngle;

		[Token(Token = "0x4001121")]
		[SerializeField]
		[FieldOffset(Offset = "0x44")]
		private Vector3 aimingEulerAngle;

		/// <summary>
		/// Set only for the CPU side in CatchBall and compared against the arm in Update.
		/// </summary>
		[Token(Token = "0x4001122")]
		[FieldOffset(Offset = "0x50")]
		private Vector3 botThrowAngle;

		[Token(Token = "0x4001123")]
		[SerializeField]
		[FieldOffset(Offset = "0x60")]
		private GameObject armsActive;

		[Token(Token = "0x4001124")]
		[SerializeField]
		[FieldOffset(Offset = "0x68")]
		private GameObject armsInactive;

		/// <summary>
		/// Degrees of swing accumulated since the last catch, used as the PingPong input.
		/// </summary>
		[Token(Token = "0x4001125")]
		[FieldOffset(Offset = "0x70")]
		public float totalRotated;

		[Token(Token = "0x4001126")]
		[FieldOffset(Offset = "0x74")]
		private float maxRotation;

		/// <summary>
		/// Degrees per second, fixed at each catch.
		/// </summary>
		[Token(Token = "0x4001127")]
		[FieldOffset(Offset = "0x78")]
		private float rotationSpeed;

		[Token(Token = "0x4001128")]
		[FieldOffset(Offset = "0x7C")]
		private bool hasBall;

		/// <summary>
		/// True only from a round's opening catch until the next catch.
		/// </summary>
		[Token(Token = "0x4001129")]
		[FieldOffset(Offset = "0x7D")]
		private bool isFirst;
	}
}
