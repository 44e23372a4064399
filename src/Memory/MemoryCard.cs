/*
 * A clickable card for a memory matching game. It flips face-up by squeezing and re-widening its x
 * scale, and it flips face-down the same way. Each finished flip is reported to the
 * MemoryController singleton through AddCard or RemoveCard. The animating and turnedBack flags
 * keep flips from overlapping or repeating, and the sorting orders are raised on show and lowered
 * on hide. JoinTable and LeaveTable are separate scale, position and rotation animations. Clicks
 * that land on UI elements are ignored.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Rendering;
using System.Linq;

namespace CalveNor.TalviDex.Memory
{
    public class MemoryCard : MonoBehaviour
    {
        /// <summary>
        /// Shadow position while the card is face-down; HideRoutine and the end of LeaveTable's
        /// right-hand path restore it.
        /// </summary>
        public static Vector2 shadowOffset = new(4.61f, -4.04f);
        /// <summary>
        /// Shadow position used once the card is face-up or moved out.
        /// </summary>
        public static Vector2 shadowOffsetAtFlipLimit = new(0, 1.5f);

        /// <summary>
        /// Cards match when they are different objects with equal ID, see IsMatchingWith.
        /// </summary>
        public int ID;
        [SerializeField] private Transform shadow;
        [SerializeField] private SpriteRenderer picture;
        [SerializeField] private GameObject front;
        [SerializeField] private GameObject back;
        [SerializeField] public SortingGroup sortingGroup;
        [SerializeField] private Transform tf;
        /// <summary>
        /// True only while ShowRoutine or HideRoutine is mid-flip; Show is ignored and Hide waits
        /// while it is set.
        /// </summary>
        private bool animating;
        /// <summary>
        /// Set at the midpoint of ShowRoutine and cleared at the midpoint of HideRoutine;
        /// IsRevealed returns it.
        /// </summary>
        private bool turnedBack;
        /// <summary>
        /// While true, OnMouseDown flips the card even without a fresh left click, tap permission
        /// or a UI check.
        /// </summary>
        [HideInInspector] public bool movedOut;
        private int UILayer;
        /// <summary>
        /// Captured once in Start so MoveOut can put the card back.
        /// </summary>
        private Vector2 originalPosition;
        // The flip (and flight) time is the controller's
        private static float cardTripTime => MemoryController.instance.cardFlipTime;

        private void Start()
        {
            // Layer index compared against raycast hits in IsPointerOverUIElement.
            UILayer = LayerMask.NameToLayer("UI");
            originalPosition = tf.localPosition;
        }

        private void Update()
        {

        }

        private void OnMouseDown()
        {
            // True when the controller is blocking taps and this card is active.
            bool waitingCondition = !MemoryController.instance.canTap && isActiveAndEnabled;
            if ((Input.GetMouseButtonDown(0) && !waitingCondition && !IsPointerOverUIElement()) || movedOut)
            {
                MemoryController.instance.PlayCardFlipAudio();

                Show();
            }
        }

        public void MoveOut()
        {
            // Clears movedOut, restores the start position, sets the face-up shadow and lifts the
            // group two sorting steps.
            movedOut = false;
            shadow.localPosition = shadowOffsetAtFlipLimit;
            tf.localPosition = originalPosition;
            sortingGroup.sortingOrder += 2;
        }

        public void JoinTable(AnimationCurve curve, float cardTripTime, float angle)
        {
            StartCoroutine(JoinTableRoutine(curve, cardTripTime, angle));
        }

        IEnumerator JoinTableRoutine(AnimationCurve curve, float cardTripTime, float angle)
        {
            float time = Time.time;
            float elapsed = 0;
            Vector2 startScale = tf.localScale;
            float startAngle = tf.localEulerAngles.z;
            // Scale follows the curve toward zero while the angle moves linearly. Clamping elapsed
            // makes the last frame land exactly on t = 1. For example, with a trip time of 0.5, t
            // is 0.5 after 0.25 s.
            while (elapsed < cardTripTime)
            {
                elapsed = Mathf.Min(Time.time - time, cardTripTime);
                float t = elapsed / cardTripTime;
                float curveValue = curve.Evaluate(t);
                Vector2 newScale = Vector2.Lerp(startScale, Vector2.zero, curveValue);
                float newAngle = Mathf.Lerp(startAngle, angle, t);
                tf.localScale = newScale;
                // The z angle is written as a world angle, although startAngle was read as a local
                // one.
                tf.eulerAngles = new Vector3(tf.eulerAngles.x, tf.eulerAngles.y, newAngle);
                yield return new WaitForEndOfFrame();
            }
        }

        public void Show()
        {
            StartCoroutine(ShowRoutine());
        }

        IEnumerator ShowRoutine(bool chosenByBot = false)
        {
            // Ignored mid-animation, when already face-up, or when the card is inactive.
            if (animating || turnedBack || !isActiveAndEnabled)
                yield break;
            // With two or more touches, it stops every coroutine on this card and clears movedOut
            // instead of flipping.
            if (Input.touchCount < 2)
                animating = true;
            else
            {
                StopAllCoroutines();
                movedOut = false;
                yield break;
            }


            // First half squeezes x from 1 to 0.1. With a flip time of 0.4 s, each half lasts 0.2
            // s.
            float time = Time.time;
            float elapsed = 0;
            Vector3 startScale = Vector3.one;
            Vector3 targetScale = new(0.1f, 1, 1);

            while (elapsed < cardTripTime / 2)
            {
                elapsed = Mathf.Min(Time.time - time, cardTripTime / 2);
                float t = elapsed / (cardTripTime / 2);
                tf.localScale = Vector3.Lerp(startScale, targetScale, t);
                yield return new WaitForEndOfFrame();
            }

            // At the edge-on midpoint the card becomes revealed. The picture goes to sorting order
            // 30 and the group rises by max(2, count - 1), so with 5 cards held it rises by 4.
            turnedBack = true;
            picture.sortingOrder = 6 + 3 * 8;
            sortingGroup.sortingOrder += Mathf.Max(2, MemoryController.instance.cards.Count - 1);
            shadow.localPosition = shadowOffsetAtFlipLimit;

            targetScale = Vector3.one;
            time = Time.time;
            elapsed = 0;
            while (elapsed < cardTripTime / 2)
            {
                elapsed = Mathf.Min(Time.time - time, cardTripTime / 2);
                float t = elapsed / (cardTripTime / 2);
                tf.localScale = Vector3.Lerp(new(0.1f, 1, 1), targetScale, t);
                yield return new WaitForEndOfFrame();
            }

            animating = false;
            // The controller receives the card only after it is fully widened again.
            MemoryController.instance.AddCard(this);
        }

        public void Hide()
        {
            StartCoroutine(HideRoutine());
        }

        IEnumerator HideRoutine()
        {
            // Waits two frames, then waits out any running flip, giving up if the controller's
            // card list empties meanwhile.
            yield return new WaitForEndOfFrame();
            yield return new WaitForEndOfFrame();
            while (animating)
            {
                yield return new WaitForEndOfFrame();
                if (MemoryController.instance.cards.Count == 0)
                    yield break;
            }

            // Nothing happens if the card is not face-up or the controller's vinto flag is set.
            if (animating || turnedBack == false || MemoryController.instance.vinto)
                yield break;
            animating = true;
            float time = Time.time;
            float elapsed = 0;
            Vector3 startScale = Vector3.one;
            Vector3 targetScale = new(0.1f, 1, 1);

            // Each half lasts 0.03 s less than in ShowRoutine, so a 0.4 s flip gives 0.17 s
            // halves. The duration is only positive when cardTripTime is above 0.06.
            while (elapsed < (cardTripTime / 2) - 0.03f)
            {
                elapsed = Mathf.Min(Time.time - time, (cardTripTime / 2) - 0.03f);
                float t = elapsed / ((cardTripTime / 2) - 0.03f);
                tf.localScale = Vector3.Lerp(startScale, targetScale, t);
                yield return new WaitForEndOfFrame();
            }

            // The picture drops to sorting order 27 and the group falls by max(2, count), using
            // the current card count.
            picture.sortingOrder = 6 + 3 * 7;
            sortingGroup.sortingOrder -= Mathf.Max(2, MemoryController.instance.cards.Count);
            turnedBack = false;
            shadow.localPosition = shadowOffset;

            targetScale = Vector3.one;
            time = Time.time;
            elapsed = 0;
            while (elapsed < (cardTripTime / 2) - 0.03f)
            {
                elapsed = Mathf.Min(Time.time - time, (cardTripTime / 2) - 0.03f);
                float t = elapsed / ((cardTripTime / 2) - 0.03f);
                tf.localScale = Vector3.Lerp(new(0.1f, 1, 1), targetScale, t);
                yield return new WaitForEndOfFrame();
            }

            animating = false;
            // Removal is reported only after the card has finished flipping down.
            MemoryController.instance.RemoveCard(this);
        }

        public int GetIndex()
        {
            // Position among siblings under the same parent transform.
            return tf.GetSiblingIndex();
        }

        public float GroupDistance(MemoryCard card)
        {
            // Compares local positions, so the distance is in the parent's space.
            return Vector2.Distance(tf.localPosition, card.tf.localPosition);
        }

        public bool IsMatchingWith(MemoryCard card)
        {
            return card != this && card.ID == ID;
        }

        public bool IsRevealed()
        {
            return turnedBack;
        }

        public string GetIconName()
        {
            // Name of the sprite currently shown, not of this object.
            return picture.sprite.name;
        }

        public void SetPicture(Sprite picture)
        {
            this.picture.sprite = picture;
        }

        public void LeaveTable(bool left, Giocatore color, Vector2 scale, Vector2 position)
        {
            StartCoroutine(LeaveTableRoutine(left, color, scale, position));
        }

        IEnumerator LeaveTableRoutine(bool left, Giocatore color, Vector2 scale, Vector2 position)
        {
            float time = Time.time;
            float elapsed = 0;
            // Starts from scale 0.1 at the local origin rather than the current transform, so the
            // card jumps there on the first frame.
            Vector2 startScale = Vector2.one / 10;
            Vector2 startPosition = new Vector2(0, 0);
            float startAngle = tf.localEulerAngles.z;
            if (left)
            {
                while (elapsed < cardTripTime / 2)
                {
                    elapsed = Mathf.Min(Time.time - time, cardTripTime / 2);
                    float t = elapsed / (cardTripTime / 2);
                    Vector2 newScale = Vector2.Lerp(startScale, scale, t);
                    Vector2 newPosition = Vector2.Lerp(startPosition, position, t);
                    // The target is -280 for Giocatore.Blu and -80 otherwise, plus up to 5 degrees
                    // either way. It is re-rolled every frame, so Blu aims somewhere between -285
                    // and -275.
                    float newAngle = Mathf.Lerp(startAngle, ((color == Giocatore.Blu ? -280 : -80) + UnityEngine.Random.Range(-5f, 5f)) % 360, t);
                    tf.localScale = newScale;
                    tf.localPosition = newPosition;
                    tf.eulerAngles = new Vector3(tf.eulerAngles.x, tf.eulerAngles.y, newAngle);
                    yield return new WaitForEndOfFrame();
                }
            }
            else
            {
                // Grows toward scale in place, then swaps back for front with the picture at
                // sorting order 0. It then shrinks back to 0.1 while moving from position to the
                // origin.
                while (elapsed < cardTripTime / 2)
                {
                    elapsed = Mathf.Min(Time.time - time, cardTripTime / 2);
                    float t = elapsed / (cardTripTime / 2);
                    tf.localScale = Vector2.Lerp(startScale, scale, t);
                    yield return new WaitForEndOfFrame();
                }

                picture.sortingOrder = 0;
                back.SetActive(false);
                front.SetActive(true);

                startAngle = tf.localEulerAngles.z;
                time = Time.time;
                elapsed = 0;
                while (elapsed < cardTripTime / 2)
                {
                    elapsed = Mathf.Min(Time.time - time, cardTripTime / 2);
                    float t = elapsed / (cardTripTime / 2);
                    Vector3 newScale = Vector2.Lerp(scale, Vector2.one / 10, t);
                    Vector3 newPosition = Vector2.Lerp(position, new Vector2(0, 0), t);
                    // Target angle is 260 plus up to 15 degrees either way, re-rolled each frame.
                    float newAngle = Mathf.Lerp(startAngle, 260 + UnityEngine.Random.Range(-15f, 15f), t);
                    tf.localScale = newScale;
                    tf.localPosition = newPosition;
                    tf.eulerAngles = new Vector3(tf.eulerAngles.x, tf.eulerAngles.y, newAngle);
                    yield return new WaitForEndOfFrame();
                }

                shadow.localPosition = shadowOffset;
            }
        }

        public bool IsPointerOverUIElement()
        {
            // Before the controller's inizializzato flag is set, no click is treated as over UI.
            if (!MemoryController.instance.inizializzato)
                return false;
            return IsPointerOverUIElement(GetEventSystemRaycastResults());
        }

        //Returns 'true' if we touched or hovering on Unity UI element.
        private bool IsPointerOverUIElement(List<RaycastResult> eventSystemRaysastResults)
        {
            // Hits are checked in the order RaycastAll returns them. A hit named "WinText" ends
            // the scan as not blocking. The first UI-layer hit without the "For Memory" tag
            // blocks.
            for(int index = 0; index < eventSystemRaysastResults.Count; index++)
            {
                RaycastResult curRaysastResult = eventSystemRaysastResults[index];
                if (curRaysastResult.gameObject.name == "WinText")
                    return false;
                if (curRaysastResult.gameObject.layer == UILayer &&
                    !curRaysastResult.gameObject.CompareTag("For Memory"))
                    return true;
            }
            return false;
        }

        //Gets all event system raycast results of current mouse or touch position.
        static List<RaycastResult> GetEventSystemRaycastResults()
        {
            PointerEventData eventData = new PointerEventData(EventSystem.current);
            // Uses the first touch when any touch exists, otherwise the mouse position.
            eventData.position = Input.touchCount == 0 ? Input.mousePosition : Input.GetTouch(0).position;
            List<RaycastResult> raysastResults = new List<RaycastResult>();
            EventSystem.current.RaycastAll(eventData, raysastResults);
            return raysastResults;
        }
    }
}
