using UnityEngine;

namespace CalveNor.TalviDex.BallHit
{
	public class BotSense : MonoBehaviour
	{
		private void Start()
		{
		}

		private void Update()
		{
		}

		public void BotAimRay()
		{
		}

		private void EnemyState()
		{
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
