/*
 * Runs one playing card: it holds the card's value and face state, keeps a two-way link with a
 * Pile through SetPile, orders its sprites by sorting order, and handles mouse dragging. OnClick
 * starts Drag, which asks OnGrab for the cards that move together, lifts them, makes them follow
 * the mouse while the button is held, and highlights the top card of the pile under the pointer.
 * On release, EndDrag either commits the move through SolitaireController or sends the cards back
 * through OnReturn. Move and MoveRoutine ease the card to a position, and Initialize, Return and
 * Update build on them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SKUnityToolkit;
using System;

namespace CalveNor.TalviDex.Solitaire
{
    public class Card : MonoBehaviour
    {
        /// <summary>
        /// These are sorting-order amounts: SELECTED is added while a card is dragged, GAMEPILE or
        /// TARGETPILE is subtracted when the drag ends, and BIGPILE is the base order set by
        /// Initialize.
        /// </summary>
        public const int GAMEPILE = 10;
        public const int BIGPILE = 100;
        public const int TARGETPILE = 100;
        public const int SELECTED = 1000;

        public CardInfo info;
        public bool isRevealed;
        public Pile currentPile;

        [Header("Sprites")]
        public GameObject back;
        public GameObject front;
        public BoxCollider2D boxCollider2D;
        public SpriteRenderer backSprite;
        public SpriteRenderer backDecalSprite;
        public SpriteRenderer frontSprite;
        public SpriteRenderer numberSprite;
        public SpriteRenderer suitSmall;
        public SpriteRenderer suitCenter;
        public SpriteRenderer border;
        [Header("Params")]
        public Color highlightColor;
        /// <summary>
        /// Set when a drag starts and compared at release, so that a press shorter than 0.15
        /// seconds counts as a tap.
        /// </summary>
        float clickTime;
        Vector2 clickPosition;
        public bool locked;

        public Action<List<Card>> OnReturn;
        /// <summary>
        /// Returns the cards that move with this one, or null to cancel the drag before anything is
        /// lifted.
        /// </summary>
        public Func<CardInfo, List<Card>> OnGrab;

        /// <summary>
        /// Only the flag is set here; the front and back objects keep their current state until
        /// Reveal or Hide is called.
        /// </summary>
        public void SetValues(CardInfo info, bool isRevealed, Pile pile)
        {
            this.info = info;
            this.isRevealed = isRevealed;

            this.SetPile(pile);
        }

        /// <summary>
        /// Keeps the pile's Card and this card's currentPile in step. A card already on the target
        /// pile is detached first, which runs the else branch for that card. The old pile is
        /// cleared only if it still points at this card, and passing null detaches this card
        /// completely.
        /// </summary>
        public void SetPile(Pile pile)
        {
            if (pile != null)
            {
                if (pile.Card != null)
                {
                    pile.Card.SetPile(null);
                }
                if (this.currentPile != null && this.currentPile.Card == this)
                {
                    currentPile.SetCard(null);
                }

                pile.SetCard(this);
            }
            else if (this.currentPile != null && this.currentPile.Card == this)
            {
                currentPile.SetCard(null);
            }

            this.currentPile = pile;
        }

        /// <summary>
        /// True when the card has no pile, when the pile's Card is a different card, or when the
        /// card's sibling index equals the pile's child count minus one. For example, with 3
        /// children, sibling index 2 gives true.
        /// </summary>
        public bool IsOnPileEnd()
        {
            return !this.currentPile ||
                (this.currentPile.Card != this && currentPile != null) ||
                (this.currentPile.transform.childCount - 1 == this.transform.GetSiblingIndex() && currentPile != null);
        }

        /// <summary>
        /// Stacks the layers above the base order. With a base of 100, the back is 100, the front
        /// 101, the number, suits and decal 102, and the border 103.
        /// </summary>
        public void SetSortingLayer(int sortingLayer)
        {
            backSprite.sortingOrder = sortingLayer;
            frontSprite.sortingOrder = sortingLayer + 1;
            numberSprite.sortingOrder = sortingLayer + 2;
            suitSmall.sortingOrder = sortingLayer + 2;
            suitCenter.sortingOrder = sortingLayer + 2;
            backDecalSprite.sortingOrder = sortingLayer + 2;
            border.sortingOrder = sortingLayer + 3;
        }

        /// <summary>
        /// Shifts every layer by the same amount, so the order between the layers inside the card
        /// is kept.
        /// </summary>
        public void OffsetSortingLayer(int offset)
        {
            backSprite.sortingOrder += offset;
            frontSprite.sortingOrder += offset;
            numberSprite.sortingOrder += offset;
            suitSmall.sortingOrder += offset;
            suitCenter.sortingOrder += offset;
            backDecalSprite.sortingOrder += offset;
            border.sortingOrder += offset;
        }

        /// <summary>
        /// The colour is set even when turning the highlight off.
        /// </summary>
        public void Highlight(bool state)
        {
            border.enabled = (state);
            border.color = highlightColor;
        }

        public void Reveal(bool playSound = true)
        {
            this.isRevealed = true;
            back.SetActive(false);
            front.SetActive(true);

            if (playSound)
            {
                AudioManager.Instance.Play(SolitaireController.instance.flipCardSound);
            }
        }

        public void Hide(bool playSound = true)
        {
            isRevealed = false;
            back.SetActive(true);
            front.SetActive(false);

            if (playSound)
            {
                AudioManager.Instance.Play(SolitaireController.instance.flipCardSound);
            }
        }

        public void OnClick()
        {
            StartCoroutine(Drag());
        }

        IEnumerator Drag()
        {
            Camera camera = Camera.main;

            // On null, the drag ends here, and clickTime and the sorting layers are left
            // untouched.
            List<Card> movedObjects = OnGrab(info);
            if (movedObjects == null)
            {
                yield break;
            }

            clickTime = Time.time;
            // Keeps the grab point relative to the pointer, raised by 0.8. With the card at (0,0)
            // and the mouse at (1,2), the offset is (1,1.2), so on the first frame the first
            // listed card sits at (0,0.8).
            Vector2 offset = (Vector2)camera.ScreenToWorldPoint(Input.mousePosition) - Vector2.up * 0.8f - (Vector2)transform.position;

            Pile last = null;

            for (int i = 0; i < movedObjects.Count; i++)
            {
                movedObjects[i].border.enabled = true;
                // Lifts the dragged cards 1000 orders so they draw above every pile.
                movedObjects[i].OffsetSortingLayer(Card.SELECTED);
            }
            // Runs once per frame while the left mouse button is held.
            while (Input.GetKey(KeyCode.Mouse0))
            {
                Vector2 mousePosition = camera.ScreenToWorldPoint(Input.mousePosition);
                for (int i = 0; i < movedObjects.Count; i++)
                {
                    // Each card hangs 0.5 units below the one before it, so the card at index 2
                    // sits 1.0 below the first.
                    movedObjects[i].transform.position = mousePosition - offset - Vector2.up * 0.5f * i;
                }

                Pile hovered = null;
                // Colliders of the dragged cards are skipped so the pile beneath them is found.
                // The first hit with a Pile in its parents wins.
                foreach (Collider2D hit in Physics2D.OverlapPointAll(mousePosition))
                {
                    Card hitCard = hit.GetComponent<Card>();
                    if (hitCard != null && movedObjects.Contains(hitCard))
                    {
                        continue;
                    }

                    Pile hitPile = hit.GetComponentInParent<Pile>();
                    if (hitPile != null)
                    {
                        hovered = hitPile;
                        break;
                    }
                }

                // The highlight changes only when the hovered pile changes. Empty piles have no
                // top card to highlight.
                if (hovered != last)
                {
                    if (last != null && last.cards.Count > 0)
                    {
                        last.CurrentCard.Highlight(false);
                    }
                    if (hovered != null && hovered.cards.Count > 0)
                    {
                        hovered.CurrentCard.Highlight(true);
                    }
                    last = hovered;
                }
                yield return null;
            }

            if (last != null && last.cards.Count > 0)
            {
                last.CurrentCard.Highlight(false);
            }

            // A tap sends the cards to the first pile that takes them
            if (Time.time - clickTime < 0.15f)
            {
                last = SolitaireController.instance.GetAvailablePile(this, movedObjects.Count > 1);
            }

            EndDrag(movedObjects, last);
        }

        public void EndDrag(List<Card> movedCards, Pile highlightedPile)
        {
            Pile pile = null;
            // When it is not the player's turn, no move is tried, and the cards only get their
            // colliders back and are passed to OnReturn.
            if (SolitaireController.isMyTurn)
            {
                // pile becomes the currentPile of the last moved card that has one, which is the
                // pile the cards came from.
                for (int i = 0; i < movedCards.Count; i++)
                {
                    if (movedCards[i].currentPile != null)
                    {
                        pile = movedCards[i].currentPile;
                    }

                    movedCards[i].boxCollider2D.enabled = false;
                }

                if (highlightedPile != null)
                {
                    // Only this card's info is checked, and the other moved cards follow it.
                    if (highlightedPile.CanPlaceHere(info))
                    {
                        for (int i = 0; i < movedCards.Count; i++)
                        {
                            SolitaireController.RequestDoingMove(movedCards[i], highlightedPile);
                            movedCards[i].boxCollider2D.enabled = false;
                            movedCards[i].locked = true;
                            movedCards[i].Highlight(false);
                            movedCards[i].border.enabled = false;
                            movedCards[i].OffsetSortingLayer(-Card.TARGETPILE);
                            movedCards[i].currentPile = highlightedPile;
                            movedCards[i].SetPile(highlightedPile);
                        }
                        // After the move, the source pile's new top card is turned face up, with
                        // its sound.
                        if (pile != null && pile.cards.Count > 0)
                        {
                            pile.CurrentCard.Reveal();
                        }
                        AudioManager.Instance.Play(SolitaireController.instance.moveCardSound);

                        // The cards are sorted before the win check runs.
                        SolitaireController.SortCards();
                        SolitaireController.RequestCheckForWin();
                        return;
                    }
                }
                // Reached when there is no target or the target refuses the card. The move is
                // requested back onto the original pile, and the colliders are turned on again.
                for (int i = 0; i < movedCards.Count; i++)
                {
                    SolitaireController.RequestDoingMove(movedCards[i], pile);
                    movedCards[i].border.enabled = false;
                    movedCards[i].OffsetSortingLayer(-Card.GAMEPILE);
                    movedCards[i].boxCollider2D.enabled = true;
                }
                this.OnReturn?.Invoke(movedCards);
            }
            else
            {
                for (int i = 0; i < movedCards.Count; i++)
                {
                    movedCards[i].boxCollider2D.enabled = true;
                }

                this.OnReturn?.Invoke(movedCards);
            }
        }

        /// <summary>
        /// True only when one suit is clubs or spades and the other is diamonds or hearts. For
        /// example, CLUBS and HEARTS gives true, and CLUBS and SPADES gives false.
        /// </summary>
        public static bool OppositeSuit(Suit a, Suit b)
        {
            return (a == Suit.CLUBS || a == Suit.SPADES) && (b == Suit.DIAMONDS || b == Suit.HEARTS) ||
                (b == Suit.CLUBS || b == Suit.SPADES) && (a == Suit.DIAMONDS || a == Suit.HEARTS);
        }

        public void Move(Vector2 endPosition, float duration, bool local = false, Action endCallback = null)
        {
            // On an inactive object, no coroutine starts, so endCallback is never called.
            if (gameObject.activeSelf)
            {
                StartCoroutine(MoveRoutine(endPosition, duration, local, endCallback));
            }
        }

        /// <summary>
        /// Eases with 3t²−2t³: t=0.25 gives 0.156 and t=0.5 gives 0.5. The loop can stop short of
        /// t=1, so the exact end position is set afterwards. With local set, localPosition is moved
        /// instead of the world position.
        /// </summary>
        public IEnumerator MoveRoutine(Vector2 endPosition, float duration, bool local = false, Action endCallback = null)
        {
            if (local)
            {
                Vector2 startPosition = transform.localPosition;

                for (float elapsedTime = 0; elapsedTime <= duration; elapsedTime += Time.deltaTime)
                {
                    float interpolationValue = 3 * Mathf.Pow(elapsedTime / duration, 2) -
                        2 * Mathf.Pow(elapsedTime / duration, 3);
                    transform.localPosition = Vector2.LerpUnclamped(startPosition, endPosition, interpolationValue);
                    yield return null;
                }

                transform.localPosition = endPosition;
                endCallback?.Invoke();
            }
            else
            {
                Vector2 startPosition = transform.position;

                for (float elapsedTime = 0; elapsedTime <= duration; elapsedTime += Time.deltaTime)
                {
                    float interpolationValue = 3 * Mathf.Pow(elapsedTime / duration, 2) -
                        2 * Mathf.Pow(elapsedTime / duration, 3);
                    transform.position = Vector2.LerpUnclamped(startPosition, endPosition, interpolationValue);
                    yield return null;
                }

                transform.position = endPosition;
                endCallback?.Invoke();
            }
        }

        /// <summary>
        /// Turns the card face up on its slot of the big pile.
        /// </summary>
        public IEnumerator Initialize(Transform[] positions, int slot)
        {
            Reveal(false);
            boxCollider2D.enabled = true;
            SetSortingLayer(Card.BIGPILE);
            // The caller can yield on Initialize to wait until the card reaches positions[slot].
            yield return MoveRoutine(positions[slot].position, SolitaireController.instance.bigPileDuration);
        }

        public void Return(Transform target, Action<Card> onReturned)
        {
            // onReturned receives this card once the move finishes.
            Move(target.position, SolitaireController.instance.bigPileReturnDuration, false, () => onReturned(this));
        }

        /// <summary>
        /// The card comes from the transformation's place to where its pile has laid it.
        /// </summary>
        public void Update(Transformation transformation)
        {
            // Remembers where the pile has already placed the card, snaps it to the
            // transformation's position, then animates it back.
            Vector2 place = transform.position;
            transform.position = transformation.position;
            Move(place, SolitaireController.instance.moveDuration);
        }

        public IEnumerator AnimateFlip()
        {
            for (float elapsedTime = 0; elapsedTime < 1; elapsedTime += Time.deltaTime / SolitaireController.instance.moveDuration)
            {
                // The x scale follows |1−2t|: it shrinks from 1 to 0 by t=0.5 and grows back, so
                // t=0.25 gives 0.5. The whole flip lasts moveDuration.
                transform.localScale = new Vector3(Mathf.Abs(1 - 2 * elapsedTime), 1, 1);
                yield return null;
            }
            // Resets all three axes to 1.
            transform.localScale = Vector3.one;
        }
    }
}
