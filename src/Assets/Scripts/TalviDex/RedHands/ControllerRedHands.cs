/*
 * Runs a two-player hand-slapping round in Unity, where one hand index attacks and the other
 * defends. GameAction sends each tap to an attack or a dodge, depending on whose turn it is.
 * StartHit timestamps the attack, and Update animates the hand forward for one _hitAnimationLength
 * and back for a second one. When the hand arrives, ActionsReview judges the dodge by how far the
 * defending hand has moved sideways, then either scores the hit or marks a miss. A miss passes the
 * turn through ChangeTurn, and when CPU is set, Blu's attacks and dodges are scheduled from random
 * delays.
 */
using UnityEngine;

namespace CalveNor.TalviDex.RedHands
{

    public class ControllerRedHands : ControllerLivello
    {

        /// <summary>
        /// Enum copies of _turn and _counterTurn, kept in step by ChangeTurn through int casts;
        /// GameAction compares taps against GiacatoreTurn.
        /// </summary>
        [HideInInspector]
        public Giocatore GiacatoreTurn, GiacatoreCounterTurn;

        /// <summary>
        /// Indices into the per-hand arrays (_hands, _handPoses, _scores and so on): _turn is the
        /// attacker and _counterTurn the defender.
        /// </summary>
        private int _turn, _counterTurn;

        private float _lastTimeHit, _lastTimeDodge;
        
        [SerializeField]
        private float _hitAnimationLength, 
            _dodgeAnimationLength,
            _disableInputAfterDodgeForSeconds, 
            _waitForSecondsAfterSuccessfulDodge,
            _inputEnableDelayAfterChangeTurn,
            _xDistanceRequiredForDodging;

        [SerializeField]
        private AudioClip _hitAudio, _dodgeAudio;
        
        [SerializeField]
        private int _finishScore, _redSpotShowAfterHowManyHits;
        
        [SerializeField]
        private Vector2 _redSpotsStartSize, _redSpotsMaxSize;

        [SerializeField]
        private float _hitEffectSize, _scaleSize;

        [SerializeField]
        private Vector2 _attackerPosOffset;
        
        [SerializeField]
        private Color _arrowColorWhenDisabled, _arrowColorWhenTurn, _arrowColorWhenTurnAndEnabled;

        [SerializeField]
        private Vector2 _attackAttemptDelay;

        [SerializeField]
        private AnimationCurve _handAttackForwardMoveCurve, 
            _handAttackReturnMoveCurve, 
            _handAttackScaleForwardScaleUpCurve, 
            _handAttackScaleForwardScaleDownCurve,
            _handAttackScaleReturnScaleUpCurve, 
            _handAttackScaleReturnScaleDownCurve,
            _shadowRotationForwardCurve, 
            _shadowRotationReturnCurve,
            _handDodgeCurve;

        /// <summary>
        /// Sara' scelto in modo random il secondo per il quale il cpu schiva
        /// </summary>
        [SerializeField]
        private Vector2[] _randomDodgeTimeRange;

        [SerializeField, LineHorizontalStackable]
        private bool inspector_lineaOrizzontale_27;
        
        /// <summary>
        /// Per-index counters: _scores grows only for the attacker on a landed hit, and
        /// _timesGotHit only for the defender, which drives the red spot size.
        /// </summary>
        private int[] _scores, _timesGotHit;
        
        [SerializeField, Space]
        private Transform[] _handPoses, _handOutsideScreenPoses;
        
        [SerializeField]
        private GameObject[] _hands, _handShadows, _handRedSpots;

        [SerializeField]
        private GameObject _touchCanvas;

        [SerializeField]
        private GameObject[] _touchInputs;

        [SerializeField]
        private Camera _gameCamera;

        [SerializeField]
        private GameObject[] _turnIndicators;

        [SerializeField]
        private GameObject _hitPrefab;

        [SerializeField, Space, Header("Editor only"), ReadOnly]
        private Vector2 _easyDifficulty;

        [SerializeField, ReadOnly]
        private Vector2 _mediumDifficulty, _hardDifficulty;

        private float _tapTime;

        /// <summary>
        /// _isHitDone switches Update from the forward leg to the return leg once the arrival has
        /// been judged.
        /// </summary>
        private bool _isHitDone,
            _isHitStarted, _isDodging;

