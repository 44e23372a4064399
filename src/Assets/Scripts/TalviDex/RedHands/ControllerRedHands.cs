using UnityEngine;

namespace CalveNor.TalviDex.RedHands
{

    public class ControllerRedHands : ControllerLivello
    {

        [HideInInspector]
        public Giocatore GiacatoreTurn, GiacatoreCounterTurn;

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

        private bool _isHitDone,
            _isHitStarted, _isDodging;

        private Vector2 _redSpotChangeStepValue;

        private float _dodgeSuccessPercentage;

        private Tween _dodgeTween;

        private float _randomDodgeTime;
        
        private bool _cpuHasDodgeCharged, _turnChanging, _initalized;

        private bool _actionStarted, _wrongDodge;
        
        private bool _hit, _miss;
        
        private float reviewActionTime;
        
        private bool[] _isTheArrowUpdated;
        private Tween _cameraColorTween;
        private float _changeTurnAnimationDuration;
        private float _attackDelayAi => 0f;
        
        public override void Start()
        {
        }
        
        private void Update()
        {
        }

        private void ActionsReview()
        {
        }

        public void Hit(int player)
        {
        }

        public void GameAction(Giocatore player)
        {
        }

        private void StartDodge(int playerNum)
        {
        }

        private void StartHit(int playerNum)
        {
        }

        private void CheckGameEnd()
        {
        }

        private void CheckDodge()
        {
        }
        
        private void CheckHit()
        {
        }

        private void CameraShake()
        {
        }

        public override void Inizializza()
        {
        }

        private void Init()
        {
        }
        
        private void UpdateRedSpotSize()
        {
        }

        private bool _isCpuTurn => false;

        void ChangeTurn()
        {
        }

        private void SetRandomDodgeTimer()
        {
        }

        private void HitCpu()
        {
        }

        private void UpdateHandSortingLayer()
        {
        }

        private void OnDrawGizmosSelected()
        {
        }
        
        public static void DrawLine(Vector3 p1, Vector3 p2, float width)
        {
        }
    }
}
