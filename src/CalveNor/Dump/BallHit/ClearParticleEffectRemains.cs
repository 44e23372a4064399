/*
 * Plays the assigned particle effect at start, then destroys its own game object once the effect
 * stops playing.
 */
using UnityEngine;

namespace CalveNor.TalviDex.BallHit
{
	public class ClearParticleEffectRemains : MonoBehaviour
	{
		private void Start()
		{
			particleEffect.Play();
		}

		// When the effect is over its object goes
		private void Update()
		{
			if (!isOver && !particleEffect.isPlaying)
				DestroyParticleObject();
		}

		public void DestroyParticleObject()
		{
			// Set first so Update does not request destruction again while the object waits to be
			// removed.
			isOver = true;
			Destroy(gameObject);
		}

		[SerializeField]
		private ParticleSystem particleEffect;

		private bool isOver;
	}
}
