using UnityEngine;

namespace Shared.Extensions
{
    internal static class AnimatorExtensions
    {
        /// <summary>
        /// The animator is in the state of that name and has not reached its end yet
        /// </summary>
        internal static bool AnimationPlaying(this Animator animator, string stateName)
        {
            // Reads layer 0 only. normalizedTime passes 1 on loops, so a looping state counts as
            // finished after one cycle.
            var info = animator.GetCurrentAnimatorStateInfo(0);
            return info.IsName(stateName) && info.normalizedTime < 1f;
        }
    }
}
