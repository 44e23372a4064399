/*
 * Moves a saber from wherever it is back to a fixed pivot's position and rotation over several
 * frames, then raises OnCompleted. StartAnimation records the starting pose and arms the
 * animation. The owner must then call UpdateAnimation every frame; it does nothing until armed.
 * One progress value, driven by an acceleration curve, feeds separate position and rotation
 * curves, so the two can ease differently.
 */
using System;
using UnityEngine;

namespace CalveNor.TalviDex.Duell
{
    [Serializable]
    public class SaberResetAnimation
    {
        [SerializeField, Header("Initial saber transform to reset")]
        private Transform _saberInitialPivot;

        [SerializeField, Header("Speed of saber movement")]
        private float _saberMovementSpeed;

        [SerializeField]
        private AnimationCurve _movementAccelerationCurve;

        [SerializeField]
        private AnimationCurve _movementPositionCurve;

        [SerializeField]
        private AnimationCurve _movementRotationCurve;

        private Transform _saberTransform;

        private Vector3 _saberCurrentPosition;
        private Quaternion _saberCurrentRotation;

        private float _movementStep;
        private float _accelerationStep;

        private bool _startAnimation = false;

        public Action OnCompleted;

        public void StartAnimation(Transform saberTransform)
        {
            _saberTransform = saberTransform;

            _saberCurrentPosition = _saberTransform.transform.position;
            _saberCurrentRotation = _saberTransform.transform.rotation;

            _startAnimation = true;
        }

        public void UpdateAnimation()
        {
            if (!_startAnimation) return;

            var currentDistance = Vector3.Distance(_saberTransform.position, _saberInitialPivot.position);
            var fullDistance = Vector3.Distance(_saberCurrentPosition, _saberInitialPivot.position);

            // Progress is read before the step advances, so the first frame evaluates the curve at
            // zero. It is clamped to 0..1, and completion fires once the acceleration curve
            // reaches 1.
            _movementStep = Mathf.Clamp01(_movementAccelerationCurve.Evaluate(_accelerationStep));
            _accelerationStep += Time.deltaTime * _saberMovementSpeed;

            _saberTransform.position = Vector3.Lerp(_saberCurrentPosition,
                _saberInitialPivot.position, _movementPositionCurve.Evaluate(_movementStep));
            _saberTransform.rotation = Quaternion.Lerp(_saberCurrentRotation,
                _saberInitialPivot.rotation, _movementRotationCurve.Evaluate(_movementStep));

            if (_movementStep >= 1f)
            {
                Completed();
            }
        }

        private void Completed()
        {
            // Clearing both steps lets a later StartAnimation play again from the start pose.
            _accelerationStep = 0f;
            _movementStep = 0f;
            _startAnimation = false;

            OnCompleted?.Invoke();
        }
    }
}
