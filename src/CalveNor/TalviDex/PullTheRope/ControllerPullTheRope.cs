/*
 * Runs a two-player tug-of-war round. Each accepted tap, whether from a player or from the CPU via
 * Update for Blue, sends one leg out and back and pushes a shared rope target up for Blue or down
 * for Red. Update eases the rope assembly toward that target every frame and ends the round when
 * the flag passes either threshold. Inizializza allocates the per-player arrays, so it must run
 * before PullRope. After a round win the point is awarded and, unless the match is won, ResetGame
 * restores positions and counters after a delay.
 */
namespace CalveNor.TalviDex.PullTheRope
{
    using UnityEngine;

    public class ControllerPullTheRope : ControllerLivello
    {
        #region SERIALIZE FIELD
        [SerializeField]
        private float yMovePerTap;
        [SerializeField, Range(0, 1)]
        private float lerpDelay;
        [SerializeField]
        private float maxDistanceBetweenHeadAndLegs;
        [SerializeField]
        private float legMovementValue;
        [SerializeField]
        private float legMovementAnimationLength;
        [SerializeField]
        private float delayAfterRoundWin;
        [SerializeField]
        private int maxScore;
        [SerializeField]
        private AudioClip winningSoundEffect;
        [SerializeField]
        private AudioClip[] playerTapSoundEffect;
        /// <summary>
        /// Sampled with tap progress from 0 to 1, so later taps in a round can pull harder than
        /// early ones.
        /// </summary>
        [SerializeField]
        private AnimationCurve yMovementIncreaseRatio;
        [SerializeField]
        private int increaseYForHowManyTaps;
        [SerializeField]
        private GameObject BlueWinThreshhold;
        [SerializeField]
        private GameObject RedWinThreshhold;
        [SerializeField]
        private GameObject BlueInput;
        [SerializeField]
        private GameObject[] BlueLegs;
        [SerializeField]
        private GameObject[] RedLegs;
        [SerializeField]
        private ParticleSystem[] SweatEffect;
        /// <summary>
        /// Indexed by the winner's Giocatore value cast to int.
        /// </summary>
        [SerializeField]
        private ParticleSystem[] WinEffect;
        [SerializeField]
        private GameObject Flash;
        [SerializeField]
        private GameObject[] Players;
        [SerializeField]
        private GameObject MovingParts;
        [SerializeField]
        private GameObject RopeFlag;
        #endregion

        #region PRIVATE FIELD
        private Vector2 movingPartStartingPos;

        private Vector2[] blueLegsStartingPos;
        private Vector2[] redLegsStartingPos;

        private float lastTimeBotTapped;
        private float delayUntilNextTap;

        /// <summary>
        /// Taps per player this round (0 Blue, 1 Red); ResetGame clears it so the pull strength
        /// curve restarts.
        /// </summary>
        private int[] tapCounter;

        /// <summary>
        /// Where Update eases MovingParts toward. Taps add to it, and ResetGame sets it back to
        /// zero.
        /// </summary>
        private Vector3 ropeTargetPos;

        private bool isGameRunning;
        /// <summary>
        /// True while that player's leg animation is running. PullRope ignores the player's taps
        /// until EndSequenceEvent clears it.
        /// </summary>
        private bool[] isPlayerMovingLeg;
        #endregion

        #region EVENTO_START
        public override void Start()
        {
            base.Start();

            isGameRunning = true;
        }
        #endregion

        #region EVENTO_INIZIALIZZA_LIVELLO
        public override void Inizializza()
        {
            base.Inizializza();
            punteggioPerVincere = maxScore;

            blueLegsStartingPos = new Vector2[2];
            redLegsStartingPos = new Vector2[2];

            // Exactly two legs per side are read, one per player index.
            for (int i = 0; i < 2; i++)
            {
                blueLegsStartingPos[i] = BlueLegs[i].transform.localPosition;
                redLegsStartingPos[i] = RedLegs[i].transform.localPosition;
            }

            tapCounter = new int[2];

            movingPartStartingPos = MovingParts.transform.localPosition;

            // With delayUntilNextTap still 0, the bot's first pull comes once Time.time reaches 1
            // second.
            lastTimeBotTapped = 1;

            ropeTargetPos = Vector3.zero;

            isPlayerMovingLeg = new bool[2];
        }
        #endregion

