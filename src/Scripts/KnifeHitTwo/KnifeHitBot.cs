using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace CalveNor.TalviDex.KnifeHit
{
	public class KnifeHitBot : MonoBehaviour
	{
		private void Update()
		{
		}

		public void Setup(bool CPU, ref Rotator rotator)
		{
		}

		public void StartRound()
		{
		}

		private IEnumerator PlayRoutine()
		{
			return null;
		}

		public void Throw()
		{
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
		private void OnTriggerEnter2D(Collider2D collision)
		{
		}

		private void OnTriggerExit2D(Collider2D collision)
		{
		}

		private int triggerCount; // 0x18

		public bool isColliding; // 0x1C
	}
}
