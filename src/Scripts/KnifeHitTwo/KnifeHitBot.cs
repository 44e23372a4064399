using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace CalveNor.TalviDex.KnifeHit
{
	public class KnifeHitBot : MonoBehaviour
	{
		/// <summary>
		/// Lancia quando è passato il tempo di reazione e nessun coltello sta arrivando, da destra o da sinistra, al punto d'impatto
		/// </summary>
		private void Update()
		{
			if (!canThrow) return;
			currentTime += Time.deltaTime;
			// Once the delay has passed, the throw waits until both sides are clear.
			if (currentTime >= totalTime && !left.isColliding && !right.isColliding) Throw();
		}

		/// <summary>
		/// La CPU gioca solo contro un giocatore; il tempo di reazione segue la velocità del rotator
		/// </summary>
		public void Setup(bool CPU, ref Rotator rotator)
		{
			rotatorRef = rotator;
			gameObject.SetActive(CPU);
		}

		public void StartRound()
		{
			StartCoroutine(PlayRoutine());
		}

		/// <summary>
		/// I lanci del round: per ogni coltello pronto un tempo di reazione tra delayAtSpeed100 e delayAtSpeed260
		/// </summary>
		private IEnumerator PlayRoutine()
		{
			KnifeHitController controller = KnifeHitController.instance;
			for (int i = 0; i < controller.throwCount; i++)
			{
				yield return new WaitUntil(() => controller.blueCanThrow);
				currentTime = 0;
				// Rotation direction is ignored and the speed is clamped to the 100–260 range, so
				// a speed of -180 gives t = 0.5, halfway between the two delays.
				totalTime = Mathf.Lerp(delayAtSpeed100, delayAtSpeed260, Mathf.InverseLerp(100, 260, Mathf.Abs(rotatorRef.speed)));
				canThrow = true;
				yield return new WaitWhile(() => canThrow);
			}
		}

		public void Throw()
		{
			// Cleared first, so the throw fires only once and PlayRoutine moves on to the next
			// knife.
			canThrow = false;
			KnifeHitController.instance.ThrowBlue();
		}

		public KnifeHitCollider left; // 0x18

		public KnifeHitCollider right; // 0x20

		public float delayAtSpeed100; // 0x28

		public float delayAtSpeed260; // 0x2C

		private Rotator rotatorRef; // 0x30

		private float currentTime; // 0x38

		private float totalTime; // 0x3C

		private bool canThrow; // 0x40
	}

	public class KnifeHitCollider : MonoBehaviour
	{
		/// <summary>
		/// Conta i coltelli nel collider: isColliding finché ce n'è uno
		/// </summary>
		private void OnTriggerEnter2D(Collider2D collision)
		{
			triggerCount++;
			isColliding = true;
		}

		private void OnTriggerExit2D(Collider2D collision)
		{
			triggerCount--;
			// A count rather than a flag, so one knife leaving does not clear the flag while
			// another is still inside.
			isColliding = triggerCount > 0;
		}

		private int triggerCount; // 0x18

		public bool isColliding; // 0x1C
	}
}
