using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using UnityEngine;

namespace CalveNor.TalviDex.Solitaire
{
	public class Pile : MonoBehaviour
	{
		///<summary>The cards that can be taken from the pile, bottom to top (the big pile: its last turned card).</summary>
		public List<Card> cards;

		public bool locked;

		///<summary>All the cards of the pile, bottom to top (the big pile: the ones still to turn, then the turned ones from the last).</summary>
		public List<CardInfo> indexStack = new List<CardInfo>();

		///<summary>The big pile: how many cards are still to turn.</summary>
		public int index;

		public bool isBig;

		///<summary>The pile is empty: only a king goes here.</summary>
		public bool isKing;

		public SolitaireController solitaireController;

		///<summary>The last card dropped on the pile.</summary>
		public Card Card { get; private set; }

		public Card CurrentCard => cards.Count > 0 ? cards[cards.Count - 1] : null;

		protected Dictionary<CardInfo, Card> cardMap => solitaireController.cardObjects;

		protected virtual void Awake()
		{
			solitaireController = GetComponentInParent<SolitaireController>();
			cards = new List<Card>();
		}

		public virtual void Setup([Optional, DefaultParameterValue(null)] List<CardInfo> initialCards)
		{
			if (initialCards != null)
			{
				indexStack = new List<CardInfo>(initialCards);
				// Every card starts still to turn, so the count covers the whole stack.
				index = indexStack.Count;
			}
			UpdateValue();
		}

		public virtual void Insert(List<Card> cards)
		{
			foreach (Card card in cards)
			{
				// Remove first so a card put back on its own pile is never listed twice.
				indexStack.Remove(card.info);
				// The big pile: each card goes just after the ones still to turn, in front of the
				// earlier turned ones.
				indexStack.Insert(IsBigPile() ? index : indexStack.Count, card.info);
			}
			SolitaireController.SortCards();
		}

		public virtual List<Card> Grab(CardInfo info)
		{
			int start = cards.FindIndex(card => card.info.Equals(info));
			if (start < 0)
			{
				return null;
			}
			// The found card and all above it move together: five takeable cards, found at 2,
			// gives three.
			List<Card> grabbed = cards.GetRange(start, cards.Count - start);
			grabbed.ForEach(card => indexStack.Remove(card.info));
			// Forget the dropped card once it leaves, so Card never points into another pile.
			if (grabbed.Contains(Card))
			{
				Card = null;
			}
			UpdateValue();
			return grabbed;
		}

		public virtual void Return(List<Card> cards)
		{
			Insert(cards);
		}

		public virtual bool CanPlaceHere(CardInfo info)
		{
			return false;
		}

		public virtual bool IsGamePile()
		{
			return false;
		}

		public virtual bool IsBigPile()
		{
			return false;
		}

		public virtual bool IsTargetPile()
		{
			return false;
		}

		public virtual void Highlight(bool state)
		{
		}

		public CardInfo GetPileEnd()
		{
			return indexStack.Count > 0 ? indexStack[indexStack.Count - 1] : null;
		}

		public void SetCard(Card card)
		{
			Card = card;
		}

		///<summary>Hands the pile's cards its callbacks and finds the ones that can be taken.</summary>
		public void UpdateValue()
		{
			foreach (CardInfo info in indexStack)
			{
				// Every card in the stack must be in the controller's map, or the lookup throws.
				Card card = cardMap[info];
				card.transform.SetParent(transform);
				card.currentPile = this;
				card.OnGrab = Grab;
				card.OnReturn = Return;
			}
			// Face-down cards stay in the stack but can't be taken.
			cards = indexStack.Select(info => cardMap[info]).Where(card => card.isRevealed).ToList();
			isKing = indexStack.Count == 0;
		}

		///<summary>The big pile: only the card at the remaining index (plus the window's offset) can be taken.</summary>
		protected void UpdateRemainingIndex(int offset)
		{
			// Index 10 with offset 2 gives the 13th card; past the end, nothing can be taken.
			cards = indexStack.Skip(index + offset).Take(1).Select(info => cardMap[info]).ToList();
		}

		///<summary>The pile ends with a turned card of that number in the other colour.</summary>
		public bool HasCard(CardInfo info)
		{
			return CurrentCard != null && CurrentCard.info.number == info.number && Card.OppositeSuit(CurrentCard.info.suit, info.suit);
		}
	}
}
