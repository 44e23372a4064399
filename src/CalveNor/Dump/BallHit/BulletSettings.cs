using System.Collections;
using UnityEngine;

namespace CalveNor.TalviDex.BallHit
{
	public class BulletSettings : MonoBehaviour
	{
		private void OnEnable()
		{
			(bulletColor == Giocatore.Rosso ? redBulletFX : blueBulletFX).Play();
			// The bullet is destroyed by this timer or by leaving the screen, whichever comes
			// first.
			StartCoroutine(KillBulletAfterTime(bulletLifeTime));
		}

		private void OnBecameInvisible()
		{
			Destroy(gameObject);
		}

		// Keeps the way the bullet flies before the physics step resolves any contact
		private void FixedUpdate()
		{
			oldDir = GetComponent<Rigidbody2D>().velocity;
		}

		private IEnumerator KillBulletAfterTime(float _time)
		{
			yield return new WaitForSeconds(_time);
			Destroy(gameObject);
		}

		// A wall sends the bullet back mirrored (turned toward its new way); the beach ball stops it
		private void OnCollisionEnter2D(Collision2D other)
		{
			if (other.gameObject.CompareTag("Wall"))
			{
				var body = GetComponent<Rigidbody2D>();
				// This reflects the pre-contact direction: oldDir (3, -4) on a floor with normal
				// (0, 1) gives (3, 4).
				body.velocity = Vector2.Reflect(oldDir, other.contacts[0].normal);
				transform.up = body.velocity;
				// Only wall hits are counted.
				bounceCount++;
				// The bounce works even with no controller; only the effects are skipped.
				BallHitController.Instance?.PlayBulletEffects(true);
			}
			else if (BallHitController.Instance != null && other.gameObject == BallHitController.Instance.beachBall)
			{
				BulletHitSoftPadding(other.contacts[0].point);
			}
		}

		// The bullet, that has pushed the ball through its soft padding, splashes on it
		public void BulletHitSoftPadding(Vector2 _contactPoint)
		{
			contactPoint = _contactPoint;
			Instantiate(splashFX, contactPoint, splashFX.transform.rotation);
			BallHitController.Instance.PlayBulletEffects(false);
			Destroy(gameObject);
		}

		[Tooltip("How much a hit of this bullet pushes and spins the beach ball, 0 to 1")]
		[Range(0f, 1f)]
		public float SpinValue;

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
