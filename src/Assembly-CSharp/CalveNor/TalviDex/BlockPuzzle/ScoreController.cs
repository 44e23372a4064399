/*
 * Keeps the running score for the block puzzle and drives its on-screen display. It uses two score
 * panels, one shown and one hidden, chosen by scoreIndex; each score change fills the hidden
 * panel, animates it into place and then swaps the two. Start runs Initialize, which loads the
 * highscore for each entry in settings and plays the opening fade. ChangeHighscore cycles
 * currentSettings through settings and is locked by the blocked flag until its fade routine
 * finishes. HasNewRecord and SaveScore compare the score against the stored highscores.
 */
using CalveNor.Shared;
using CalveNor.Shared.Models;
using SKUnityToolkit.Code.Analytics.Events;
using System;
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace CalveNor.TalviDex.BlockPuzzle
{
	public class ScoreController : MonoBehaviour
	{
		/// <summary>
		/// Singleton set in Awake and cleared in OnDestroy; other code reaches the controller
		/// through it.
		/// </summary>
		public static ScoreController instance;

		[SerializeField]
		private ScoreController.ScoreSettings[] settings;

		/// <summary>
		/// Copy of each entry's highscore taken in Initialize, kept in the same order as settings.
		/// </summary>
		private int[] beginHighscores;

		public ScoreController.ScoreSettings currentSettings;

		public int score;

		public StringaTradotta highlightText;

		public StringaTradotta easyText;

		public StringaTradotta mediumText;

		public StringaTradotta hardText;

		[Tooltip("Combo score: x * streak^y + z")]
		public Vector3 comboEquation;

		public float scoreChangeDuration;

		public AnimationCurve scoreChangeCurve;

		[Header("Highscore")]
		public RectTransform highscoreElement;

		public float beginFadeInDuration;

		public AnimationCurve beginFadeInCurve;

		public CanvasGroup group;

		public Color easyColor;

		public Color mediumColor;

		public Color hardColor;

		public float beginInfoDuration;

		[Header("Score")]
		public RectTransform score0;

		public TMP_Text titleText0;

		public TMP_Text scoreText0;

		public RectTransform score1;

		public TMP_Text titleText1;

		public TMP_Text scoreText1;

		public ParticleSystem scoreParticle;

		public Image backgroundImage;

		/// <summary>
		/// Selects which panel is shown: 0 shows score0/titleText0 and 1 shows score1/titleText1.
		/// The properties below always return the opposite pair for "Hidden".
		/// </summary>
		private int scoreIndex;

		/// <summary>
		/// True while ChangeHighscoreRoutine is running, so repeated ChangeHighscore calls are
		/// ignored until it ends.
		/// </summary>
		private bool blocked;

		/// <summary>
		/// Each Initialize iteration overwrites this, so it ends up holding the table for the last
		/// entry in settings.
		/// </summary>
		internal TemporalHighscores temporalHighscores { get; private set; }

		public TMP_Text scoreTextCurrent
		{
			get
			{
				return (this.scoreIndex != 0) ? this.scoreText1 : this.scoreText0;
			}
		}

		public TMP_Text scoreTextHidden
		{
			get
			{
				return (this.scoreIndex != 0) ? this.scoreText0 : this.scoreText1;
			}
		}

		public TMP_Text titleTextCurrent
		{
			get
			{
				return (this.scoreIndex != 0) ? this.titleText1 : this.titleText0;
			}
		}

		public TMP_Text titleTextHidden
		{
			get
			{
				return (this.scoreIndex != 0) ? this.titleText0 : this.titleText1;
			}
		}

		public RectTransform scoreCurrent
		{
			get
			{
				return (this.scoreIndex != 0) ? this.score1 : this.score0;
			}
		}

		public RectTransform scoreHidden
		{
			get
			{
				return (this.scoreIndex != 0) ? this.score0 : this.score1;
			}
		}

		public void Initialize()
		{
			// Both panels start at zero scale, so nothing is visible before the animations scale
			// them up.
			this.score0.localScale = Vector3.zero;
			this.score1.localScale = Vector3.zero;
			this.beginHighscores = new int[this.settings.Length];
			int i = 0;
			for (int num = this.settings.Length; i != num; i++)
			{
				// NEWRECORD and any unlisted type fall back to the all-time table.
				switch (this.settings[i].scoreType)
				{
				case ScoreController.ScoreType.DAILY:
					this.temporalHighscores = Highscores.daily;
					break;
				case ScoreController.ScoreType.WEEKLY:
					this.temporalHighscores = Highscores.weekly;
					break;
				case ScoreController.ScoreType.MONTHLY:
					this.temporalHighscores = Highscores.monthly;
					break;
				case ScoreController.ScoreType.ALLTIME:
					this.temporalHighscores = Highscores.allTime;
					break;
				default:
					this.temporalHighscores = Highscores.allTime;
					break;
				}
				this.settings[i].highscore = this.temporalHighscores.score;
				this.beginHighscores[i] = this.settings[i].highscore;
			}
			// Calls must come after settings have been loaded, because the routine only touches
			// visuals.
			base.StartCoroutine(this.BeginAnimationRoutine());
		}

		private IEnumerator BeginAnimationRoutine()
		{
			// Background alpha and group alpha are zeroed before the first yielded frame, so the
			// panel does not flash at full opacity.
			Color color = this.backgroundImage.canvasRenderer.GetColor();
			color.a = 0f;
			this.backgroundImage.canvasRenderer.SetColor(color);
			this.group.alpha = 0f;
			this.highscoreElement.localScale = Vector3.zero;
			yield return null;
			float alpha;
			// The raw alpha rises linearly by deltaTime/beginFadeInDuration per frame. The curve
			// shapes only the group's alpha, while the background alpha uses the raw value.
			for (alpha = this.group.alpha; alpha < 1f; alpha += Time.deltaTime / this.beginFadeInDuration)
			{
				this.group.alpha = this.beginFadeInCurve.Evaluate(alpha);
				color = this.backgroundImage.canvasRenderer.GetColor();
				color.a = alpha;
				this.backgroundImage.canvasRenderer.SetColor(color);
				yield return null;
			}
			color = this.backgroundImage.canvasRenderer.GetColor();
			color.a = 1f;
			this.backgroundImage.canvasRenderer.SetColor(color);
			this.group.alpha = 1f;
			yield return null;
			float progress = 0f;
			// Runs for about a quarter second (progress grows by 4 per second). Each frame closes
			// a fraction of the gap to scale one, that fraction being 30*deltaTime clamped to 1,
			// and the final line snaps the scale to exactly one.
			while (progress < 1f)
			{
				yield return null;
				RectTransform rectTransform = this.highscoreElement;
				Vector3 localScale = rectTransform.localScale;
				rectTransform.localScale = localScale + (Vector3.one - localScale) * Mathf.Clamp01(30f * Time.deltaTime);
				progress += Time.deltaTime * 4f;
			}
			this.highscoreElement.localScale = Vector3.one;
		}

		private void Awake()
		{
			// A second instance removes only this component, not its GameObject, and the first
			// instance stays registered.
			if (ScoreController.instance == null)
			{
				ScoreController.instance = this;
				return;
			}
			UnityEngine.Object.Destroy(this);
		}

		private void OnDestroy()
		{
			// Only the registered instance clears the static, so destroying a duplicate leaves the
			// singleton intact.
			if (ScoreController.instance == this)
			{
				ScoreController.instance = null;
			}
		}

		private void Start()
		{
			this.Initialize();
		}

		public void AddScore(int streak, int destroyedBlocks = 0, int placedBlocks = 0)
		{
			int oldScore = this.score;
			// Codes the current title as 1 easy, 2 medium, 3 hard, or 0 if it matches none of
			// these. AnimateScore and ChangeHighscoreRoutine decode the same codes.
			int oldText = ((!(this.titleTextCurrent.text == this.easyText)) ? 0 : 1) + ((!(this.titleTextCurrent.text == this.mediumText)) ? 0 : 2) + ((!(this.titleTextCurrent.text == this.hardText)) ? 0 : 3);
			// A combo needs streak above 1. Without one, points come only from destroyed blocks,
			// and a call with neither adds nothing but still animates.
			if (streak > 1)
			{
				this.score += Mathf.CeilToInt((this.comboEquation.x * Mathf.Pow(streak, this.comboEquation.y) + this.comboEquation.z) * destroyedBlocks * placedBlocks);
			}
			else if (destroyedBlocks > 0)
			{
				// Gives at least one point. For example, 5 blocks gives ceil(5/3.5) = 2, and 1
				// block gives ceil(0.29) = 1.
				this.score += Math.Max(Mathf.CeilToInt(destroyedBlocks / 3.5f), 1);
			}
			AnalyticsManager.UpdateScore(this.score);
			// The new value goes into the hidden panel, which AnimateScore brings forward and then
			// swaps in.
			this.scoreTextHidden.text = GameCore.CalculateScoreFormat(this.score);
			int num = ((!(this.titleTextHidden.text == this.easyText)) ? 0 : 1) + ((!(this.titleTextHidden.text == this.mediumText)) ? 0 : 2) + ((!(this.titleTextHidden.text == this.hardText)) ? 0 : 3);
			base.StartCoroutine(this.AnimateScore(oldScore, this.score, oldText, num));
		}

		private IEnumerator AnimateScore(int oldScore, int newScore, int oldText, int newText)
		{
			Vector3 startPosition = this.scoreHidden.localPosition;
			Vector2 startAnchorMin = this.scoreHidden.anchorMin;
			Vector2 startAnchorMax = this.scoreHidden.anchorMax;
			Vector2 startPivot = this.scoreHidden.pivot;
			// The hidden panel's start layout is saved in the lines above; the current panel later
			// lerps toward it.
			this.scoreHidden.SetParent(base.transform, true);
			this.scoreHidden.localScale = Vector3.one;
			// The hidden panel is re-anchored at the centre with a top pivot and placed at the
			// current panel's position.
			this.scoreHidden.anchorMin = new Vector2(0.5f, 0.5f);
			this.scoreHidden.anchorMax = new Vector2(0.5f, 0.5f);
			this.scoreHidden.pivot = new Vector2(0.5f, 1f);
			this.scoreHidden.localPosition = this.scoreCurrent.localPosition;
			Color titleColor = this.titleTextHidden.color;
			this.titleTextHidden.fontStyle = FontStyles.Italic;
			// Any code other than 1 or 2, including 0, maps to the hard text and colour.
			this.titleTextHidden.text = ((newText != 1) ? ((newText != 2) ? this.hardText : this.mediumText) : this.easyText).ToString();
			this.titleTextHidden.color = ((newText != 1) ? ((newText != 2) ? this.hardColor : this.mediumColor) : this.easyColor);
			this.titleTextHidden.rectTransform.localScale = Vector3.zero;
			yield return null;
			this.titleTextCurrent.rectTransform.localPosition = this.titleTextHidden.rectTransform.localPosition;
			this.scoreHidden.SetParent(base.transform, true);
			this.backgroundImage.CrossFadeColor(currentSettings.backgroundColor, beginInfoDuration, ignoreTimeScale: true, useAlpha: true);
			Debug.Log(newScore);
			// Random values between the old and new score flicker for at most 10 frames. For
			// example, a new score of 250 gives min(10, 25) = 10 frames emitting 25/10 = 2
			// particles each, while a score of 40 gives 4 frames emitting 4/10 = 0.
			for (int i = 0; i < Mathf.Min(10, Mathf.CeilToInt(newScore / 10f)); i++)
			{
				scoreParticle.Emit(Mathf.CeilToInt(newScore / 10f) / 10);
				scoreTextCurrent.text = GameCore.CalculateScoreFormat(UnityEngine.Random.Range(oldScore, newScore));
				yield return null;
			}
			yield return null;
			// Math.Max keeps a score raised by a later overlapping AddScore from being lowered by
			// this routine.
			score = Math.Max(score, newScore);
			scoreTextCurrent.text = GameCore.CalculateScoreFormat(score);
			float alpha2 = 1f;
			// Over beginInfoDuration the current title fades out and the current panel moves to
			// the hidden panel's layout. Anchors and pivot use 1-2*alpha, so they finish in half
			// the time the position takes.
			while (alpha2 > 0f)
			{
				titleTextCurrent.color = titleColor * new Vector4(1f, 1f, 1f, alpha2);
				scoreCurrent.localPosition = Vector3.LerpUnclamped(startPosition, scoreHidden.localPosition, Mathf.Clamp01(1f - alpha2));
				scoreCurrent.anchorMin = Vector2.LerpUnclamped(startAnchorMin, scoreHidden.anchorMin, Mathf.Clamp01(1f - 2f * alpha2));
				scoreCurrent.anchorMax = Vector2.LerpUnclamped(startAnchorMax, scoreHidden.anchorMax, Mathf.Clamp01(1f - 2f * alpha2));
				scoreCurrent.pivot = Vector2.LerpUnclamped(startPivot, scoreHidden.pivot, Mathf.Clamp01(1f - 2f * alpha2));
				yield return null;
				alpha2 -= Time.deltaTime / beginInfoDuration;
			}
			titleTextCurrent.color = titleColor * new Vector4(1f, 1f, 1f, 0f);
			scoreCurrent.localPosition = scoreHidden.localPosition;
			scoreCurrent.anchorMin = scoreHidden.anchorMin;
			scoreCurrent.anchorMax = scoreHidden.anchorMax;
			scoreCurrent.pivot = scoreHidden.pivot;
			scoreCurrent.GetChild(0).gameObject.SetActive(false);
			scoreHidden.gameObject.SetActive(false);
			// The swap comes after the layout copy, so the newly current panel now holds the
			// freshly written score.
			scoreIndex = 1 - scoreIndex;
			scoreHidden.GetChild(0).gameObject.SetActive(true);
			titleTextCurrent.gameObject.SetActive(true);
			scoreHidden.gameObject.SetActive(true);
		}

		public (bool, ScoreController.ScoreSettings) HasNewRecord()
		{
			// Checks settings 0 to 3 in order and returns the first one the score beats, both
			// against its stored highscore and its start-of-session value. At least four settings
			// entries are therefore required.
			if (this.score > this.settings[0].highscore && this.score > this.beginHighscores[0])
			{
				return (true, this.settings[0]);
			}
			if (this.score > this.settings[1].highscore && this.score > this.beginHighscores[1])
			{
				return (true, this.settings[1]);
			}
			if (this.score > this.settings[2].highscore && this.score > this.beginHighscores[2])
			{
				return (true, this.settings[2]);
			}
			if (this.score > this.settings[3].highscore && this.score > this.beginHighscores[3])
			{
				return (true, this.settings[3]);
			}
			return (false, default(ScoreController.ScoreSettings));
		}

		public void ChangeHighscore()
		{
			if (this.blocked || this.settings.Length == 0)
			{
				return;
			}
			this.blocked = true;
			ScoreController.ScoreSettings scoreSettings = this.currentSettings;
			// If currentSettings is not in the array, IndexOf gives -1 and (−1+1)%Length selects
			// the first entry. Otherwise the selection wraps from the last entry back to the
			// first.
			int j = Array.IndexOf(this.settings, scoreSettings);
			this.currentSettings = this.settings[(j + 1) % this.settings.Length];
			base.StartCoroutine(this.ChangeHighscoreRoutine(scoreSettings));
			// Runs after StartCoroutine, yet the routine's first statement already reads this
			// title, so the highlight text is what it decodes as oldText.
			this.titleTextCurrent.text = this.highlightText.ToString();
		}

		private IEnumerator ChangeHighscoreRoutine(ScoreController.ScoreSettings previousSettings)
		{
			int oldText = ((!(this.titleTextCurrent.text == this.easyText)) ? 0 : 1) + ((!(this.titleTextCurrent.text == this.mediumText)) ? 0 : 2) + ((!(this.titleTextCurrent.text == this.hardText)) ? 0 : 3);
			int newText = ((!(this.titleTextHidden.text == this.easyText)) ? 0 : 1) + ((!(this.titleTextHidden.text == this.mediumText)) ? 0 : 2) + ((!(this.titleTextHidden.text == this.hardText)) ? 0 : 3);
			backgroundImage.CrossFadeColor(currentSettings.backgroundColor, beginInfoDuration, ignoreTimeScale: true, useAlpha: true);
			yield return null;
			float alpha = 1f;
			// The group fades out over beginInfoDuration, then the texts are changed while it is
			// invisible, then the group fades back in.
			while (alpha > 0f)
			{
				alpha -= Time.deltaTime / beginInfoDuration;
				group.alpha = alpha;
				yield return null;
			}
			this.titleTextCurrent.text = ((oldText != 1) ? ((oldText != 2) ? this.hardText : this.mediumText) : this.easyText).ToString();
			this.titleTextCurrent.fontStyle = FontStyles.Italic;
			this.titleTextCurrent.color = ((newText != 1) ? ((newText != 2) ? this.hardColor : this.mediumColor) : this.easyColor);
			scoreTextCurrent.text = GameCore.CalculateScoreFormat(currentSettings.highscore);
			// A null previousSettings leaves the hidden score blank, for example when
			// currentSettings was never assigned.
			scoreTextHidden.text = ((previousSettings == null) ? string.Empty : GameCore.CalculateScoreFormat(previousSettings.highscore));
			while (alpha < 1f)
			{
				alpha += Time.deltaTime / beginInfoDuration;
				group.alpha = alpha;
				yield return null;
			}
			this.blocked = false;
		}

		public void SaveScore()
		{
			// Writes only when the score beats the current setting's highscore. The difficulty
			// saved comes from GestoreNew, not from currentSettings.
			if (this.currentSettings != null && this.score > this.currentSettings.highscore)
			{
				GestoreNew.SetHighscore(BloccoGioco.BLOCK_PUZZLE, GestoreNew.GetDifficoltaBlockPuzzle(), this.score);
				UnityEngine.Debug.Log("Highscore saved: " + this.score);
			}
		}

		[Serializable]
		public class ScoreSettings
		{
			public ScoreType scoreType;

			public StringaTradotta title;

			public Color backgroundColor;

			public int highscore;

			public AudioClip enterStateAudio;

			public StringaTradotta highscoreBeatenText;
		}

		public enum ScoreType
		{
			DAILY,
			WEEKLY,
			MONTHLY,
			ALLTIME,
			NEWRECORD
		}
	}
}
