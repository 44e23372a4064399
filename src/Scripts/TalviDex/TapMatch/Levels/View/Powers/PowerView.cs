/*
 * Base behaviour for a power button in a level. Each subclass takes its power's short type from
 * its own class name, looks the power up in Start, and registers itself in a static table under
 * that type. A click runs the subclass's PerformAction. If that returns false, an increase
 * animation plays and the controller's rewarded-ad pile opens, and the power type is passed only
 * when a rewarded ad is ready. Update polls ad readiness every frame, while UpdateState sets the
 * lock, add-mode and interactable state from the power.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using CalveNor.TalviDex.TapMatch.Levels.Model;
using CalveNor.TalviDex.TapMatch.Shared.Model;
using CalveNor.TalviDex.TapMatch.Shared.Model.Powers;
using CalveNor.TalviDex.TapMatch.Shared.View;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace CalveNor.TalviDex.TapMatch.Levels.View.Powers
{
    internal abstract class PowerView : MonoBehaviour
    {
        internal Power power { get; private set; }
        internal Button button { get; private set; }

        [SerializeField] private Transform availableChild;
        [SerializeField] private Transform lockedChild;
        [SerializeField] private Transform availableFreeChild;
        [SerializeField] private Transform availableValueChild;
        [SerializeField] private TMP_Text availableValueText;
        [SerializeField] private Transform availableAddChild;
        [SerializeField] private Transform availableAddNoVideoChild;
        
        /// <summary>
        /// Shared by all instances and filled in Start. A later view of the same type replaces the
        /// earlier entry.
        /// </summary>
        private static Dictionary<string, PowerView> powerViewsByShortType;
        
        private bool available => power.amount > 0;
        
        private bool forceLocked;
        
        internal bool isTutorialLevel => Level.current != null && Level.current.isTutorial;
        
        [SerializeField] internal bool tutorialRunning;
        
        [SerializeField] private Animator animator;

        [SerializeField] internal bool forceAvailable;

        // the level's view, whose level the power acts on
        [SerializeField] private protected LevelViewBase levelView;
        
        private bool showAdd;
        private bool rewardedAdReady;

        static PowerView()
        {
            powerViewsByShortType = new Dictionary<string, PowerView>();
        }

        internal abstract bool PerformAction();

        /// <summary>
        /// Unity calls Awake before Start, so the click listener is attached before power is
        /// assigned.
        /// </summary>
        internal void Awake()
        {
            button = GetComponent<Button>();
            button.onClick.AddListener(ButtonPressed);
        }

        internal static PowerView FindByShortType(string shortType)
        {
            if (powerViewsByShortType.TryGetValue(shortType, out var powerView))
            {
                return powerView;
            }
            
            return null;
        }
        
        internal static IEnumerable<PowerView> FindAll()
        {
            return powerViewsByShortType.Values;
        }

        internal void Start()
        {
            // For example, ReshufflePowerView becomes "Reshuffle". A class name that matches no
            // power makes Start throw.
            var shortType = GetType().Name.Replace(nameof(PowerView), string.Empty);
            power = Power.FindByShortType(shortType);
            if (power == null)
            {
                throw new Exception($"Power {shortType} doesn't exist");
            }

            powerViewsByShortType[shortType] = this;
            ShowValue(power.amount);
        }

        internal void Update()
        {
            showAdd = CalveNor.Shared.Ads.AdsManager.instance.IsRewardedAdReady(power.shortType);
            // Because rewardedAdReady starts false, the placeholders keep their scene state until
            // an ad first becomes ready. After that, they are toggled only when readiness changes.
            if (showAdd == rewardedAdReady) return;

            rewardedAdReady = showAdd;
            updateAdPlaceholderVisibility();
            return;

            void updateAdPlaceholderVisibility()
            {
                availableAddChild.gameObject.SetActive(showAdd);
                availableAddNoVideoChild.gameObject.SetActive(!showAdd);
            }
        }

        private protected virtual bool GetButtonIsInteractable()
        {
            return !tutorialRunning && available;
        }
        
        internal void UpdateState()
        {
            if (power == null)
            {
                return;
            }
            
            // && binds tighter than ||, so forceLocked alone locks the power. Without it, the
            // power is locked only when it is marked locked, this is not a tutorial level, and
            // forceAvailable is off.
            bool isPowerLocked = power.locked && !isTutorialLevel && !forceAvailable || forceLocked;

            lockedChild.gameObject.SetActive(isPowerLocked);
            // Add mode hides the count and shows the free/add child whenever the power is locked
            // or its amount is 0 or less.
            var addMode = isPowerLocked || !available;
            availableFreeChild.gameObject.SetActive(addMode);
            availableValueChild.gameObject.SetActive(!addMode);

            // Interactability comes only from the overridable GetButtonIsInteractable. By default
            // that checks the tutorial flag and the amount, not the lock.
            button.interactable = GetButtonIsInteractable();
        }

        /// <summary>
        /// Same steps as UpdateState, but it uses power.locked alone and ignores the tutorial
        /// level, forceAvailable and forceLocked.
        /// </summary>
        private void RealtimeUpdate()
        {
            int secondsLeft;
            var isPowerLocked = power.locked;

            lockedChild.gameObject.SetActive(isPowerLocked);
            var addMode = isPowerLocked || !available;
            availableFreeChild.gameObject.SetActive(addMode);
            availableValueChild.gameObject.SetActive(!addMode);

            button.interactable = GetButtonIsInteractable();
        }

        internal void ShowValue(int value)
        {
            // A negative value shows a fixed marker string instead of a number.
            availableValueText.text = value >= 0 ? value.ToString() : "!!!";
        }

        private void ButtonPressed()
        {
            // A false result from PerformAction is taken to mean the power could not be used. The
            // controller is searched for in the scene on each such press, and the press does
            // nothing if no controller is found.
            if (!PerformAction())
            {
                var gameManager = GameObject.FindObjectOfType<TapMatchController>();
                if (gameManager == null)
                {
                    return;
                }

                StartCoroutine(PlayIncreaseAnimationCo());
                
                if (showAdd)
                {
                    gameManager.ShowRewardedAdPile(power.shortType);
                }
                else
                {
                    gameManager.ShowRewardedAdPile();
                }
            }
        }

        internal IEnumerator PlayIncreaseAnimationCo()
        {
            animator.SetTrigger("Show");

            // The amount text refreshes one second after the Show trigger fires.
            yield return new WaitForSeconds(1f);

            ShowValue(power.amount);
        }
    }
}
