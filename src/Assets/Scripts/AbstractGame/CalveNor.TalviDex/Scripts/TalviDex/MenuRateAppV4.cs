/*
 * Runs a star-rating menu. Opening it resets every star and builds a LeanTween sequence that grows
 * stars 1 to 5 and then shrinks them from 5 back to 1. Pressing a star starts a coroutine that
 * enlarges that star and records the rating through AbstractAdsLogger and RatingManager, but only
 * while pressed is false. The coroutine then marks the user as having rated, clears the
 * games-played count, saves and closes. Ratings of 4 or 5 also go to RatingManager.OpenURL, and
 * lower ones are also tracked.
 */
using UnityEngine;
using System.Collections;
using TMPro;
using CalveNor.Shared.Models;
using CalveNor.Shared.Tracking;
using CalveNor.Shared.Tracking.AdsLogger;

using UnityEngine.UI;




namespace CalveNor.TalviDex.Menus
{
    public class MenuRateAppV4 : MenuRateAppBase
    {
        /// <summary>
        /// Seconds to wait before closing. Ratings of 3 or less wait this long once more before
        /// being recorded. With starDelay 0.1 and closeDelay 1, a 5 is recorded at 0.1 s and closes
        /// at 1.1 s, while a 2 is recorded at 1.1 s and closes at 2.1 s.
        /// </summary>
        public float closeDelay = 1;
        /// <summary>
        /// Stars are looked up one-based through GetFullStar, and Reset asks for numbers 1 to 5, so
        /// at least five entries are needed.
        /// </summary>
        public GameObject[] stars;
        /// <summary>
        /// The same curve eases both the grow and the shrink tweens.
        /// </summary>
        public AnimationCurve starAppearAnimationCurve;
        public float starAppearDuration = 0.5f;
        public float starDelay = 0.1f;
        public float starDisappearDuration = 0.5f;

        /// <summary>
        /// Set once a rating is recorded. After that, presses on this instance only animate and
        /// close.
        /// </summary>
        private bool pressed = false;

        public override void Open()
        {
            base.Open();
            // Runs after the base open so the stars start from a known state each time the menu is
            // shown.
            Reset();
        }

        public void StarPressed(int number)
        {
            // Each call starts its own coroutine, so several presses run side by side.
            StartCoroutine(StarPressedCo(number));
        }

        IEnumerator StarPressedCo(int number)
        {
            yield return new WaitForSeconds(starDelay);

            ShowStar(number);

            // Only 4 and 5 take this branch, and they record at once with no wait.
            if (number > 3 && !pressed)
            {
                pressed = true;
                AbstractAdsLogger.RegisterRate(number);
                RatingManager.instance.SaveToDatabase(number);
                RatingManager.instance.SendRate(number);
                RatingManager.instance.OpenURL(number);
                yield return new WaitForSeconds(closeDelay);
            }
            else if (number <= 3 && !pressed)
            {
                // The wait comes before the rating is recorded, so the star animation plays first.
                yield return new WaitForSeconds(closeDelay);
                pressed = true;
                AbstractAdsLogger.RegisterRate(number);
                RatingManager.instance.SaveToDatabase(number);
                RatingManager.instance.SendRate(number);
                TrackingManager.Track(RatingManager.TitleKey, RatingManager.StarPrefix + number);
                yield return new WaitForSeconds(closeDelay);
            }

           
            // Il voto è dato: non si chiede più
            User.instance.ratedApp = true;
            // Clears the games-played count along with the rated flag.
            User.instance.numberOfGamesPlayed = 0;
            User.instance.Save();
            Close();
        }

