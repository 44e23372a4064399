using System.Collections;
using System.Collections.Generic;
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
		}

		public override void Insert(List<Card> cards)
		{
		}

		private IEnumerator InsertRoutine(List<Card> cards, bool playSound = true)
		{
			return null;
		}

		public override bool CanPlaceHere(CardInfo info)
		{
			return default;
		}

		public override void Highlight(bool state)
		{
		}

		public override bool IsTargetPile()
		{
			return default;
		}

		public override void Return(List<Card> cards)
		{
		}

		public override List<Card> Grab(CardInfo info)
		{
			return null;
		}
	}
}
