/*
 * Base for a tutorial made of numbered step objects under it. The steps are collected once in
 * Awake and then shown, hidden, faded or pointed at by step number. Subclasses implement Register
 * and Activate. The parent TutorialsView calls them and owns input routing, so requesting
 * activation and finishing both go through it. The coroutines here only wait a fixed time or one
 * frame, and fading out closes the whole tutorial.
 */
namespace CalveNor.TalviDex.TapMatch.Tutorials
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using UnityEngine;
    using UnityEngine.UI;
    using CalveNor.TalviDex.TapMatch.Shared.View;

    abstract class TutorialView : MonoBehaviour
    {
        private protected static readonly string POINTER_POINT = "PointerPoint";
        private protected static readonly string POINTER_DRAG_UP = "PointerDragUp";
        private protected static readonly string POINTER_DRAG_DOWN = "PointerDragDown";
        private protected static readonly string POINTER_DRAG_LEFT = "PointerDragLeft";
        private protected static readonly string POINTER_DRAG_RIGHT = "PointerDragRight";

        /// <summary>
        /// Keyed by StepNumber. Every helper below indexes it directly, so a step number that was
        /// never registered throws KeyNotFoundException.
        /// </summary>
        private protected Dictionary<int, TutorialStepView> tutorialSteps;

        /// <summary>
        /// Looked up on the parent at each access, so the tutorial must stay a direct child of the
        /// TutorialsView object.
        /// </summary>
        private protected TutorialsView tutorialsView => transform.parent.GetComponent<TutorialsView>();

        private protected virtual void Awake()
        {
            tutorialSteps = new Dictionary<int, TutorialStepView>();
            // GetComponentsInChildren skips inactive children by default, so steps already
            // inactive at this point are not registered. Two steps with the same number make Add
            // throw.
            Array.ForEach(GetComponentsInChildren<TutorialStepView>(), tutorialStepView => tutorialSteps.Add(tutorialStepView.StepNumber, tutorialStepView));
        }

        internal abstract void Register();
        internal abstract void Activate();

        internal void RequestActivation()
        {
            tutorialsView.RequestActivation(this);
        }

        private protected void DeactivateAllSteps()
        {
            foreach (TutorialStepView tutorialStepView in tutorialSteps.Values)
            {
                tutorialStepView.gameObject.SetActive(false);
            }
        }

        private protected void DeactivateStep(int stepNumber)
        {
            tutorialSteps[stepNumber].gameObject.SetActive(false);
        }

        private protected TutorialStepView ActivateStep(int stepNumber)
        {
            TutorialStepView tutorialStepView = tutorialSteps[stepNumber];
            tutorialStepView.gameObject.SetActive(true);

            return tutorialStepView;
        }

        private protected IEnumerator FadeInStepCo(int stepNumber)
        {
            yield return new WaitForSeconds(0.4f);
        }

        private protected virtual void OnStepActivated(int stepNumber, TutorialStepView tutorialStepView) { }

        /// <summary>
        /// After 0.4 seconds the step is hidden and the whole tutorial is closed, not just that
        /// step.
        /// </summary>
        private protected IEnumerator FadeOutStepCo(int stepNumber)
        {
            yield return new WaitForSeconds(0.4f);
            DeactivateStep(stepNumber);
            tutorialsView.Deactivate(this);
        }

        private protected void Done()
        {
            tutorialsView.Deactivate(this);
        }

        private protected IEnumerator TapToContinueCo()
        {
            yield return null;
        }

        private protected void PointTo(int stepNumber, Vector3 position)
        {
            TutorialStepView tutorialStepView = tutorialSteps[stepNumber];
            AnimationController pointerAnimationController = tutorialStepView.PointerAnimationController;
            pointerAnimationController.PlayOnceDetached(POINTER_POINT, position);
        }

        /// <summary>
        /// Unlike PointTo, this leaves the pointer where it is and plays a named state, such as
        /// POINTER_DRAG_LEFT, on it.
        /// </summary>
        private protected void SetPointerAnimation(int stepNumber, string animationStepName)
        {
            TutorialStepView tutorialStepView = tutorialSteps[stepNumber];
            AnimationController pointerAnimationController = tutorialStepView.PointerAnimationController;
            pointerAnimationController.PlayLoopedAnimation(animationStepName);
        }
    }

}