        void Reset()
        {
            // The appended steps run in the order they are added: restore the stars, grow 1 to 5,
            // then shrink 5 to 1.
            LTSeq seq = LeanTween.sequence();
            seq.append(() =>
            {
                // Cancels any running star tweens and restores each star to active, unit scale and
                // zero local position, so later tweens start from the same values.
                for (int i = 0; i < stars.Length; i++)
                {
                    GameObject star = stars[i];
                    LeanTween.cancel(star);
                    star.SetActive(true);
                    star.transform.localScale = Vector3.one;
                    star.transform.localPosition = Vector3.zero;
                }
            });
            seq.append(() =>
            {
                LTDescr cs1 = GetFullStar(1).LeanScale(new Vector3(1.1f, 1.1f, 1.1f), starAppearDuration).setEase(starAppearAnimationCurve).setOnComplete(() => { });
                LeanTween.cancel(gameObject);
            });
            seq.append(() =>
            {
                LTDescr cs1 = GetFullStar(2).LeanScale(new Vector3(1.1f, 1.1f, 1.1f), starAppearDuration).setEase(starAppearAnimationCurve).setOnComplete(() => { });
                LeanTween.cancel(gameObject);
            });
            seq.append(() =>
            {
                LTDescr cs1 = GetFullStar(3).LeanScale(new Vector3(1.1f, 1.1f, 1.1f), starAppearDuration).setEase(starAppearAnimationCurve).setOnComplete(() => { });
                LeanTween.cancel(gameObject);
            });
            seq.append(() =>
            {
                LTDescr cs1 = GetFullStar(4).LeanScale(new Vector3(1.1f, 1.1f, 1.1f), starAppearDuration).setEase(starAppearAnimationCurve).setOnComplete(() => { });
                LeanTween.cancel(gameObject);
            });
            seq.append(() =>
            {
                LTDescr cs1 = GetFullStar(5).LeanScale(new Vector3(1.1f, 1.1f, 1.1f), starAppearDuration).setEase(starAppearAnimationCurve).setOnComplete(() => { });
                LeanTween.cancel(gameObject);
            });

            seq.append(() =>
            {
                // The shrink steps go in reverse, so the last star grown is the first to shrink.
                LTDescr cs1 = GetFullStar(5).LeanScale(new Vector3(0.0f, 0.0f, 0.0f), starDisappearDuration).setEase(starAppearAnimationCurve).setOnComplete(() => { });
                LeanTween.cancel(gameObject);
            });
            seq.append(() =>
            {
                LTDescr cs1 = GetFullStar(4).LeanScale(new Vector3(0.0f, 0.0f, 0.0f), starDisappearDuration).setEase(starAppearAnimationCurve).setOnComplete(() => { });
                LeanTween.cancel(gameObject);
            });
            seq.append(() =>
            {
                LTDescr cs1 = GetFullStar(3).LeanScale(new Vector3(0.0f, 0.0f, 0.0f), starDisappearDuration).setEase(starAppearAnimationCurve).setOnComplete(() => { });
                LeanTween.cancel(gameObject);
            });
            seq.append(() =>
            {
                LTDescr cs1 = GetFullStar(2).LeanScale(new Vector3(0.0f, 0.0f, 0.0f), starDisappearDuration).setEase(starAppearAnimationCurve).setOnComplete(() => { });
                LeanTween.cancel(gameObject);
            });
            seq.append(() =>
            {
                LTDescr cs1 = GetFullStar(1).LeanScale(new Vector3(0.0f, 0.0f, 0.0f), starDisappearDuration).setEase(starAppearAnimationCurve).setOnComplete(() => { });
                LeanTween.cancel(gameObject);
            });
        }

        void ShowStar(int number)
        {
            // Grows the pressed star to 1.1 scale on the appear curve. It does not change the
            // other stars.
            LeanTween.scale(GetFullStar(number), new Vector3(1.1f, 1.1f, 1.1f), starAppearDuration).setEase(starAppearAnimationCurve);
        }
        void HideStar(int number)
        {
            LeanTween.scale(GetFullStar(number), new Vector3(0.0f, 0.0f, 0.0f), starDisappearDuration).setEase(starAppearAnimationCurve);
        }

        GameObject GetFullStar(int number)
        {
            // Converts the one-based number to an array index, so 1 gives stars[0]. A number of 0
            // or above stars.Length throws IndexOutOfRangeException.
            int n = number - 1;
            return stars[n];
        }
    }
}