        private Vector2 _redSpotChangeStepValue;

        private float _dodgeSuccessPercentage;

        private Tween _dodgeTween;

        private float _randomDodgeTime;
        
        private bool _cpuHasDodgeCharged, _turnChanging, _initalized;

        /// <summary>
        /// _actionStarted means an arrival check is still pending at reviewActionTime; _wrongDodge
        /// marks a dodge made with no attack in flight.
        /// </summary>
        private bool _actionStarted, _wrongDodge;
        
        private bool _hit, _miss;
        
        private float reviewActionTime;
        
        private bool[] _isTheArrowUpdated;
        private Tween _cameraColorTween;
        private float _changeTurnAnimationDuration;
        /// <summary>
        /// Draws a new random delay on every read, so each scheduled CPU attack gets its own wait.
        /// </summary>
        private float _attackDelayAi => Random.Range(_attackAttemptDelay.x, _attackAttemptDelay.y);
        
        public override void Start()
        {
            // Init runs first, so the derived step and durations exist before the base class start
            // logic runs.
            Init();
            base.Start();
        }
        
        private void Update()
        {
            if (!_initalized) return;
            ActionsReview();

            // La mano dell'attaccante va fino a quella dell'avversario e torna, crescendo mentre si alza
            if (_isHitStarted)
            {
                // t counts attack lengths since the tap, and the return leg reuses the 0..1 range
                // as t - 1. With a length of 0.5 s, 0.75 s after the tap gives t = 1.5 and u =
                // 0.5, halfway back.
                float t = (Time.time - _lastTimeHit) / _hitAnimationLength, u = Mathf.Clamp01(_isHitDone ? t - 1f : t);
                Vector3 partenza = _handPoses[_turn].position + (Vector3)_attackerPosOffset, bersaglio = _handPoses[_counterTurn].position;
                var mano = _hands[_turn].transform;
                mano.position = _isHitDone ? Vector3.LerpUnclamped(bersaglio, partenza, _handAttackReturnMoveCurve.Evaluate(u))
                    : Vector3.LerpUnclamped(partenza, bersaglio, _handAttackForwardMoveCurve.Evaluate(u));
                float scala = _isHitDone ? _handAttackScaleReturnScaleUpCurve.Evaluate(u) - _handAttackScaleReturnScaleDownCurve.Evaluate(u)
                    : _handAttackScaleForwardScaleUpCurve.Evaluate(u) - _handAttackScaleForwardScaleDownCurve.Evaluate(u);
                // A curve difference of 0 keeps scale 1 and a difference of 1 reaches _scaleSize;
                // with _scaleSize 1.3 and a difference of 0.5 the scale is 1.15.
                mano.localScale = Vector3.one * (1f + (_scaleSize - 1f) * scala);
                _handShadows[_turn].transform.localEulerAngles = new Vector3(0, 0, (_isHitDone ? _shadowRotationReturnCurve : _shadowRotationForwardCurve).Evaluate(u));
                // The animation ends after two lengths. A landed hit by a human does nothing more
                // here, so that player attacks again by tapping.
                if (t >= 2f)
                {
                    _isHitStarted = false;
                    // Schivato: il turno passa all'altro; colpito: l'attaccante ritenta
                    if (_miss) Invoke(nameof(ChangeTurn), _waitForSecondsAfterSuccessfulDodge);
                    else if (_isCpuTurn) Invoke(nameof(HitCpu), _attackDelayAi);
                }
            }

            // La CPU in difesa schiva al secondo scelto
            if (_cpuHasDodgeCharged && Time.time - _lastTimeHit >= _randomDodgeTime)
            {
                _cpuHasDodgeCharged = false;
                GameAction(GiacatoreCounterTurn);
            }

            // An arrow is lit only for the attacker while no turn change is running, with one
            // colour while an attack is in flight and another while the attacker is free to tap.
            for (int i = 0; i < _turnIndicators.Length; i++)
                _turnIndicators[i].GetComponent<SpriteRenderer>().color = i != _turn || _turnChanging ? _arrowColorWhenDisabled
                    : _isHitStarted ? _arrowColorWhenTurn : _arrowColorWhenTurnAndEnabled;
        }

        private void ActionsReview()
        {
            // Quando la mano dell'attaccante arriva: schivato o colpito
            if (!_actionStarted || Time.time < reviewActionTime) return;
            _actionStarted = false;
            CheckDodge();
            CheckHit();
        }

