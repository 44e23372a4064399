using UnityEngine;

namespace CalveNor.Shared.Views
{
    internal partial class PopupView
    {
        /// <summary>
        /// How long the wrapper's current animation lasts in real time, at the animator's speed
        /// </summary>
        private protected float GetUnscaledAnimationLength()
        {
            var length = wrapperAnimator.GetCurrentAnimatorStateInfo(0).length;
            // A 1 s state at speed 2 lasts 0.5 s. At speed 0 or below, the raw length is returned
            // instead of dividing.
            return wrapperAnimator.speed > 0f ? length / wrapperAnimator.speed : length;
        }
    }
}
