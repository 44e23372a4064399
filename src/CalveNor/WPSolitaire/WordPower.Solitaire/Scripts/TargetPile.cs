/*
 * Keeps a foundation pile for one suit. A card goes on only when it is the next number up, and
 * only the top card can be taken back. Inserting a card plays a sound and returning one does not.
 * The background colour shows the highlight state.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using UnityEngine;

namespace CalveNor.TalviDex.Solitaire
{
	public class TargetPile : Pile
	{
		[SerializeField]
		public Suit suit;

		[SerializeField]
		public SpriteRenderer background;

		[SerializeField]
		public Color defaultColor;

		[SerializeField]
		public Color highlightColor;

		public override void Setup([Optional, DefaultParameterValue(null)] List<CardInfo> initialCards)
		{
			base.Setup(initialCards);
		}

		public override void Insert(List<Card> cards)
		{
			StartCoroutine(InsertRoutine(cards));
		}

		private IEnumerator InsertRoutine(List<Card> cards, bool playSound = true)
		{
			// The base insert runs before the first yield, so the stack is already updated when
			// StartCoroutine returns.
			base.Insert(cards);
			if (playSound)
			{
				AudioManager.Instance.Play(solitaireController.moveToTargetSound);
			}
			yield return null;
		}

		/// <summary>
		/// The stack count gives the next number: an empty pile takes only 1, and a pile of three
		/// takes only 4.
		/// </summary>
		public override bool CanPlaceHere(CardInfo info)
		{
			// One card at a time: no other in hand (the dragged cards are raised by Card.SELECTED)
			return info.suit == suit && info.number == indexStack.Count + 1 &&
				cardMap.Values.Count(card => card.frontSprite.sortingOrder >= Card.SELECTED) <= 1;
		}

		public override void Highlight(bool state)
		{
			background.color = state ? highlightColor : defaultColor;
		}

		public override bool IsTargetPile()
		{
			return true;
		}

		public override void Return(List<Card> cards)
		{
			StartCoroutine(InsertRoutine(cards, false));
		}

		public override List<Card> Grab(CardInfo info)
		{
			// Only the top card leaves a foundation
			return info.Equals(GetPileEnd()) ? base.Grab(info) : null;
		}
	}
}