        public void Hit(int player)
        {
            GameAction((Giocatore)player);
        }

        public void GameAction(Giocatore player)
        {
            // Taps are ignored before Init, after the round is won and during a turn change;
            // _turnChanging is set as soon as a dodge succeeds.
            if (!_initalized || vinto || _turnChanging) return;
            if (player == GiacatoreTurn) StartHit((int)player);
            else StartDodge((int)player);
        }

        private void StartDodge(int playerNum)
        {
            // Dopo una schivata a vuoto l'input resta fermo per un po'
            if (_isDodging || (_wrongDodge && Time.time < _lastTimeDodge + _disableInputAfterDodgeForSeconds)) return;
            _wrongDodge = !_isHitStarted;
            _isDodging = true;
            _lastTimeDodge = Time.time;
            var mano = _hands[playerNum];
            Vector3 posa = _handPoses[playerNum].position, fuori = _handOutsideScreenPoses[playerNum].position;
            // LerpUnclamped lets the curve overshoot or come back; only the hand position at
            // arrival time counts, so a curve that has already returned to 0 by then scores as a
            // hit.
            _dodgeTween = LorrariaTween.Valore(mano, 0f, 1f, _dodgeAnimationLength)
                .SetOnUpdate((float t) => mano.transform.position = Vector3.LerpUnclamped(posa, fuori, _handDodgeCurve.Evaluate(t)))
                .SetOnComplete(() => _isDodging = false);
        }

        private void StartHit(int playerNum)
        {
            // A second tap during an attack is ignored, so an attack cannot restart midway.
            if (_isHitStarted) return;
            _isHitStarted = _actionStarted = true;
            _isHitDone = _hit = _miss = false;
            _lastTimeHit = Time.time;
            reviewActionTime = _lastTimeHit + _hitAnimationLength;
            // For a CPU defender, the dodge moment is chosen at attack start and then fired from
            // Update.
            if (CPU && GiacatoreCounterTurn == Giocatore.Blu) SetRandomDodgeTimer();
        }

        private void CheckGameEnd()
        {
            // Only the attacker can have scored, so only that index is checked.
            if (_scores[_turn] < _finishScore) return;
            // Cancels pending HitCpu or ChangeTurn calls so nothing runs after victory.
            CancelInvoke();
            _touchCanvas.SetActive(false);
            Vittoria(GiacatoreTurn, 1f);
        }

        private void CheckDodge()
        {
            // La mano in difesa deve essersi spostata abbastanza
            _dodgeSuccessPercentage = Mathf.Abs(_hands[_counterTurn].transform.position.x - _handPoses[_counterTurn].position.x) / _xDistanceRequiredForDodging;
            _miss = _dodgeSuccessPercentage >= 1f;
            if (!_miss) return;
            _turnChanging = true;
            AudioManager.Instance.Play(_dodgeAudio);
        }
        
        private void CheckHit()
        {
            _isHitDone = true;
            _hit = !_miss;
            if (!_hit) return;
            AudioManager.Instance.Play(_hitAudio);
            _scores[_turn]++;
            _timesGotHit[_counterTurn]++;
            AumentaPunteggioGiocatore(GiacatoreTurn, 1, false);
            var effetto = Instantiate(_hitPrefab, _hands[_counterTurn].transform.position, Quaternion.identity, transform);
            effetto.transform.localScale = Vector3.one * _hitEffectSize;
            Destroy(effetto, 1f);
            UpdateRedSpotSize();
            CameraShake();
            CheckGameEnd();
        }

        private void CameraShake()
        {
            LorrariaTween.Shake(_gameCamera.gameObject, 0.3f, 0.2f);
            // The previous colour tween is cancelled so that overlapping hits do not drive the
            // background colour at the same time.
            _cameraColorTween?.Cancella();
            var colore = _gameCamera.backgroundColor;
            _cameraColorTween = LorrariaTween.Colore(_gameCamera.gameObject, Color.red, colore, 0.3f)
                .SetOnUpdate((Color c) => _gameCamera.backgroundColor = c);
        }

