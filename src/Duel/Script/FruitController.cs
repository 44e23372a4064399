/*
 * Splits a fruit into a top and a bottom half when a blade hits it. A cut picks a target offset
 * for its side, disables the collider and starts a timed animation that Update drives each frame.
 * The halves and their shadows ease out to opposite offsets along _cutAnimationCurve. Every step
 * of 1/_cutAnimationSpeed seconds, the direction and the rotation flip, until
 * _cutDelayAfterBladeImpact has been used up.
 */
using UnityEngine;

namespace CalveNor.TalviDex.Duell
{
    public partial class FruitController : MonoBehaviour, ICuttableItem
    {
        #region Editor variables

        [Header("Initial Settings")]
        [SerializeField]
        private FruitType _fruitType;

        [Header("References")]
        [SerializeField]
        private Transform _fruitTop;
        [SerializeField]
        private Transform _fruitTopShadow;
        [SerializeField]
        private Transform _fruitBottom;
        [SerializeField]
        private Transform _fruitBottomShadow;
        [SerializeField]
        private Collider2D _fruitCollider;

        [Header("Animation Settings")]
        [SerializeField]
        private float _cutAnimationSpeed;
        [SerializeField]
        private AnimationCurve _cutAnimationCurve;
        [Header("Cut Left Position")]
        [SerializeField]
        private Vector2 _cutLeftPositionMinRange;
        [SerializeField]
        private Vector2 _cutLeftPositionMaxRange;
        [Header("Cut Right Position")]
        [SerializeField]
        private Vector2 _cutRightPositionMinRange;
        [SerializeField]
        private Vector2 _cutRightPositionMaxRange;
        [Header("Cut Rotation")]
        [SerializeField]
        private float _cutRotationForce;
        [Header("Cut Delay")]
        [SerializeField]
        private float _cutDelayAfterBladeImpact;
        #endregion

        #region Private variables

        /// <summary>
        /// Offset of the top half at the end of a step; the bottom half uses its negation.
        /// </summary>
        private Vector3 _cutPosition;
        private Vector3 _initialPosition;
        private Vector3 _initialRotation;
        /// <summary>
        /// Local offset of the top shadow from the top half, captured in Start and applied to both
        /// shadows.
        /// </summary>
        private Vector3 _shadowPositionOffset;
        private bool _startedCutAnimation;
        private float _animationTimer;
        /// <summary>
        /// Remaining animation time, reduced by one step at each flip; the animation stops once it
        /// reaches zero or less.
        /// </summary>
        private float _cutTimer;
        private float _animationStep;

        #endregion

        #region Unity methods
        private void Start()
        {
            _initialPosition = transform.position;
            _initialRotation = transform.localEulerAngles;
            _shadowPositionOffset = _fruitTopShadow.localPosition - _fruitTop.localPosition;
        }
        private void Update()
        {
            if (_startedCutAnimation)
                UpdateCutAnimation();
        }
        #endregion

        #region Public methods

        /// <summary>
        /// Left and right cuts differ only in the range that GetPointBetween picks _cutPosition
        /// from.
        /// </summary>
        public void CutByBladeFromLeftDirection()
        {
            _cutPosition = GetPointBetween(_cutLeftPositionMinRange, _cutLeftPositionMaxRange);
            StartCutAnimation();
        }

        public void CutByBladeFromRightDirection()
        {
            _cutPosition = GetPointBetween(_cutRightPositionMinRange, _cutRightPositionMaxRange);
            StartCutAnimation();
        }

        public FruitType GetFruitType()
        {
            return _fruitType;
        }

        #endregion

        #region Private methods

        /// <summary>
        /// The collider is disabled first, so 2D raycasts and contacts stop reaching the fruit
        /// while it splits.
        /// </summary>
        private void StartCutAnimation()
        {
            _fruitCollider.enabled = false;
            _startedCutAnimation = true;
            _animationTimer = 0f;
            _cutTimer = _cutDelayAfterBladeImpact;
            // A speed of zero makes the step infinite, so no flip occurs and _startedCutAnimation
            // stays true.
            _animationStep = 1/_cutAnimationSpeed;
        }

        private void UpdateCutAnimation()
        {
            // Example: speed 2 gives a 0.5 s step, and a delay of 1 sets _cutTimer to 1; after two
            // flips it reaches 0 and the animation stops. The flip writes to the serialized
            // _cutRotationForce itself, so its sign carries into the next cut.
            if(_animationTimer >= _animationStep)
            {
                _animationTimer = 0;
                _cutPosition *= -1;
                _cutRotationForce *= -1;
                _cutTimer -= _animationStep;
            }

            // All five lerps use the same curve value of the step's elapsed fraction, so the
            // halves and shadows move together; after each flip that fraction restarts at 0,
            // heading toward the mirrored offset.
            _fruitTop.localPosition = Vector3.Lerp(Vector3.zero, _cutPosition, _cutAnimationCurve.Evaluate(_animationTimer / _animationStep));
            _fruitTop.localEulerAngles = Vector3.Lerp(_initialRotation, new Vector3(_initialRotation.x, _initialRotation.y, _initialRotation.z + _cutRotationForce), _cutAnimationCurve.Evaluate(_animationTimer / _animationStep));
            _fruitTopShadow.localPosition = Vector3.Lerp(-_shadowPositionOffset, _cutPosition - _shadowPositionOffset, _cutAnimationCurve.Evaluate(_animationTimer / _animationStep));
            _fruitBottomShadow.localPosition = Vector3.Lerp(-_shadowPositionOffset, -_cutPosition - _shadowPositionOffset, _cutAnimationCurve.Evaluate(_animationTimer / _animationStep));
            _fruitBottom.localPosition = Vector3.Lerp(Vector3.zero, -_cutPosition, _cutAnimationCurve.Evaluate(_animationTimer / _animationStep));

            // The stop is checked before the timer advances, so the pose for the last flip is
            // still drawn in that frame.
            if (_cutTimer <= 0f)
                _startedCutAnimation = false;

            _animationTimer += Time.deltaTime;
        }

        #endregion

    }
}
