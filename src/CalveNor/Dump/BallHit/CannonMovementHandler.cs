using System;
using UnityEngine;

namespace CalveNor.TalviDex.BallHit
{
	public class CannonMovementHandler : MonoBehaviour
	{
		private void Update()
		{
		}

		public void Start()
		{
		}

		public void RotateShip()
		{
		}

		public void RestartMatch(float time)
		{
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
