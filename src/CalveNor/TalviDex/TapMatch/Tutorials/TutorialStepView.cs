/*
 * Shows one tutorial step: Awake gathers named child images, which the step then shows, hides or
 * alpha-fades as a group. The fade-in and fade-out coroutines run a zero-length tween per child
 * and wait for each one through BlockRoutine, so children switch on or off one after another.
 * PointTo places the step at a view or a local position, and the animator found in Awake plays
 * pointer states.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace CalveNor.TalviDex.TapMatch.Tutorials
{
    // <summary>
    // A single step of a tutorial.
    // </summary>
    internal class TutorialStepView : MonoBehaviour
    {
        [SerializeField] internal int StepNumber = 1;
        private Dictionary<string, Transform> fadingChildren;
        private Animator animator;

        internal void Awake()
        {
            // Images sharing a name keep only the first one's transform, so duplicate names act as
            // a single fading child.
            this.fadingChildren = this.GetComponentsInChildren<Image>()
                .GroupBy(img => img.name)
                .ToDictionary(g => g.Key, g => g.First().transform);

            this.animator = this.GetComponentInChildren<Animator>();
        }

        private protected void ExcludeFromFading(string childName)
        {
            // Works only after Awake has built the dictionary; removing a name that is absent
            // changes nothing.
            this.fadingChildren.Remove(childName);
        }

        internal void CrossFadeAlpha(float from, float to, float duration)
        {
            foreach (var child in this.fadingChildren)
            {
                foreach (var graphic in child.Value.GetComponentsInChildren<Graphic>())
                {
                    // The zero-duration call snaps each graphic to the start alpha, so the fade
                    // always begins from that value and not from its current one.
                    graphic.CrossFadeAlpha(from, 0f, true);
                    graphic.CrossFadeAlpha(to, duration, true);
                }
            }
        }

        internal IEnumerator FadeInCo()
        {
            foreach (var child in this.fadingChildren)
            {
                // The tween moves the child to where it already is, so it only times the switch
                // from hidden to shown.
                yield return LeanTween.moveLocal(child.Value.gameObject,
                        child.Value.localPosition, 0)
                    .setOnStart(() => child.Value.gameObject.SetActive(false))
                    .setOnComplete(() => child.Value.gameObject.SetActive(true))
                    .setEase(LeanTweenType.linear)
                    .BlockRoutine();
            }
        }

        internal IEnumerator FadeOutCo()
        {
            foreach (var child in this.fadingChildren)
            {
                yield return LeanTween
                    .moveLocal(child.Value.gameObject, child.Value.localPosition, 0)
                    .setOnComplete(() => child.Value.gameObject.SetActive(false))
                    .setEase(LeanTweenType.linear)
                    .BlockRoutine();
            }
        }

        // the pointer's animations, on a child
        internal CalveNor.TalviDex.TapMatch.Shared.View.AnimationController PointerAnimationController => GetComponentInChildren<CalveNor.TalviDex.TapMatch.Shared.View.AnimationController>();

        // the step shows at the view it points to
        internal void PointTo(Component view)
        {
            gameObject.SetActive(true);
            // Uses world position, while the Vector3 overload sets local position and does not
            // activate the object.
            transform.position = view.transform.position;
        }

        internal void FadeOut()
        {
            StartCoroutine(FadeOutCo());
        }

        internal void PointTo(Vector3 position)
        {
            this.transform.localPosition = position;
        }

        internal void SetPointerAnimation(string animationStateName)
        {
            this.animator.Play(animationStateName);
        }
    }

    internal static class LTDescrExtensions
    {
        // a coroutine's wait for the end of the tween
        internal static IEnumerator BlockRoutine(this LTDescr tween)
        {
            // Polls once per frame until the tween is no longer among the active tweens.
            while (System.Array.IndexOf(LeanTween.getTweens(), tween) >= 0)
                yield return null;
        }
    }
}
