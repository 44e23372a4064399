using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.UI;

namespace CalveNor.TalviDex.RockPaperScissors
{
	public class RockPaperScissorsController : ControllerLivello
	{
		[SerializeField]
		private Transform redHand;

		[SerializeField]
		private GameObject redRock;

		[SerializeField]
		private GameObject redPaper;

		[SerializeField]
		private GameObject redScissor;

		[SerializeField]
		private SortingGroup redGroup;

		[SerializeField]
		private Transform redShinePosition;

		[SerializeField]
		private Transform redHitPosition;

		[SerializeField]
		private GameObject[] redNoPress;

		private Vector3 redOrigin;

		private RockPaperScissorsController.RPSType redChoice;

		[SerializeField]
		private Transform blueHand;

		[SerializeField]
		private GameObject blueRock;

		[SerializeField]
		private GameObject bluePaper;

		[SerializeField]
		private GameObject blueScissor;

		[SerializeField]
		private SortingGroup blueGroup;

		[SerializeField]
		private Transform blueShinePosition;

		[SerializeField]
		private Transform blueHitPosition;

		[SerializeField]
		private GameObject[] blueNoPress;

		private Vector3 blueOrigin;

		private RockPaperScissorsController.RPSType blueChoice;

		[SerializeField]
		private AudioClip[] swingClips;

		[SerializeField]
		private AudioClip rockVictorySound;

		[SerializeField]
		private AudioClip paperVictorySound;

		[SerializeField]
		private AudioClip scissorVictorySound;

		[SerializeField]
		private AudioClip rockButtonSound;

		[SerializeField]
		private AudioClip paperButtonSound;

		[SerializeField]
		private AudioClip scissorButtonSound;

		[SerializeField]
		private Image[] buttonImages;

		[SerializeField]
		private Color disabledColor;

		[SerializeField]
		private Transform redRockButton;

		[SerializeField]
		private Transform redPaperButton;

		[SerializeField]
		private Transform redScissorButton;

		[SerializeField]
		private Transform blueRockButton;

		[SerializeField]
		private Transform bluePaperButton;

		[SerializeField]
		private Transform blueScissorButton;

		[SerializeField]
		private GameObject redRockHighlight;

		[SerializeField]
		private GameObject redPaperHighlight;

		[SerializeField]
		private GameObject redScissorHighlight;

		[SerializeField]
		private GameObject blueRockHighlight;

		[SerializeField]
		private GameObject bluePaperHighlight;

		[SerializeField]
		private GameObject blueScissorHighlight;

		[SerializeField]
		private AnimationCurve buttonAnimation;

		[SerializeField]
		private float buttonAnimationDuration;

		private IEnumerator redButtonAnimationRoutine;

		private IEnumerator blueButtonAnimationRoutine;

		private Color[] originalColors;

		[SerializeField]
		private float initialDelay;

		[SerializeField]
		private float swingTime;

		[SerializeField]
		private AnimationCurve swingCurve;

		[SerializeField]
		private float timeBetweenSwings;

		[SerializeField]
		private float swingAngle;

		[HideInInspector]
		public bool choosingAllowed;

		[SerializeField]
		private TMP_Text countdownText;

		[SerializeField]
		private float hitTime;

		[SerializeField]
		private float yOffsetAtHit;

		[SerializeField]
		private float delayBetweenRounds;

		[SerializeField]
		private ParticleSystem shine;

		[SerializeField]
		private ParticleSystem hit;

		[SerializeField]
		private float timeAfterShine;

		[SerializeField]
		private float timeAfterHit;

		[SerializeField]
		private float noPressSwingTime;

		[SerializeField]
		private float originalHandScale;

		[SerializeField]
		private float noPressHandScale;

		[SerializeField]
		private AnimationCurve noPressScaleCurve;

		[SerializeField]
		private AnimationCurve noPressRedAngle;

		[SerializeField]
		private AnimationCurve noPressBlueAngle;

		private int redScore;

		private int blueScore;

		[SerializeField]
		private GameObject blueButtonsPanel;

		public override void Inizializza()
		{
		}

		public override void Start()
		{
		}

		private void DelayedGameRoutine()
		{
		}

		public void RedChooseRock()
		{
		}

		public void RedChoosePaper()
		{
		}

		public void RedChooseScissor()
		{
		}

		public void BlueChooseRock()
		{
		}

		public void BlueChoosePaper()
		{
		}

		public void BlueChooseScissor()
		{
		}

		private void PlayWinSound(RockPaperScissorsController.RPSResult winner)
		{
		}

		private void RedButtonAnimation(Transform button)
		{
		}

		private void BlueButtonAnimation(Transform button)
		{
		}

		private void TurnRedFigure(RockPaperScissorsController.RPSType redChoice)
		{
		}

		private void TurnBlueFigure(RockPaperScissorsController.RPSType blueChoice)
		{
		}

		public class Lerper
		{
			public Vector3 a;

			public Vector3 b;
		}

		public enum RPSType
		{
			ROCK,
			PAPER,
			SCISSOR,
			NONE
		}

		public enum RPSResult
		{
			RED,
			BLUE,
			DRAW
		}
	}
}
