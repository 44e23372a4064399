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
        private Dictionary<string, Transform> fadingChildren;
        private Animator animator;

        internal void Awake()
        {
            this.fadingChildren = this.GetComponentsInChildren<Image>()
                .ToDictionary(img => img.name, img => img.transform);

            this.animator = this.GetComponentInChildren<Animator>();
        }

        private protected void ExcludeFromFading(string childName)
        {
            this.fadingChildren.Remove(childName);
        }

        internal void CrossFadeAlpha(float from, float to, float duration)
        {
            foreach (var child in this.fadingChildren)
            {
                foreach (var graphic in child.Value.GetComponentsInChildren<Graphic>())
                {
                    graphic.CrossFadeAlpha(from, 0f, true);
                    graphic.CrossFadeAlpha(to, duration, true);
                }
            }
        }

        internal IEnumerator FadeInCo()
        {
            foreach (var child in this.fadingChildren)
            {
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

        internal void PointTo(Vector3 position)
        {
            this.transform.localPosition = position;
        }

        internal void SetPointerAnimation(string animationStateName)
        {
            this.animator.Play(animationStateName);
        }
    }
}
