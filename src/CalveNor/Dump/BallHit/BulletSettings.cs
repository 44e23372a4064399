using System.Collections;
using UnityEngine;

namespace CalveNor.TalviDex.BallHit
{
	public class BulletSettings : MonoBehaviour
	{
		private void OnEnable()
		{
		}

		private void OnBecameInvisible()
		{
		}

		private IEnumerator KillBulletAfterTime(float _time)
		{
			return null;
		}

		private void OnCollisionEnter2D(Collision2D other)
		{
		}

		public void BulletHitSoftPadding(Vector2 _contactPoint)
		{
		}

		[SerializeField]
		private float bulletLifeTime;

		[SerializeField]
		public Giocatore bulletColor;

		[SerializeField]
		private ParticleSystem splashFX;

		[SerializeField]
		private ParticleSystem redBulletFX;

		[SerializeField]
		private ParticleSystem blueBulletFX;

		private Vector2 contactPoint;

		public Vector2 oldDir;

		[HideInInspector]
		public int bounceCount;
	}
}
