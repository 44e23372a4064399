using UnityEngine;

namespace CalveNor.TalviDex.BallHit
{
	public class BotSense : MonoBehaviour
	{
		private void Start()
		{
			// The difficulty is read once here, so a later change to impostazioneDifficolta does
			// not reach this bot.
			currentDifficulty = difficultyScriptableObject.GetDifficulty(gameController.impostazioneDifficolta);
			// Lets the first armed frame roll a state.
			canSwitchStates = true;
		}

		// While the CPU's cannon is armed and the match is on, it picks what to do and watches the ball along its barrel
		private void Update()
		{
			// No state is rolled and no ray is cast while the cannon reloads.
			if (!gameController.inizializzato || gameController.vinto || !gameController.cpuPlayer.canShoot)
				return;
			EnemyState();
			BotAimRay();
		}

		// Rays along the barrel, from its middle and from its two sides: the rolled state says which sight of the ball fires
		public void BotAimRay()
		{
			rayValidatorOffset = new Ray2D(validatorObject.position, validatorObject.up);
			rayOffsetLeft = new Ray2D(offsetObjectLeft.position, offsetObjectLeft.up);
			rayOffsetRight = new Ray2D(offsetObjectRight.position, offsetObjectRight.up);
			hitValidator = Physics2D.Raycast(rayValidatorOffset.origin, rayValidatorOffset.direction);
			hitLeft = Physics2D.Raycast(rayOffsetLeft.origin, rayOffsetLeft.direction);
			hitRight = Physics2D.Raycast(rayOffsetRight.origin, rayOffsetRight.direction);
			// This is last frame's middle sight, so the new roll comes on the first frame the
			// middle ray loses the ball.
			var sawBall = canStraightShot;
			canStraightShot = hitValidator.collider == ballCollider;
			// Side rays count only while the middle ray misses the ball.
			var sideSight = !canStraightShot && (hitLeft.collider == ballCollider || hitRight.collider == ballCollider);
			// Once the ball has gone by the barrel's middle the CPU rolls again, whatever it has done
			canSwitchStates = sawBall && !canStraightShot;

			switch (rolledState)
			{
				case nameof(StateProbability.StateName.ShootStraight):
					if (!canStraightShot)
						return;
					break;
				case nameof(StateProbability.StateName.ShootOffAngle):
					isAimingOffset = sideSight && gameController.cpuPlayer.IsCorrectForOffAngleShot();
					if (!isAimingOffset)
						return;
					break;
				case nameof(StateProbability.StateName.Missing):
					isMissing = true;
					// Missing fires only when no ray sees the ball, so the shot goes wide.
					if (canStraightShot || sideSight)
						return;
					break;
				default:
					// Idle: the CPU lets the ball go by
					return;
			}
			// After a shot, the next armed frame rolls again.
			canSwitchStates = true;
			gameController.cpuConfig(isAimingOffset, isMissing, _delay);
		}

		// Rolls the next state by the chosen difficulty's probabilities, and how late a missing shot comes
		private void EnemyState()
		{
			if (!canSwitchStates)
				return;
			// Flags from the last roll are cleared so they don't carry into the new state.
			canSwitchStates = isAimingOffset = isMissing = false;
			rolledState = currentDifficulty.GetState(Random.value).ToString();
			// Random.Range on floats includes both ends, giving a delay from 0 to
			// difficoltaCalcolataInversa.
			_delay = Random.Range(0f, gameController.difficoltaCalcolataInversa);
		}

		[SerializeField]
		private BallHitController gameController;

		[SerializeField]
		private Transform beachBall;

		[SerializeField]
		private Collider2D ballCollider;

		private RaycastHit2D hitLeft;

		private RaycastHit2D hitRight;

		private RaycastHit2D hitValidator;

		private Ray2D rayOffsetLeft;

		private Ray2D rayOffsetRight;

		private Ray2D rayValidatorOffset;

		public bool isAimingOffset;

		public bool isMissing;

		[SerializeField]
		private Transform offsetObjectLeft;

		[SerializeField]
		private Transform offsetObjectRight;

		[SerializeField]
		private Transform validatorObject;

		[SerializeField]
		private Transform nextActionObject;

		private Difficulty currentDifficulty;

		[SerializeField]
		private DifficultyScriptableObject difficultyScriptableObject;

		private float _delay;

		private string rolledState;

		private bool canStraightShot;

		private bool canSwitchStates;
	}
}
