using UnityEngine;

namespace CalveNor.TalviDex.Robot
{
	public class ProiettileTorrettaCannone : MonoBehaviour
	{
		public float velocita;
		public Transform ombra;
		public Vector3 offset;
		private float timerVita;

		private void Update()
		{
		}

	}

}
