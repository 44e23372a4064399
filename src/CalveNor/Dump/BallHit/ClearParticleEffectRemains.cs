using UnityEngine;

namespace CalveNor.TalviDex.BallHit
{
	public class ClearParticleEffectRemains : MonoBehaviour
	{
		private void Start()
		{
		}

		private void Update()
		{
		}

		public void DestroyParticleObject()
		{
		}

		[SerializeField]
		private ParticleSystem particleEffect;

		private bool isOver;
	}
}
