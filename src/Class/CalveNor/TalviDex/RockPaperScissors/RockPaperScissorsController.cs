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

		/// <summary>
		/// Captured in Inizializza and restored at every round start, because the winning hand's
		/// hit animation moves the hand away.
		/// </summary>
		private Vector3 redOrigin;

		/// <summary>
		/// Stays NONE until a press during the countdown, and is read once when the countdown ends.
		/// </summary>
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

		/// <summary>
		/// Handle of the running pulse on a red button, kept so a new press can stop it first; blue
		/// has its own handle, so the two sides never cancel each other.
		/// </summary>
		private IEnumerator redButtonAnimationRoutine;

		private IEnumerator blueButtonAnimationRoutine;

		/// <summary>
		/// Index-aligned with buttonImages, filled in Inizializza, and used to undo disabledColor
		/// at each round start.
		/// </summary>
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

		/// <summary>
		/// Checked by RedChoose and BlueChoose; it is true only from a round's reset until just
		/// after the CPU pick.
		/// </summary>
		[HideInInspector]
		public bool choosingAllowed;

		[SerializeField]
		private TMP_Text countdownText;

		[SerializeField]
		private float hitTime;

		/// <summary>
		/// The winning hand stops this far from its hit position along y, below it for red and
		/// above it for blue.
		/// </summary>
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

		/// <summary>
		/// The colours and positions must be captured before the routine starts, because its first
		/// round reads originalColors and both origins.
		/// </summary>
		public override void Inizializza()
		{
			base.Inizializza();
			redOrigin = redHand.localPosition;
			blueOrigin = blueHand.localPosition;
			originalColors = new Color[buttonImages.Length];
			for (int i = 0; i < buttonImages.Length; i++)
			{
				originalColors[i] = buttonImages[i].color;
			}
			// Contro la CPU il Blu sceglie da solo: i suoi bottoni non servono
			blueButtonsPanel.SetActive(!CPU);
			StartCoroutine(DelayedGameRoutine());
		}

		public override void Start()
		{
			base.Start();
		}

		/// <summary>
		/// I lanci, dopo initialDelay: nel conto alla rovescia le mani oscillano tre volte e si sceglie; poi le figure si
		/// girano, chi vince il lancio colpisce la mano dell'altro e fa il punto; fino ai punti per vincere
		/// </summary>
		private IEnumerator DelayedGameRoutine()
		{
			yield return new WaitForSeconds(initialDelay);
			while (!vinto)
			{
				// Un nuovo lancio: le mani a pugno al loro posto, nessuna scelta, i bottoni accesi
				redChoice = blueChoice = RPSType.NONE;
				redHand.localPosition = redOrigin;
				blueHand.localPosition = blueOrigin;
				TurnRedFigure(RPSType.ROCK);
				TurnBlueFigure(RPSType.ROCK);
				ShowOnly(RPSType.NONE, redRockHighlight, redPaperHighlight, redScissorHighlight);
				ShowOnly(RPSType.NONE, blueRockHighlight, bluePaperHighlight, blueScissorHighlight);
				for (int i = 0; i < buttonImages.Length; i++)
				{
					buttonImages[i].color = originalColors[i];
				}
				choosingAllowed = true;
				// Counts 3, 2, 1 on countdownText, and each beat swings both hands through
				// swingCurve over swingTime, then pauses for timeBetweenSwings.
				for (int swing = 3; swing > 0; swing--)
				{
					countdownText.text = swing.ToString();
					AudioManager.Instance.Play(swingClips[Random.Range(0, swingClips.Length)]);
					for (float t = 0f; t < swingTime; t += Time.deltaTime)
					{
						float angle = swingCurve.Evaluate(t / swingTime) * swingAngle;
						redHand.localRotation = Quaternion.Euler(0f, 0f, angle);
						// Blue uses the negated angle, so the two hands swing as mirror images.
						blueHand.localRotation = Quaternion.Euler(0f, 0f, -angle);
						yield return null;
					}
					// The time loop exits without evaluating the end of the curve, so the rotation
					// is snapped back to rest here.
					redHand.localRotation = blueHand.localRotation = Quaternion.identity;
					yield return new WaitForSeconds(timeBetweenSwings);
				}
				countdownText.text = "";
				// La CPU sceglie per il Blu, a caso
				if (CPU)
				{
					// Random.Range with int bounds excludes the upper one, so the CPU picks 0 to 2
					// and never NONE. This call comes before choosingAllowed is cleared; otherwise
					// BlueChoose would ignore it.
					BlueChoose((RPSType)Random.Range(0, 3));
				}
				choosingAllowed = false;
				foreach (Image image in buttonImages)
				{
					image.color = disabledColor;
				}
				// A side still at NONE shows its no-press hand and starts its shrinking shake.
				TurnRedFigure(redChoice);
				TurnBlueFigure(blueChoice);
				RPSResult result = Result(redChoice, blueChoice);
				if (result != RPSResult.DRAW)
				{
					bool redWins = result == RPSResult.RED;
					// Putting the winner's sorting group at 1 and the loser's at 0 draws the
					// striking hand on top.
					redGroup.sortingOrder = redWins ? 1 : 0;
					blueGroup.sortingOrder = redWins ? 0 : 1;
					shine.transform.position = (redWins ? redShinePosition : blueShinePosition).position;
					shine.Play();
					yield return new WaitForSeconds(timeAfterShine);
					// La mano che vince va a colpire quella dell'altro
					Transform hand = redWins ? redHand : blueHand;
					Transform target = redWins ? redHitPosition : blueHitPosition;
					// The endpoints are fixed before the movement, so the lerp start does not
					// follow the hand. Example: a red target at y 2 with yOffsetAtHit 0.5 gives an
					// end point at y 1.5; for blue it would be 2.5.
					Lerper lerper = new Lerper { a = hand.position, b = target.position + (redWins ? Vector3.down : Vector3.up) * yOffsetAtHit };
					for (float t = 0f; t < hitTime; t += Time.deltaTime)
					{
						hand.position = Vector3.Lerp(lerper.a, lerper.b, t / hitTime);
						yield return null;
					}
					// The loop stops short of t equal to hitTime, so the hand is placed exactly on
					// the end point here.
					hand.position = lerper.b;
					hit.transform.position = target.position;
					hit.Play();
					PlayWinSound(result);
					yield return new WaitForSeconds(timeAfterHit);
					// When this returns true the routine ends at once, skipping delayBetweenRounds
					// and all further rounds. A draw never reaches scoring and goes straight to
					// the delay.
					if (AumentaPunteggioGiocatore(redWins ? Giocatore.Rosso : Giocatore.Blu))
					{
						yield break;
					}
				}
				yield return new WaitForSeconds(delayBetweenRounds);
			}
		}

		/// <summary>
		/// Chi vince il lancio: il sasso batte le forbici, le forbici la carta, la carta il sasso; chi non ha scelto perde
		/// </summary>
		private static RPSResult Result(RPSType red, RPSType blue)
		{
			// This also covers both players at NONE.
			if (red == blue)
			{
				return RPSResult.DRAW;
			}
			// Each figure beats the one two places after it in enum order, modulo 3. Red ROCK 0
			// beats (0+2)%3=2 SCISSOR, red PAPER 1 beats 0 ROCK, and red SCISSOR 2 beats 4%3=1
			// PAPER. Blue at NONE loses to any red figure, and red at NONE skips the check and
			// falls through to BLUE.
			if (blue == RPSType.NONE || (red != RPSType.NONE && (int)blue == ((int)red + 2) % 3))
			{
				return RPSResult.RED;
			}
			return RPSResult.BLUE;
		}

		/// <summary>
		/// Attiva solo l'oggetto della scelta (nessuno per NONE)
		/// </summary>
		private static void ShowOnly(RPSType choice, GameObject rock, GameObject paper, GameObject scissor)
		{
			rock.SetActive(choice == RPSType.ROCK);
			paper.SetActive(choice == RPSType.PAPER);
			scissor.SetActive(choice == RPSType.SCISSOR);
		}

		private AudioClip ButtonSound(RPSType choice)
		{
			// Any value other than ROCK or PAPER maps to the scissor sound, and the callers pass
			// only the three figures.
			return choice == RPSType.ROCK ? rockButtonSound : (choice == RPSType.PAPER ? paperButtonSound : scissorButtonSound);
		}

		/// <summary>
		/// Durante il conto alla rovescia la scelta del Rosso (si può cambiare): il suo bottone si illumina e pulsa
		/// </summary>
		private void RedChoose(RPSType choice)
		{
			// Outside the countdown a press does nothing: no choice, sound or pulse. Inside it, a
			// later press replaces the earlier one.
			if (!choosingAllowed)
			{
				return;
			}
			redChoice = choice;
			ShowOnly(choice, redRockHighlight, redPaperHighlight, redScissorHighlight);
			AudioManager.Instance.Play(ButtonSound(choice));
			RedButtonAnimation(choice == RPSType.ROCK ? redRockButton : (choice == RPSType.PAPER ? redPaperButton : redScissorButton));
		}

		private void BlueChoose(RPSType choice)
		{
			if (!choosingAllowed)
			{
				return;
			}
			blueChoice = choice;
			ShowOnly(choice, blueRockHighlight, bluePaperHighlight, blueScissorHighlight);
			AudioManager.Instance.Play(ButtonSound(choice));
			BlueButtonAnimation(choice == RPSType.ROCK ? blueRockButton : (choice == RPSType.PAPER ? bluePaperButton : blueScissorButton));
		}

		public void RedChooseRock()
		{
			RedChoose(RPSType.ROCK);
		}

		public void RedChoosePaper()
		{
			RedChoose(RPSType.PAPER);
		}

		public void RedChooseScissor()
		{
			RedChoose(RPSType.SCISSOR);
		}

		public void BlueChooseRock()
		{
			BlueChoose(RPSType.ROCK);
		}

		public void BlueChoosePaper()
		{
			BlueChoose(RPSType.PAPER);
		}

		public void BlueChooseScissor()
		{
			BlueChoose(RPSType.SCISSOR);
		}

		private void PlayWinSound(RockPaperScissorsController.RPSResult winner)
		{
			if (winner == RPSResult.DRAW)
			{
				return;
			}
			// The winner always has a figure here, because Result never lets a NONE player win. So
			// the scissor branch is reached only for SCISSOR.
			RPSType choice = winner == RPSResult.RED ? redChoice : blueChoice;
			AudioManager.Instance.Play(choice == RPSType.ROCK ? rockVictorySound : (choice == RPSType.PAPER ? paperVictorySound : scissorVictorySound));
		}

		private void RedButtonAnimation(Transform button)
		{
			if (redButtonAnimationRoutine != null)
			{
				// Stops the older red pulse, so only one red pulse runs at a time.
				StopCoroutine(redButtonAnimationRoutine);
			}
			redButtonAnimationRoutine = ButtonAnimationRoutine(button);
			StartCoroutine(redButtonAnimationRoutine);
		}

		private void BlueButtonAnimation(Transform button)
		{
			if (blueButtonAnimationRoutine != null)
			{
				StopCoroutine(blueButtonAnimationRoutine);
			}
			blueButtonAnimationRoutine = ButtonAnimationRoutine(button);
			StartCoroutine(blueButtonAnimationRoutine);
		}

		/// <summary>
		/// Il bottone premuto pulsa secondo buttonAnimation
		/// </summary>
		private IEnumerator ButtonAnimationRoutine(Transform button)
		{
			for (float t = 0f; t < buttonAnimationDuration; t += Time.deltaTime)
			{
				// The scale follows buttonAnimation over normalised time. With a duration of 0.2
				// s, at t 0.1 the curve is evaluated at 0.5.
				button.localScale = Vector3.one * buttonAnimation.Evaluate(t / buttonAnimationDuration);
				yield return null;
			}
			// Applies the curve's value at 1, which the loop never evaluates.
			button.localScale = Vector3.one * buttonAnimation.Evaluate(1f);
		}

		/// <summary>
		/// La mano mostra la figura scelta; senza scelta la mano vuota fa no, rimpicciolendo e oscillando
		/// </summary>
		private void TurnRedFigure(RockPaperScissorsController.RPSType redChoice)
		{
			// With NONE all three figures are hidden and the no-press objects shown; the round
			// reset calls this with ROCK, which only restores the visuals.
			ShowOnly(redChoice, redRock, redPaper, redScissor);
			foreach (GameObject noPress in redNoPress)
			{
				noPress.SetActive(redChoice == RPSType.NONE);
			}
			if (redChoice == RPSType.NONE)
			{
				StartCoroutine(NoPressRoutine(redHand, noPressRedAngle));
			}
		}

		private void TurnBlueFigure(RockPaperScissorsController.RPSType blueChoice)
		{
			ShowOnly(blueChoice, blueRock, bluePaper, blueScissor);
			foreach (GameObject noPress in blueNoPress)
			{
				noPress.SetActive(blueChoice == RPSType.NONE);
			}
			if (blueChoice == RPSType.NONE)
			{
				StartCoroutine(NoPressRoutine(blueHand, noPressBlueAngle));
			}
		}

		private IEnumerator NoPressRoutine(Transform hand, AnimationCurve angle)
		{
			for (float t = 0f; t < noPressSwingTime; t += Time.deltaTime)
			{
				float k = t / noPressSwingTime;
				// The curve output blends originalHandScale into noPressHandScale. Scales of 1 and
				// 0.8 with a curve value of 0.5 give 0.9, and the rotation comes from the side's
				// own angle curve.
				hand.localScale = Vector3.one * Mathf.Lerp(originalHandScale, noPressHandScale, noPressScaleCurve.Evaluate(k));
				hand.localRotation = Quaternion.Euler(0f, 0f, angle.Evaluate(k));
				yield return null;
			}
			// Scale and rotation go back to rest, ready for the next round.
			hand.localScale = Vector3.one * originalHandScale;
			hand.localRotation = Quaternion.identity;
		}

		/// <summary>
		/// Holds the start and end of the hit movement.
		/// </summary>
		public class Lerper
		{
			public Vector3 a;

			public Vector3 b;
		}

		/// <summary>
		/// The order ROCK 0, PAPER 1, SCISSOR 2 drives Result's modulo rule and the CPU's random
		/// pick. Reordering these changes who wins, and NONE must stay outside 0 to 2.
		/// </summary>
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
