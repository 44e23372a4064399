using System;
using UnityEngine;

namespace CalveNor.TalviDex.BallHit
{
	public class CannonMovementHandler : MonoBehaviour
	{
		private void Update()
		{
			RotateShip();
		}

		public void Start()
		{
			redInput = cannonRed.GetComponent<InputValidation>();
			blueInput = cannonBlue.GetComponent<InputValidation>();
			multiplier = 1f;
			canRotate = canRedSpin = canBlueSpin = true;
		}

		// Turns each cannon that may spin by spinSpeed degrees a second; the ducks' shadows turn with them
		public void RotateShip()
		{
			if (!canRotate)
				return;
			// These are the degrees for this frame: spinSpeed 90, multiplier 0.5 and deltaTime
			// 0.02 turn 0.9°. Both cannons turn by the same amount in the same way.
			var spin = spinSpeed * multiplier * Time.deltaTime;
			if (canRedSpin && redInput.RotateValidation())
				cannonRed.transform.Rotate(0f, 0f, spin);
			if (canBlueSpin && blueInput.RotateValidation())
				cannonBlue.transform.Rotate(0f, 0f, spin);
			// The shadows copy the rotation every frame, even while a cannon is held still.
			redShadowDuck.transform.rotation = cannonRed.transform.rotation;
			blueShadowDuck.transform.rotation = cannonBlue.transform.rotation;
		}

		// After a goal the cannons stop, and get back to full speed in time seconds along the smoothSetUp curve
		public void RestartMatch(float time)
		{
			// Setting zero at once stops the cannons this frame, and the tween then raises the
			// multiplier from 0 to 1.
			multiplier = 0f;
			LeanTween.value(gameObject, value => multiplier = value, 0f, 1f, time).setEase(CurvaAnimazione.TipoCurva(smoothSetUp));
		}

		[Range(0f, 100f)]
		[Tooltip("Should be apply to the z value of the cannons, 0 is idle. negative count toward right, while positive counts toward left")]
		public float spinSpeed;

		private float multiplier;

		[SerializeField]
		private TipoCurvaAnimazione smoothSetUp;

		[HideInInspector]
		public bool canRotate;

		[HideInInspector]
		public bool canBlueSpin;

		[HideInInspector]
		public bool canRedSpin;

		private InputValidation blueInput;

		private InputValidation redInput;

		public GameObject cannonRed;

		public GameObject cannonBlue;

		[SerializeField]
		private GameObject redShadowDuck;

		[SerializeField]
		private GameObject blueShadowDuck;
	}
}
