using UnityEngine;

namespace CalveNor.TalviDex.Robot
{
	public class ProiettileTorrettaCannone : MonoBehaviour
	{
		public float velocita;
		public Transform ombra;
		public Vector3 offset;
		private float timerVita;

		/// <summary>
		/// La palla va dritta a velocita, con l'ombra spostata di offset; dopo TEMPO_VITA secondi, fuori dall'arena, sparisce
		/// </summary>
		private void Update()
		{
			// Moves along its own up axis, so its rotation at spawn sets the direction.
			transform.position += transform.up * velocita * Time.deltaTime;
			ombra.position = transform.position + offset;
			timerVita += Time.deltaTime;
			// Only the timer removes it here. Hitting a robot destroys it from Robot.
			if (timerVita > TEMPO_VITA) Destroy(gameObject);
		}

		private const float TEMPO_VITA = 5f;

	}

}
