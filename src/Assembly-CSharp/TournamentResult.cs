/*
 * Plays the end-of-tournament result for two players whose names are "RED" and "BLUE". FillResult
 * stores the standings and the starting score. UpdateResult shows the panel, puts the UI back to
 * its baseline, and then runs a chain of coroutines: first both score bars fill from the starting
 * score to each player's points, then the highest scorer is enlarged, crowned and given a trophy.
 * Every timed step goes through Anima, which passes a 0..1 progress value to a callback on each
 * frame. Sounds run as separate delayed coroutines alongside the animations. The two buttons hide
 * the panel and hand control back to Tournament.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace CalveNor.TalviDex.Torneo;

public class TournamentResult : MonoBehaviour
{
    public static TournamentResult instance;

    public TMP_Text tournamentTitle;
    public TMP_Text tournamentResult;
    [Tooltip("Si confrontano due giocatori (1 vs 1); contro la CPU c'e' un giocatore solo")]
    public bool needCompare;
    public bool monoPlayer => !needCompare;
    /// <summary>
    /// FillResult replaces this list with the dictionary's values. UpdateResult animates whatever
    /// list it is passed, which may or may not be this field.
    /// </summary>
    public List<Giocatore> score = new List<Giocatore>();
    /// <summary>
    /// The baseline for the bars. ResetResult shows it, and the fill animation starts from it.
    /// </summary>
    private int punteggioIniziale;

    [Header("UI REFERENCES")]
    [SerializeField] private Image[] redBars;
    [SerializeField] private Image[] blueBars;
    [SerializeField] private ParticleSystem[] redBarParticles;
    [SerializeField] private ParticleSystem[] blueBarParticles;
    [SerializeField] private ParticleSystem confettiParticle;
    [SerializeField] private ParticleSystem redWinParticle;
    [SerializeField] private ParticleSystem blueWinParticle;
    [SerializeField] private TMP_Text redScoreText;
    [SerializeField] private TMP_Text blueScoreText;
    [SerializeField] private RectTransform redBody;
    [SerializeField] private RectTransform blueBody;
    [SerializeField] private RectTransform redParent;
    [SerializeField] private RectTransform blueParent;
    [SerializeField] private RectTransform redFinalBody;
    [SerializeField] private RectTransform blueFinalBody;
    [SerializeField] private RectTransform finalBodyPosition;
    [SerializeField] private RectTransform crown;
    [SerializeField] private RectTransform trophyRed;
    [SerializeField] private RectTransform trophyBlue;
    [Header("ANIMATION SETTINGS")]
    [SerializeField] private float scoreFillDuration;
    [SerializeField] private float bodyScaleDuration;
    [SerializeField] private AnimationCurve playerScaleCurve;
    [SerializeField] private float crownFallDuration;
    [SerializeField] private AnimationCurve crownFallCurve;
    [SerializeField] private float crownRotationDuration;
    [SerializeField] private AnimationCurve crownRotationCurve;
    [SerializeField] private float trophyDelay;
    [SerializeField] private float trophyScaleDuration;
    [SerializeField] private AnimationCurve trophyScaleCurve;
    [Header("SOUNDS SETTINGS")]
    [SerializeField] private AudioClip fillProgressSound;
    [SerializeField] private float delayBeforeFillProgress;
    [SerializeField] private AudioClip confettiSound;
    [SerializeField] private float delayBeforeConfetti;
    [SerializeField] private AudioClip winnerParticleSound;
    [SerializeField] private float delayBeforeWinner;
    [SerializeField] private AudioClip crownAppearSound;
    [SerializeField] private float delayBeforeCrownAppear;
    /// <summary>
    /// Makes sure the positions and scales are captured only once, from the scene as it was first
    /// laid out. Capturing them again after a run would record the grown, moved or fallen state as
    /// the new baseline.
    /// </summary>
    private bool valuesSet;
    private Vector3 redFinalScale;
    private Vector3 redInitialPosition;
    private Vector3 blueFinalScale;
    private Vector3 blueInitialPosition;
    private Vector3 crownPosition;

    /// <summary>
    /// Ricorda, la prima volta, le posizioni e le scale della scena a cui ogni risultato riparte
    /// </summary>
    private void StoreValues()
    {
        if (valuesSet) return;
        redFinalScale = redFinalBody.localScale;
        blueFinalScale = blueFinalBody.localScale;
        redInitialPosition = redBody.localPosition;
        blueInitialPosition = blueBody.localPosition;
        crownPosition = crown.localPosition;
        valuesSet = true;
    }

    /// <summary>
    /// Barre vuote, i due giocatori al loro posto, vincitore, corona, trofei e particelle nascosti
    /// </summary>
    public void ResetResult()
    {
        // Has to run before anything below, because the restore steps read the stored values.
        StoreValues();
        Riempi(redBars, redScoreText, punteggioIniziale);
        Riempi(blueBars, blueScoreText, punteggioIniziale);
        foreach (var particella in redBarParticles.Concat(blueBarParticles).Append(confettiParticle).Append(redWinParticle).Append(blueWinParticle))
            particella.Stop();
        redBody.localPosition = redInitialPosition;
        blueBody.localPosition = blueInitialPosition;
        redBody.gameObject.SetActive(true);
        blueBody.gameObject.SetActive(true);
        redFinalBody.gameObject.SetActive(false);
        blueFinalBody.gameObject.SetActive(false);
        crown.gameObject.SetActive(false);
        crown.localPosition = crownPosition;
        trophyRed.localScale = Vector3.zero;
        trophyBlue.localScale = Vector3.zero;
    }

    /// <summary>
    /// Mostra il risultato del torneo: le barre si riempiono fino ai punti, poi il vincitore prende corona e trofeo
    /// </summary>
    public void UpdateResult(List<Giocatore> score)
    {
        enabled = true;
        gameObject.SetActive(true);
        // Resetting before the animation starts means a second result begins from empty bars, with
        // no crown or trophy showing.
        ResetResult();
        StartCoroutine(ResultAnimation(score));
    }

    private IEnumerator ResultAnimation(List<Giocatore> score)
    {
        yield return ScoreAnimation(score);
        // OrderByDescending keeps list order when scores are equal, so on a tie the player who
        // comes first in the list is treated as the winner.
        yield return TrophyAnimation(score.OrderByDescending(x => x.Score).First());
    }

    private IEnumerator ScoreAnimation(List<Giocatore> score)
    {
        // Players are matched by these exact name strings.
        var rosso = score.Find(x => x.nome == "RED");
        var blu = score.Find(x => x.nome == "BLUE");
        // Started with StartCoroutine and not awaited, so the sound's delay runs while the bars
        // are filling.
        StartCoroutine(PlayDelayedSound(fillProgressSound, delayBeforeFillProgress));
        yield return Anima(scoreFillDuration, t =>
        {
            // Example with a starting score of 0, Score 3 and t = 0.5: points are 1.5, so bar 0 is
            // full, bar 1 is half full, bar 2 is empty, and the text reads "1".
            Riempi(redBars, redScoreText, Mathf.Lerp(punteggioIniziale, rosso.Score, t));
            Riempi(blueBars, blueScoreText, Mathf.Lerp(punteggioIniziale, blu.Score, t));
        });
        // Plays the particle at the last filled bar, so Score 3 uses index 2. The clamp keeps the
        // index inside the array when the score is higher than the number of bars. A score of 0 or
        // less plays nothing.
        if (rosso.Score > 0) redBarParticles[Mathf.Clamp(rosso.Score - 1, 0, redBarParticles.Length - 1)].Play();
        if (blu.Score > 0) blueBarParticles[Mathf.Clamp(blu.Score - 1, 0, blueBarParticles.Length - 1)].Play();
    }

    /// <summary>
    /// Il vincitore va al centro e cresce, coriandoli, la corona gli cade in testa e dondola, poi compare il suo trofeo
    /// </summary>
    private IEnumerator TrophyAnimation(Giocatore winner)
    {
        // Any name other than "RED" is handled as blue.
        var isRosso = winner.nome == "RED";
        var corpo = isRosso ? redFinalBody : blueFinalBody;
        var scalaFinale = isRosso ? redFinalScale : blueFinalScale;
        (isRosso ? redBody : blueBody).gameObject.SetActive(false);
        corpo.gameObject.SetActive(true);
        // Uses world position, so the body lands on the marker no matter which parent it sits
        // under.
        corpo.position = finalBodyPosition.position;
        // The curve scales the final size captured in StoreValues, so a curve that ends at 1
        // finishes at the original scale.
        yield return Anima(bodyScaleDuration, t => corpo.localScale = scalaFinale * playerScaleCurve.Evaluate(t));

        confettiParticle.Play();
        (isRosso ? redWinParticle : blueWinParticle).Play();
        // All three sounds start at this moment, so each delay is counted from here and the delays
        // do not add up.
        StartCoroutine(PlayDelayedSound(confettiSound, delayBeforeConfetti));
        StartCoroutine(PlayDelayedSound(winnerParticleSound, delayBeforeWinner));
        StartCoroutine(PlayDelayedSound(crownAppearSound, delayBeforeCrownAppear));

        crown.gameObject.SetActive(true);
        // The curve value is a height above the crown's stored position, so a curve ending at 0
        // leaves the crown at its rest spot.
        yield return Anima(crownFallDuration, t => crown.localPosition = crownPosition + Vector3.up * crownFallCurve.Evaluate(t));
        // The curve value is used as the Z rotation in degrees.
        yield return Anima(crownRotationDuration, t => crown.localEulerAngles = new Vector3(0, 0, crownRotationCurve.Evaluate(t)));

        yield return new WaitForSeconds(trophyDelay);
        var trofeo = isRosso ? trophyRed : trophyBlue;
        // The trophy grows from the zero scale that ResetResult gave it.
        yield return Anima(trophyScaleDuration, t => trofeo.localScale = Vector3.one * trophyScaleCurve.Evaluate(t));
    }

    private IEnumerator PlayDelayedSound(AudioClip clip, float delay)
    {
        yield return new WaitForSeconds(delay);
        AudioManager.Instance.Play(clip);
    }

    /// <summary>
    /// Bottone "nuovo torneo": di nuovo la scelta fra 2 giocatori e CPU
    /// </summary>
    public void StartNewTournament()
    {
        // Hiding the panel first means the start screen is the only thing showing.
        gameObject.SetActive(false);
        Tournament.instance.EnableStartScreen(true);
    }

    /// <summary>
    /// Bottone "menu": si torna al menu dei giochi
    /// </summary>
    public void ReturnToMainMenu()
    {
        gameObject.SetActive(false);
        Tournament.instance.ReturnToLobby();
    }

    /// <summary>
    /// La classifica finale del torneo, con le barre che partono da punteggioIniziale
    /// </summary>
    public void FillResult(Dictionary<string, Giocatore> punteggi, int punteggioIniziale)
    {
        score = punteggi.Values.ToList();
        this.punteggioIniziale = punteggioIniziale;
    }

    /// <summary>
    /// Un'animazione di durata secondi: passo riceve ogni frame il progresso da 0 a 1 (l'ultimo è 1)
    /// </summary>
    private static IEnumerator Anima(float durata, System.Action<float> passo)
    {
        // Example with durata 1 and frames of 0.4 s: passo gets 0, 0.4 and 0.8 on three frames,
        // then 1 after the loop. If durata is 0 or less, the loop is skipped and only passo(1)
        // runs.
        for (float tempo = 0; tempo < durata; tempo += Time.deltaTime)
        {
            passo(tempo / durata);
            yield return null;
        }
        // This final call makes sure the end state is reached even when the last frame jumps past
        // durata.
        passo(1f);
    }

    /// <summary>
    /// Le barre piene fino ai punti (l'ultima in parte) e i punti interi scritti
    /// </summary>
    private static void Riempi(Image[] barre, TMP_Text scritta, float punti)
    {
        // Bar i gets the part of the points above i, clamped to the 0..1 range. For example, 2.3
        // points gives 1, 1, 0.3 and then 0.
        for (int i = 0; i < barre.Length; i++) barre[i].fillAmount = Mathf.Clamp01(punti - i);
        // Rounded down, so while the bars fill the text shows only whole points already reached.
        scritta.text = Mathf.FloorToInt(punti).ToString();
    }
}