        #region EVENT_UPDATE
        private void Update()
        {
            Vector3 currentPos = MovingParts.transform.localPosition;
            // Runs before the game-running check, so the rope keeps settling after a round ends.
            MovingParts.transform.localPosition = Vector3.Lerp(currentPos, ropeTargetPos, lerpDelay);

            if (!isGameRunning) return;

            // La bandierina della corda oltre la soglia di un lato: il round è di quel lato (il Blu tira verso l'alto)
            if (RopeFlag.transform.position.y >= BlueWinThreshhold.transform.position.y)
                EndGame(Giocatore.Blu);
            else if (RopeFlag.transform.position.y <= RedWinThreshhold.transform.position.y)
                EndGame(Giocatore.Rosso);
            // Il bot (il Blu) tira al suo ritmo: più è difficile, più spesso, fino al passo delle gambe
            else if (CPU && Time.time - lastTimeBotTapped >= delayUntilNextTap)
            {
                lastTimeBotTapped = Time.time;
                // With legMovementAnimationLength 0.25 and difficoltaCalcolata 1, the delay is 0.5
                // s, one full out-and-back leg cycle. At difficulty 2 it is 0.25 s, but taps
                // during a leg cycle are ignored.
                delayUntilNextTap = 2 * legMovementAnimationLength / difficoltaCalcolata;
                PullRope(0);
            }
        }
        #endregion

        #region PUBLIC_FUNC
        public void PullRope(int player)
        {

            if (isGameRunning)
            {
                // Limits each player to one pull per leg cycle, however fast they tap.
                if (!isPlayerMovingLeg[player])
                {
                    isPlayerMovingLeg[player] = true;
                    if (player == 0)
                        MoveLegs(BlueLegs, BlueInput, player);
                    else
                        MoveLegs(RedLegs, BlueWinThreshhold, player);

                    HandleMovingPart(player);

                    // The tap sound is indexed by player, so the array needs an entry for both 0
                    // and 1.
                    if (AudioManager.Instance != null && playerTapSoundEffect[player] != null)
                        AudioManager.Instance.Play(playerTapSoundEffect[player]);
                }

            }
        }
        #endregion

        #region PRIVATE_FUNC

        private void EndGame(Giocatore winner)
        {
            // Blocks further pulls and threshold checks until ResetGame runs.
            isGameRunning = false;

            if (AudioManager.Instance != null)
                AudioManager.Instance.Play(winningSoundEffect);

            WinEffect[(int)winner].Play();

            // Il punto del round; se non è la vittoria, dopo delayAfterRoundWin si riparte dal centro
            if (!AumentaPunteggioGiocatore(winner, 1, true, null, delayAfterRoundWin))
                Invoke(nameof(ResetGame), delayAfterRoundWin);
        }

        /// <summary>
        /// Ogni tocco di un giocatore (0 il Blu, 1 il Rosso) sposta la corda verso di lui: di più man mano che i tocchi
        /// del round crescono, fino a increaseYForHowManyTaps tocchi
        /// </summary>
        private void HandleMovingPart(int player)
        {
            tapCounter[player]++;
            // With increaseYForHowManyTaps 10, the third tap samples the curve at 0.3. From the
            // tenth tap on it always samples at 1.
            float ratio = yMovementIncreaseRatio.Evaluate(Mathf.Min(tapCounter[player], increaseYForHowManyTaps) / (float)increaseYForHowManyTaps);
            ropeTargetPos += (player == 0 ? Vector3.up : Vector3.down) * yMovePerTap * ratio;
        }

        /// <summary>
        /// La gamba è tornata al suo posto: il giocatore può tirare di nuovo
        /// </summary>
        private void EndSequenceEvent(int index)
        {
            isPlayerMovingLeg[index] = false;
        }

        private void MoveLegs(GameObject[] legs, GameObject head, int index)
        {
            // Moves the player's leg to the given object's position, then back to its stored
            // start, and only then frees the player to pull again.
            LeanTween.moveLocal(legs[index], head.transform.localPosition, legMovementAnimationLength).setOnComplete(() =>
                LeanTween.moveLocal(legs[index], legs == RedLegs ? redLegsStartingPos[index] : blueLegsStartingPos[index], legMovementAnimationLength).setOnComplete(() => EndSequenceEvent(index)));
        }

        private void ResetGame()
        {
            isGameRunning = true;

            for (int i = 0; i < 2; i++)
            {
                // Snaps the legs home, because an interrupted tween may have left them mid-stride.
                BlueLegs[i].transform.localPosition = blueLegsStartingPos[i];
                RedLegs[i].transform.localPosition = redLegsStartingPos[i];
            }

            tapCounter[0] = tapCounter[1] = 0;
            // Snaps the rope back rather than easing it, and together with the zeroed target this
            // makes the next round start level.
            MovingParts.transform.localPosition = movingPartStartingPos;

            ropeTargetPos = Vector3.zero;
        }
        #endregion
    }
}
