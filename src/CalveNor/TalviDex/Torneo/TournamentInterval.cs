/*
 * Shows the tournament standings between games for two players named "RED" and "BLUE". Each player
 * has a row of fill bars, particle markers, a score text, a body and a crown. UpdateScore runs the
 * Animate coroutine when the screen is active and otherwise applies the totals at once, because
 * Unity cannot start a coroutine on an inactive GameObject. redScore and blueScore keep the last
 * totals shown, and Animate compares the new totals against them to find which bars are new. Back
 * hides the screen and hands control to Tournament.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace CalveNor.TalviDex.Torneo;

public class TournamentInterval : MonoBehaviour
{
    /// <summary>
    /// One bar per point: the bar at index i belongs to the (i+1)th point, so a score of 3 fills
    /// indexes 0 to 2.
    /// </summary>
    [Header("Bars")] 
    [SerializeField] private Image[] redBars;

    [SerializeField] private Image[] blueBars;

    /// <summary>
    /// Run parallel to the bar arrays; the marker at index score-1 marks the latest point.
    /// </summary>
    [SerializeField] private ParticleSystem[] redBarParticles;
    [SerializeField] private ParticleSystem[] blueBarParticles;

    [SerializeField] private TMP_Text redScoreText;
    [SerializeField] private TMP_Text blueScoreText;

    [SerializeField] private Transform redBody;
    [SerializeField] private Transform blueBody;
    [SerializeField] private Transform redCrown;
    [SerializeField] private Transform blueCrown;

    [SerializeField] private Image nextGameImage;
    [SerializeField] private TMP_Text nextGameTitle;
    [SerializeField] private TMP_Text nextGameDescription;

    [Header("Animations")] 
    [SerializeField] private AnimationCurve bodyScaleCurve;
    [SerializeField] private AnimationCurve bodyScaleDrawCurve;
    /// <summary>
    /// Length in seconds of each body slide; the curves are sampled over normalized time 0 to 1,
    /// and their value is used as a horizontal offset in local units.
    /// </summary>
    [SerializeField] private float bodyScaleTime;
    [SerializeField] private AnimationCurve crownAppearCurve;
    [SerializeField] private AnimationCurve crownDisappearCurve;
    [SerializeField] private float crownScaleTime;
    [SerializeField] private float bodyHeadDelay;
    /// <summary>
    /// Length of each bar tween, which is also the wait before the crown appears (plus 0.2
    /// seconds).
    /// </summary>
    [SerializeField] private float scoreFillTime;

    [Header("Audio")] 
    [SerializeField] private AudioClip fillProgressSound;
    [SerializeField] private float delayBeforeProgress;
    [SerializeField] private AudioClip crownAppearSound;
    [SerializeField] private float delayBeforeCrownAppear;

    /// <summary>
    /// Totals last drawn; Animate subtracts these from the incoming scores to get each player's
    /// gain.
    /// </summary>
    private int redScore;
    private int blueScore;

    /// <summary>
    /// Only the first marker of each row is checked before stopping them all, so each particle
    /// array must have at least one element. Bar fill and crowns are left as they are.
    /// </summary>
    public void ResetScore()
    {
        if (redBarParticles[0].gameObject.activeInHierarchy == true)
        {
            foreach (var particle in redBarParticles)
                particle.Stop();
        }

        if (blueBarParticles[0].gameObject.activeInHierarchy == true)
        {
            foreach (var particle in blueBarParticles)
                particle.Stop();
        }
        
        redScore = 0;
        blueScore = 0;
        
        redScoreText.text = redScore.ToString();
        blueScoreText.text = blueScore.ToString();
    }

    /// <summary>
    /// La classifica del torneo: le barre crescono fino ai nuovi punti (di colpo se lo schermo non e' attivo)
    /// </summary>
    public void UpdateScore(Dictionary<string, Giocatore> score)
    {
        // Dictionary order does not matter, because both update paths look players up by name.
        var punteggi = score.Values.ToList();
        if (gameObject.activeInHierarchy) StartCoroutine(Animate(punteggi));
        else UpdateWithoutAnimating(punteggi);
    }

    /// <summary>
    /// Il nome del prossimo gioco del torneo
    /// </summary>
    public void UpdateGameName(string nomeGioco)
    {
        nextGameTitle.text = nomeGioco;
    }

    public void UpdateDescription(ref List<Gioco> chosenGames, int currentGameIndex, List<Giocatore> score)
    {
        // When the current game is the last one, the title becomes "Winner will start soon!". For
        // example, with 5 games and currentGameIndex 4, 4+1 is not less than 5.
        var nextGameName = currentGameIndex + 1 < Tournament.instance.numberOfGames
            ? chosenGames[currentGameIndex + 1].parole.titolo
            : "Winner";

        nextGameTitle.text = nextGameName + " will start soon!";
    }

    /// <summary>
    /// Players with any other name are ignored. Bars below the score keep their current fill. Other
    /// markers are not deactivated.
    /// </summary>
    public void UpdateWithoutAnimating(List<Giocatore> score)
    {
        foreach (var player in score)
        {
            if (player.nome == "RED")
            {
                redScore = player.Score;
                redScoreText.text = redScore.ToString();
                // With a score of 3 and 5 bars, indexes 3 and 4 are emptied.
                for (var i = player.Score; i < redBars.Length; ++i)
                    redBars[i].fillAmount = 0;
                // The clamp maps a score of 0 to marker 0 and keeps high scores inside the array.
                redBarParticles[Mathf.Clamp(player.Score - 1, 0, redBarParticles.Length - 1)].gameObject
                    .SetActive(true);
                redCrown.gameObject.SetActive(false);
            }
            else if (player.nome == "BLUE")
            {
                blueScore = player.Score;
                blueScoreText.text = blueScore.ToString();
                for (var i = player.Score; i < blueBars.Length; ++i)
                    blueBars[i].fillAmount = 0;
                blueBarParticles[Mathf.Clamp(player.Score - 1, 0, blueBarParticles.Length - 1)].gameObject
                    .SetActive(true);
                blueCrown.gameObject.SetActive(false);
            }
        }
    }

    public IEnumerator Animate(List<Giocatore> score)
    {
        // Both players must be present; Find returns null for a missing name, and the comparison
        // below then throws.
        var redSc = score.Find((x) => x.nome == "RED");
        var blueSc = score.Find((x) => x.nome == "BLUE");
        var isRedWinner = redSc.Score > blueSc.Score;
        var isBlueWinner = blueSc.Score > redSc.Score;
        var isDraw = !isRedWinner && !isBlueWinner;

        // The gain is taken before the stored totals are overwritten. Example: stored 2, new 3,
        // gain 1.
        var redScoreDiff = redSc.Score - redScore;
        var blueScoreDiff = blueSc.Score - blueScore;

        redScore = redSc.Score;
        blueScore = blueSc.Score;

        float bodyScaleProgress = 0;

        var redBodyStartPos = redBody.localPosition;
        var blueBodyStartPos = blueBody.localPosition;

        // In a draw, both the outward slide and the return slide use the draw curve.
        var bodyMaxScaleCurve = isDraw ? bodyScaleDrawCurve : bodyScaleCurve;

        while (bodyScaleProgress < bodyScaleTime)
        {
            bodyScaleProgress += Time.deltaTime;
            var val = bodyMaxScaleCurve.Evaluate(bodyScaleProgress / bodyScaleTime);

            redBody.localPosition = redBodyStartPos + Vector3.right * val;
            blueBody.localPosition = blueBodyStartPos + Vector3.left * val;

            yield return null;
        }

        var barDelay = scoreFillTime;

        // These equal the previously shown totals, so bars below them are drawn full immediately.
        var redStartScore = redSc.Score - redScoreDiff;
        var blueStartScore = blueSc.Score - blueScoreDiff;

        // redBars and both blue arrays are indexed by the same i, so they must be at least as long
        // as redBarParticles.
        for (int i = 0; i < redBarParticles.Length; ++i)
        {
            // A copy is needed because a for-loop variable is shared by every lambda created in
            // the loop.
            var barIndex = i;

            // Only the marker for red's newest point is handled, and only when red actually gained
            // points.
            if (redScoreDiff > 0 && redSc.Score - 1 == i)
            {
                var redSf = i == redStartScore - 1 ? 1f - redBarParticles[i].transform.localScale.x : 0f;
                // Every other red marker is hidden, and the fill sound is queued once, when j
                // reaches i.
                for (var j = 0; j < redBarParticles.Length; ++j)
                {
                    if (j != i)
                        redBarParticles[j].gameObject.SetActive(false);
                    else
                        StartCoroutine(PlayDelayedSound(fillProgressSound, delayBeforeProgress));

                    var main = redBarParticles[i].main;
                    main.playOnAwake = true;
                    // Vector3.Lerp clamps t to 0..1; with a score of 3, the marker scale becomes
                    // 0.6.
                    redBarParticles[i].transform.localScale =
                        Vector3.Lerp(Vector3.zero, Vector3.one, redSc.Score / 5f + redSf);
                }
            }

            LTDescr redTween = null;
            if (i < redStartScore)
                redBars[i].fillAmount = 1;
            else
            {
                redTween = LeanTween.value(i >= redStartScore - 1 ? 0 : 1, 1, barDelay).setOnUpdate(v =>
                {
                    // Tweens also start for bars above the new score, but this guard keeps them
                    // untouched. From 2 to 3 with 5 bars, only index 2 fills.
                    if (redSc.Score <= barIndex) return;

                    // While the bar fills, the newest marker grows in x and y inside 0.5–0.7. With
                    // a score of 3, t goes from 0.6 to 0.8, so the scale goes from 0.62 to 0.66.
                    if (redScoreDiff > 0 && redSc.Score - 1 == barIndex)
                        redBarParticles[barIndex].transform.localScale = Vector3.Lerp(new Vector3(0.5f, 0.5f, 1f),
                            new Vector3(0.7f, 0.7f, 1f), (redSc.Score / 5f) + (v * 0.2f));

                    redBars[barIndex].fillAmount = v;
                }).setEaseOutQuad();
            }

            LTDescr blueTween = null;
            if (i < blueStartScore)
                blueBars[i].fillAmount = 1;
            else
            {
                blueTween = LeanTween.value(i >= blueStartScore - 1 ? 0 : 1, 1, barDelay).setOnUpdate(v =>
                {
                    if (blueSc.Score <= barIndex) return;

                    if (blueScoreDiff > 0 && blueSc.Score - 1 == barIndex)
                        blueBarParticles[barIndex].transform.localScale = Vector3.Lerp(new Vector3(0.5f, 0.5f, 1f),
                            new Vector3(0.7f, 0.7f, 1f), (blueSc.Score / 5f) + (v * 0.2f));

                    blueBars[barIndex].fillAmount = v;
                }).setEaseOutQuad();
            }

            // The follow-up below is scheduled only when both rows started a tween at this index.
            if (redTween != null && blueTween != null)
            {
                blueTween.setDelay(redTween.passed);
                // Fires near the end of the fill. For red's newest bar, the marker then grows
                // evenly from score/5 to (score+1)/5 over 0.3 seconds; with a score of 3, that is
                // 0.6 to 0.8.
                LeanTween.delayedCall(barDelay - blueTween.passed, () =>
                {
                    if (barIndex == redSc.Score - 1)
                    {
                        LeanTween.value((redSc.Score / 5f), ((redSc.Score + 1) / 5f), 0.3f).setOnUpdate(v =>
                        {
                            redBarParticles[barIndex].transform.localScale = Vector3.one * v;
                        });
                    }

                    if (blueScoreDiff > 0 && blueSc.Score - 1 == barIndex)
                    {
                        blueBarParticles[barIndex].transform.localScale = Vector3.Lerp(new Vector3(0.5f, 0.5f, 1f),
                            new Vector3(0.7f, 0.7f, 1f), (blueSc.Score / 5f));
                        redBarParticles[barIndex].Play();
                    }
                });
            }
        }

        // The extra 0.2 seconds gives the last tweens time to finish before the crown shows.
        yield return new WaitForSeconds(barDelay + 0.2f);

        // A crown appears only for a strict leader, never in a draw. Crowns are not hidden here;
        // UpdateWithoutAnimating hides them.
        if (isRedWinner)
        {
            StartCoroutine(PlayDelayedSound(crownAppearSound, delayBeforeCrownAppear));
            // The crown scales from 0 to 1 over one second with elastic easing; the sound follows
            // its own delay.
            LeanTween.value(0, 1f, 1f).setOnUpdate(v => redCrown.localScale = Vector3.one * v).setEaseOutElastic();
        }
        else if (isBlueWinner)
        {
            StartCoroutine(PlayDelayedSound(crownAppearSound, delayBeforeCrownAppear));
            LeanTween.value(0, 1f, 1f).setOnUpdate(v => blueCrown.localScale = Vector3.one * v).setEaseOutElastic();
        }

        bodyScaleProgress = 0;

        // This mirrors the outward slide by sampling the curve backward, so the bodies return
        // along the same path.
        while (bodyScaleProgress < bodyScaleTime)
        {
            bodyScaleProgress += Time.deltaTime;
            var val = bodyMaxScaleCurve.Evaluate(1 - bodyScaleProgress / bodyScaleTime);

            redBody.localPosition = redBodyStartPos + Vector3.right * val;
            blueBody.localPosition = blueBodyStartPos + Vector3.left * val;

            yield return null;
        }
    }

    /// <summary>
    /// Running as a separate coroutine keeps the delay from holding up the caller. WaitForSeconds
    /// follows Time.timeScale.
    /// </summary>
    private IEnumerator PlayDelayedSound(AudioClip clip, float delay)
    {
        yield return new WaitForSeconds(delay);
        AudioManager.Instance.Play(clip);
    }

    public void Back()
    {
        // Deactivating the GameObject also stops any coroutines still running on this component.
        gameObject.SetActive(false);
        Tournament.instance.BackFromInterval();
    }
}
