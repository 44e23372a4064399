using System;
using System.Collections;
using UnityEngine;

namespace CalveNor.TalviDex.Duell
{
    /// <summary>
    /// A saber: a touch on it (DuellGameInput.OnTouch) presses it; its swing turns it about its hilt across the item in the
    /// middle, where the blade meets the item (the cut), and leaves it there until Reset brings it back to its guard with the
    /// reset animation; then it can be pressed again.
    /// </summary>
    public class SaberController : MonoBehaviour, ITouchable
    {
        #region Editor variables

        [Header("Swing")]
        [SerializeField]
        private float _swingAngle;
        [SerializeField]
        private float _swingDuration;
        [SerializeField, Tooltip("Seconds from the start of the swing to the blade meeting the item")]
        private float _cutDelay;

        [Header("Reset")]
        [SerializeField]
        private SaberResetAnimation _resetAnimation;

        #endregion

        #region Public variables

        public Action OnPressEvent;
        public Action OnCutTriggeredEvent;
        public Action OnCompletedActionEvent;

        #endregion

        #region Private variables

        private bool _ready;

        #endregion

        #region Unity methods

        private void Awake()
        {
            DuellGameInput.OnTouch += OnTouch;
            _resetAnimation.OnCompleted += () => _ready = true;
        }

        private void Update()
        {
            _resetAnimation.UpdateAnimation();
        }

        private void OnDestroy()
        {
            DuellGameInput.OnTouch -= OnTouch;
        }

        #endregion

        #region Public methods

        public void Touch()
        {
            if (_ready)
                OnPressEvent?.Invoke();
        }

        public void Reset()
        {
            _resetAnimation.StartAnimation(transform);
        }

        /// <summary>
        /// The swing, once the saber is back on guard: the cut when the blade meets the item, the completed action at its end
        /// </summary>
        public IEnumerator Swing()
        {
            while (!_ready)
                yield return null;
            _ready = false;

            bool cutTriggered = false;
            for (float time = 0f; time < _swingDuration; time += Time.deltaTime)
            {
                transform.Rotate(Vector3.forward, _swingAngle * Time.deltaTime / _swingDuration);
                if (!cutTriggered && time >= _cutDelay)
                {
                    cutTriggered = true;
                    OnCutTriggeredEvent?.Invoke();
                }
                yield return null;
            }
            OnCompletedActionEvent?.Invoke();
        }

        #endregion

        #region Private methods

        private void OnTouch(ITouchable touchable)
        {
            if (ReferenceEquals(touchable, this))
                Touch();
        }

        #endregion
    }
}
