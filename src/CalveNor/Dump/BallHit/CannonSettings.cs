using System;
using System.Collections;
using UnityEngine;

namespace CalveNor.TalviDex.BallHit
{
	public class CannonSettings : MonoBehaviour
	{
		private void Start()
		{
			canShoot = true;
		}

		// The base lights up while a tap would fire
		private void Update()
		{
			baseIndicator.SetActive(canShoot && IsCorrectAngle());
		}

		// The barrel's turn (-180..180, 0 = straight at the opposite goal) is inside shootThreshold
		private bool IsCorrectAngle()
		{
			// localEulerAngles.z runs 0..360, and DeltaAngle folds it, so 350 becomes -10.
			var angle = Mathf.DeltaAngle(0f, cannonObj.transform.localEulerAngles.z);
			// Both ends count. With x above y, no angle passes.
			return angle >= shootThreshold.x && angle <= shootThreshold.y;
		}

		// A shot off the straight range, that only grazes the ball (the CPU takes it when its side rays see the ball)
		public bool IsCorrectForOffAngleShot()
		{
			return !IsCorrectAngle();
		}

		// The player's fire button (and the CPU's straight shot): fires only when armed and at the right angle
		public void Shoot()
		{
			if (canShoot && IsCorrectAngle())
				StartCoroutine(ShootCoroutine());
		}

		// The CPU's off-angle and missing shots: fires at whatever angle the barrel has
		public void BotShootingCall()
		{
			if (canShoot)
				StartCoroutine(ShootCoroutine());
		}

		// Fires a bullet along the barrel; the barrel stops for timeToReArmCannon and the cannon can fire again after cooldownBetweenShots
		private IEnumerator ShootCoroutine()
		{
			// This is cleared first, so taps during the cooldown start no second shot.
			canShoot = false;
			var bullet = Instantiate(bulletPrefab, bulletSpawnPos.position, bulletSpawnPos.rotation);
			bullet.GetComponent<Rigidbody2D>().AddForce(bulletSpawnPos.up * shootForce, ForceMode2D.Impulse);
			shootParticle.Play();
			shakerEffect.OneShot();
			// Random.Range on ints leaves out the top, so any clip may play. shootSound must hold
			// at least one clip.
			AudioManager.Instance?.Play(shootSound[UnityEngine.Random.Range(0, shootSound.Length)]);
			// This runs on its own: the barrel spins again after timeToReArmCannon, whether or not
			// the cooldown is over.
			StartCoroutine(StartReArmingCannon(cannonObj, timeToReArmCannon));
			yield return new WaitForSeconds(cooldownBetweenShots);
			canShoot = true;
		}

		private IEnumerator StartReArmingCannon(GameObject objectStopSpin, float _neutralWaitTime)
		{
			// Any object but the red cannon counts as blue.
			var isRed = objectStopSpin == cannonMovement.cannonRed;
			if (isRed) cannonMovement.canRedSpin = false;
			else cannonMovement.canBlueSpin = false;
			yield return new WaitForSeconds(_neutralWaitTime);
			if (isRed) cannonMovement.canRedSpin = true;
			else cannonMovement.canBlueSpin = true;
		}

		// After a goal: the barrel straight again, spinning and armed
		public void RefreshMatch()
		{
			// This drops any pending cooldown or re-arm, so none can change canShoot or the spin
			// flags later.
			StopAllCoroutines();
			cannonObj.transform.localRotation = Quaternion.identity;
			// A zero wait turns the spin flag back on, since a stopped re-arm may have left it
			// off.
			StartCoroutine(StartReArmingCannon(cannonObj, 0f));
			canShoot = true;
		}

		[Header("Core Settings")]
		public Giocatore player;

		public AudioClip[] shootSound;

		public GameObject cannonObj;

		[Header("Cannon Action")]
		[Tooltip("Ideally should ranged between 30 and -30")]
		public Vector2 shootThreshold;

		public float shootForce;

		[SerializeField]
		private float cooldownBetweenShots;

		[SerializeField]
		private float timeToReArmCannon;

		public bool canShoot;

		[HideInInspector]
		public float resetTimer;

		[HideInInspector]
		public float timerThreshold;

		[SerializeField]
		private CannonMovementHandler cannonMovement;

		[Header("Offline Mode")]
		[SerializeField]
		private BotSense botSense;

		[SerializeField]
		private ParticleSystem shootParticle;

		[SerializeField]
		private Shaker shakerEffect;

		[SerializeField]
		private GameObject bulletPrefab;

		[SerializeField]
		private GameObject baseIndicator;

		public Transform bulletSpawnPos;
	}
}
