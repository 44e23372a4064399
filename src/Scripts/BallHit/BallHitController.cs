/*
 * Runs the beach ball match: each frame it checks the ball's height against two goal lines, and on
 * a goal it freezes the ball, plays goal and burst effects, and gives the point to the other side.
 * If the score call does not end the match, cannon movement, the cannons and the ball are reset
 * after timeToRestartMatch real seconds. Goal checks stay off until timeToReArmCannon real seconds
 * pass. Other scripts reach the controller through the static Instance for hit effects and CPU
 * shots.
 */
using System.Collections;
using UnityEngine;
using Random = UnityEngine.Random;

namespace CalveNor.TalviDex.BallHit
{
    public class BallHitController : ControllerLivello
    {
        /// <summary>
        /// Set by the first instance to wake. Any later instance destroys its own game object, and
        /// OnDestroy clears this field.
        /// </summary>
        public static BallHitController Instance;
        
        public CannonSettings cpuPlayer;
        [Header("BeachBall interval")]
        public Vector2 interval;
        [SerializeField] private float timeToRestartMatch = 3f;
        public float timeToReArmCannon = 5f;
        public GameObject redCannon;
        public GameObject blueCannon;
        public GameObject beachBall;

        [SerializeField] private BeachBallHandler beachBallHandler;
        [SerializeField] private CannonMovementHandler cannonMovementHandler;
        /// <summary>
        /// Guards Update so each goal is scored once. It is cleared on a goal and set again only by
        /// ResetRollTimer.
        /// </summary>
        private bool canRoll = true;
        
        [SerializeField, Header("Particles")] private ParticleSystem bulletParticle;
        [SerializeField] private ParticleSystem redBulletFX;
        [SerializeField] private ParticleSystem blueBulletFX;
        [SerializeField] private ParticleSystem bluePlayerScored;
        [SerializeField] private ParticleSystem redPlayerScored;
        
        [SerializeField] private AudioClip[] bulletHitWall;
        [SerializeField] private AudioClip[] bulletHitBeachBall;
        [SerializeField] private AudioClip[] beachBallShrinkAudio;
        
        [Header("DEBUG"), Tooltip("Delay value is to the CPU to wait before take a shot")]
        [SerializeField] private Vector2 delayValue;
        public float winScreenCallbackTime;
        
        private void Awake()
        {
            if (Instance == null)
                Instance = this;
            else
                Destroy(gameObject);
        }
        /// <summary>
        /// Goal: the beach ball is past a goal line (interval.x the red one, below; interval.y the blue one, above). It stops
        /// in the net, the other player scores and, unless the match is won, the match restarts.
        /// </summary>
        private void Update()
        {
            if (!inizializzato || vinto || !canRoll) return;
            var ballHeight = beachBall.transform.position.y;
            if (ballHeight > interval.x && ballHeight < interval.y) return;

            canRoll = false;
            var isRedGoal = ballHeight <= interval.x;
            // Zeroing velocity and making the body kinematic holds the ball where it crossed,
            // until BeachBallHandler.RestartMatch makes it dynamic again.
            beachBallHandler.beachBallRigidbody.velocity = Vector2.zero;
            beachBallHandler.beachBallRigidbody.isKinematic = true;
            PlayGoalEffect(isRedGoal);
            PlayBallEffect();
            // A true result skips every reset below, so canRoll stays false and no further goals
            // are checked.
            if (AumentaPunteggioGiocatore(isRedGoal ? Giocatore.Blu : Giocatore.Rosso, 1, true, null, winScreenCallbackTime)) return;
            cannonMovementHandler.RestartMatch(timeToRestartMatch);
            StartCoroutine(RestartMatchCoroutine());
            // With the defaults of 3 and 5 seconds, goal checks resume 2 seconds after the ball is
            // reset.
            StartCoroutine(ResetRollTimer());
        }

        private void OnDestroy()
        {
            StopAllCoroutines();
            Instance = null;
        }
        
        #region REFRESH MATCH IMPLEMENTATION
        
        public IEnumerator RestartMatchCoroutine()
        {
            // Real time, so the wait still runs when Time.timeScale is zero.
            yield return new WaitForSecondsRealtime(timeToRestartMatch);
            RestartMatch();
            beachBallHandler.RestartMatch();
        }

        public void RestartMatch()
        {
            // The cannons refresh 0.25 s after this call, so they refresh after the ball reset
            // that follows it in RestartMatchCoroutine.
            LeanTween.delayedCall(0.25f, () =>
            {
                redCannon.GetComponent<CannonSettings>().RefreshMatch();
                blueCannon.GetComponent<CannonSettings>().RefreshMatch();
            });
        }

        #endregion

        #region BULLET & BEACH BALL

        public void PlayBulletEffects(bool isWall)
        {
            // Play hit effect
            var hitClips = (isWall) ? bulletHitWall : bulletHitBeachBall;
            // Random.Range with ints excludes the upper bound, so the index is always in range,
            // but an empty clip array throws here.
            var hitRandAudio = hitClips [Random.Range(0, hitClips.Length)];
            AudioManager.Instance?.Play (hitRandAudio);
            // The particle spawns at the ball's position whether a wall or the ball was hit.
            Instantiate(bulletParticle, beachBall.transform.position, bulletParticle.gameObject.transform.rotation);
        }

        public void PlayGoalEffect(bool isRedGoal)
        {
            if (isRedGoal)
                bluePlayerScored.Play();
            else
                redPlayerScored.Play();
        }

        public void PlayBallEffect()
        {
            var shrinkRandAudio = beachBallShrinkAudio [Random.Range(0, beachBallShrinkAudio.Length)];
            // The shrink clip plays at a random volume between 0.3 and 0.6.
            AudioManager.Instance?.Play(shrinkRandAudio, volume: Random.Range(0.3f, 0.6f));
            Instantiate(redBulletFX, beachBall.transform.position, redBulletFX.gameObject.transform.rotation);
        }

        #endregion
        
        #region USED BY CPU ONLY

        /// <summary>
        /// offAngle takes priority over missing. A missing shot calls the same BotShootingCall as
        /// offAngle, only after _delay seconds.
        /// </summary>
        public void cpuConfig(bool offAngle, bool missing, float _delay)
        {
            if (offAngle)
                cpuPlayer.BotShootingCall();
            else if (!missing)
                cpuPlayer.Shoot();
            else {
                StartCoroutine(MissingShotDelay(_delay));
            }
        }
        
        private IEnumerator MissingShotDelay(float delayTime)
        {
            // Scaled time, unlike the real-time waits in the match reset, so this delay stretches
            // or stops with Time.timeScale.
            yield return new WaitForSeconds(delayTime);
            cpuPlayer.BotShootingCall();
        }
        
        #endregion

        private IEnumerator ResetRollTimer()
        {
            yield return new WaitForSecondsRealtime(timeToReArmCannon);
            canRoll = true;
        }
    }
}
