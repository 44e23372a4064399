using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class TournamentResult : MonoBehaviour
{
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
    private bool valuesSet;
    private Vector3 redFinalScale;
    private Vector3 redInitialPosition;
    private Vector3 blueFinalScale;
    private Vector3 blueInitialPosition;
    private Vector3 crownPosition;

    private void StoreValues()
    {

    }

    public void ResetResult()
    {

    }

    public void UpdateResult(List<Giocatore> score)
    {

    }

    private IEnumerator ResultAnimation(List<Giocatore> score)
    {
        return null;
    }

    private IEnumerator ScoreAnimation(List<Giocatore> score)
    {
        return null;
    }

    private IEnumerator TrophyAnimation(Giocatore winner)
    {
        return null;
    }

    private IEnumerator PlayDelayedSound(AudioClip clip, float delay)
    {
        return null;
    }

    public void StartNewTournament()
    {

    }

    public void ReturnToMainMenu()
    {

    }
}