        public override void Inizializza()
        {
            punteggioPerVincere = _finishScore;
            base.Inizializza();
            _scores = new int[2];
            _timesGotHit = new int[2];
            UpdateRedSpotSize();
            _touchCanvas.SetActive(true);
            // The second touch input is shown only when both players are human.
            _touchInputs[1].SetActive(!CPU);
            // Rosso attacca per primo: le mani entrano nello schermo
            _turn = 1;
            _counterTurn = 0;
            ChangeTurn();
        }

        private void Init()
        {
            // The spot grows by one step per hit after it appears, reaching the maximum size at
            // the finishing score. With start 0.2, max 1, finish 10 and show-after 2, each step is
            // 0.1. Max(1, …) avoids dividing by zero.
            _redSpotChangeStepValue = (_redSpotsMaxSize - _redSpotsStartSize) / Mathf.Max(1, _finishScore - _redSpotShowAfterHowManyHits);
            // The hands go off screen and back in two equal legs, so both legs end when input is
            // re-enabled.
            _changeTurnAnimationDuration = _inputEnableDelayAfterChangeTurn / 2f;
            _initalized = true;
        }
        
        private void UpdateRedSpotSize()
        {
            for (int i = 0; i < _handRedSpots.Length; i++)
            {
                int colpi = _timesGotHit[i] - _redSpotShowAfterHowManyHits;
                // Vector2.Min caps each axis on its own. The spot appears once the hit count
                // reaches _redSpotShowAfterHowManyHits, starting at the start size.
                var scala = Vector2.Min(_redSpotsStartSize + _redSpotChangeStepValue * Mathf.Max(colpi, 0), _redSpotsMaxSize);
                _handRedSpots[i].SetActive(colpi >= 0);
                _handRedSpots[i].transform.localScale = new Vector3(scala.x, scala.y, 1f);
            }
        }

        private bool _isCpuTurn => CPU && GiacatoreTurn == Giocatore.Blu;

        void ChangeTurn()
        {
            // Input stays blocked until the delayed call below clears this flag.
            _turnChanging = true;
            (_turn, _counterTurn) = (_counterTurn, _turn);
            GiacatoreTurn = (Giocatore)_turn;
            GiacatoreCounterTurn = (Giocatore)_counterTurn;
            // The running dodge tween is cancelled and the dodge flags are reset, so the new
            // defender starts free.
            _dodgeTween?.Cancella();
            _isDodging = _wrongDodge = _cpuHasDodgeCharged = false;
            // Le mani escono dallo schermo e tornano nei nuovi ruoli
            for (int i = 0; i < _hands.Length; i++)
            {
                var mano = _hands[i];
                // Only the new attacker's rest pose includes _attackerPosOffset, which matches the
                // starting point Update uses for the attack.
                var posa = _handPoses[i].position + (i == _turn ? (Vector3)_attackerPosOffset : Vector3.zero);
                LorrariaTween.Muovi(mano, _handOutsideScreenPoses[i].position, _changeTurnAnimationDuration)
                    .SetOnComplete(() => LorrariaTween.Muovi(mano, posa, _changeTurnAnimationDuration));
            }
            UpdateHandSortingLayer();
            LorrariaTween.DelayedCall(gameObject, () =>
            {
                _turnChanging = false;
                if (_isCpuTurn) Invoke(nameof(HitCpu), _attackDelayAi);
            }, _inputEnableDelayAfterChangeTurn);
        }

        /// <summary>
        /// impostazioneDifficolta is cast to int to pick the range, so _randomDodgeTimeRange needs
        /// one entry per difficulty value.
        /// </summary>
        private void SetRandomDodgeTimer()
        {
            var intervallo = _randomDodgeTimeRange[(int)impostazioneDifficolta];
            _randomDodgeTime = Random.Range(intervallo.x, intervallo.y);
            _cpuHasDodgeCharged = true;
        }

        private void HitCpu()
        {
            // Checks again because the turn may have changed while the Invoke was pending.
            if (_isCpuTurn) GameAction(GiacatoreTurn);
        }

        private void UpdateHandSortingLayer()
        {
            // La mano che attacca sta sopra quella che difende
            for (int i = 0; i < _hands.Length; i++) _hands[i].GetComponent<SpriteRenderer>().sortingOrder = i == _turn ? 1 : 0;
        }

        private void OnDrawGizmosSelected()
        {
        }
        
        public static void DrawLine(Vector3 p1, Vector3 p2, float width)
        {
        }
    }
}
