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

        private int[] tapCounter;

        private Vector3 ropeTargetPos;

        private bool isGameRunning;
        private bool[] isPlayerMovingLeg;
        #endregion

        #region EVENTO_START
        public override void Start()
        {
            Inizializza();

            isGameRunning = true;
        }
        #endregion

        #region EVENTO_INIZIALIZZA_LIVELLO
        public override void Inizializza()
        {
            blueLegsStartingPos = new Vector2[2];
            redLegsStartingPos = new Vector2[2];

            for (int i = 0; i < 2; i++)
            {
                blueLegsStartingPos[i] = BlueLegs[i].transform.localPosition;
                redLegsStartingPos[i] = RedLegs[i].transform.localPosition;
            }

            tapCounter = new int[2];

            movingPartStartingPos = MovingParts.transform.localPosition;

            lastTimeBotTapped = 1;

            ropeTargetPos = Vector3.zero;

            isPlayerMovingLeg = new bool[2];
        }
        #endregion

        #region EVENT_UPDATE
        private void Update()
        {
            Vector3 currentPos = MovingParts.transform.localPosition;
            MovingParts.transform.localPosition = Vector3.Lerp(currentPos, ropeTargetPos, lerpDelay);
        }
        #endregion

        #region PUBLIC_FUNC
        public void PullRope(int player)
        {

            if (isGameRunning)
            {
                if (!isPlayerMovingLeg[player])
                {
                    isPlayerMovingLeg[player] = true;
                    Tutorial.Instance.StopTutorial();
                    if (player == 0)
                        MoveLegs(BlueLegs, BlueInput, player);
                    else
                        MoveLegs(RedLegs, BlueWinThreshhold, player);

                    HandleMovingPart(player);

                    if (soundManager != null && playerTapSoundEffect[player] != null)
                        base.soundManager.PlayAudioClip(playerTapSoundEffect[player]);
                }

            }
        }
        #endregion

        #region PRIVATE_FUNC

        private void EndGame(Giocatore winner)
        {
            isGameRunning = false;

            base.statoFinaleLivello = StatoFinale.Vittoria;
            playTime = Timer.gameDuration - timer;

            base.arrivo.localPosition = Arrivo.Find(x => x.owner == winner).transform.localPosition;
            base.arrivo.gameObject.SetActive(true);

            if (soundManager != null)
                base.soundManager.PlayAudioClip(winningSoundEffect);

            MelveLiaDis.Instance.SetPointsMultiplier(winner == Giocatore.Rosso ? PlayerIndex.One : PlayerIndex.Two);

            CheerEffect.Instance.Cheer(Giocatore.Rosso);
            WinEffect[(int)winner].Play();

            win.Invoke((winner == Giocatore.Rosso) ? true : false);
        }

        private void MoveLegs(GameObject[] legs, GameObject head, int index)
        {
            LeanTween.moveLocal(legs[index], head.transform.localPosition, legMovementAnimationLength).setOnComplete(() =>
                LeanTween.moveLocal(legs[index], legs == RedLegs ? redLegsStartingPos[index] : blueLegsStartingPos[index], legMovementAnimationLength).setOnComplete(() => EndSequenceEvent(index)));
        }

        private void ResetGame()
        {
            isGameRunning = true;

            for (int i = 0; i < 2; i++)
            {
                BlueLegs[i].transform.localPosition = blueLegsStartingPos[i];
                RedLegs[i].transform.localPosition = redLegsStartingPos[i];
            }

            tapCounter[0] = tapCounter[1] = 0;
            MovingParts.transform.localPosition = movingPartStartingPos;

            ropeTargetPos = Vector3.zero;
        }
        #endregion
    }
}
