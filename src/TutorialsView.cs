/*
 * A single shared overlay for all tutorial views under it. It registers them at startup, routes
 * input to whichever one is active and hides itself when none is. The overlay starts active so
 * Awake can wire the click cover; Start then hides it and clears the input receiver.
 * RequestActivation and Deactivate bracket each tutorial.
 */
namespace CalveNor.TalviDex.TapMatch.Tutorials
{
    using System.Collections;
    using System.Collections.Generic;
    using UnityEngine;
    using UnityEngine.UI;
    using CalveNor.TalviDex.TapMatch.Shared.InputManagement;

    class TutorialsView : MonoBehaviour
    {
        internal static TutorialsView instance { get; private set; }

        private TutorialView[] tutorialViews;

        private Transform clickCoverChild;

        /// <summary>
        /// Only ever incremented. TapToContinueCo compares it against a snapshot, so its absolute
        /// value does not matter.
        /// </summary>
        private int clickCoverCounter = 0;

        internal TutorialView currentTutorialView { get; private set; }

        private protected void Awake()
        {
            instance = this;
            tutorialViews = GetComponentsInChildren<TutorialView>();
            foreach(TutorialView tutorialView in tutorialViews)
            {
                tutorialView.Register();
            }

            // Takes the first child under ClickCover/ClickCoverButtons. If that path is missing,
            // Find returns null and this line throws.
            clickCoverChild = transform.Find("ClickCover/ClickCoverButtons").GetChild(0);
            clickCoverChild.GetComponent<Button>().onClick.AddListener(ClickCoverPressed);
            gameObject.SetActive(true);
        }

        private void ClickCoverPressed()
        {
            clickCoverCounter++;
        }

        private protected void Start()
        {
            gameObject.SetActive(false);
            InputRouter.instance.SetReceiver(null);
            Debug.Log("UnregisterInput");
        }

        private protected void OnDestroy()
        {
            instance = null;
        }

        internal void RequestActivation(TutorialView tutorialView)
        {
            currentTutorialView = tutorialView;

            InputRouter.instance.SetReceiver(tutorialView);
            Debug.Log("RegisterInput");
            // activated, the tutorial routes the taps as it asks
            tutorialView.Activate();

            // The event name is built from the GameObject name, so a tutorial object named Swap
            // logs tutorial_opened_Swap.
            AnalyticsService.Instance.LogEvent("tutorial_opened_" + currentTutorialView.name);

            gameObject.SetActive(true);
        }

        internal void Deactivate(TutorialView tutorialView)
        {
            InputRouter.instance.SetReceiver(null);
            Debug.Log("UnregisterInput");

            tutorialView.gameObject.SetActive(false);
            gameObject.SetActive(false);

            currentTutorialView = null;
        }

        internal IEnumerator TapToContinueCo()
        {
            int beginningCounter = clickCoverCounter;
            // Checked once per frame against the snapshot. A press made before the snapshot does
            // not count, and any later press ends the wait.
            while (beginningCounter == clickCoverCounter)
            {
                yield return null;
            }
        }
    }
}
