using System;
using System.Collections;
using UnityEngine;

namespace CalveNor.TalviDex.BallHit
{
	public class CannonSettings : MonoBehaviour
	{
		private void Start()
		{
		}

		private void Update()
		{
		}

		private bool IsCorrectAngle()
		{
			return default(bool);
		}

		public bool IsCorrectForOffAngleShot()
		{
			return default(bool);
		}

		public void Shoot()
		{
		}

		public void BotShootingCall()
		{
		}

		private IEnumerator ShootCoroutine()
		{
			return null;
		}

		private IEnumerator StartReArmingCannon(GameObject objectStopSpin, float _neutralWaitTime)
		{
			return null;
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
