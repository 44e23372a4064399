using System;
using System.Collections.Generic;
using UnityEngine;

namespace CalveNor.TalviDex.TapMatch.Tutorials
{
    /// <summary>
    /// The tutorials' prefabs, on the game's prefab
    /// </summary>
    internal class TutorialBuilder : MonoBehaviour
    {
        [SerializeField] internal TutorialContainerView tutorialContainer2x2Prefab;

        internal static TutorialBuilder Get()
        {
            return FindObjectOfType<TutorialBuilder>();
        }
    }

    /// <summary>
    /// A tutorial's screen over the level: its pages, one after the other
    /// </summary>
    internal class TutorialContainerView : MonoBehaviour
    {
        internal bool BackgroundGradientEnabled { get; set; } = true;

        internal readonly Queue<TutorialPage> pages = new Queue<TutorialPage>();

        internal void AddPage(TutorialPage page)
        {
            pages.Enqueue(page);
        }
    }

    /// <summary>
    /// A page of a tutorial, for the tutorial that shows it
    /// </summary>
    internal abstract class TutorialPage : IDisposable
    {
        private protected readonly TutorialView tutorialView;

        private protected TutorialPage(TutorialView tutorialView)
        {
            this.tutorialView = tutorialView;
        }

        public void Dispose()
        {
        }
    }

    // the page that enters a tutorial's level: the board and its buttons
    internal class BoardButtonsEnterLevelPageView : TutorialPage
    {
        internal BoardButtonsEnterLevelPageView(TutorialView tutorialView) : base(tutorialView)
        {
        }
    }
}
