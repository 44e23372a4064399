using System.Collections.Generic;
using System.Runtime.InteropServices;
using UnityEngine;

namespace CalveNor.TalviDex.Solitaire
{
	public class Pile : MonoBehaviour
	{
		public List<CardInfo> cards;

		public bool locked;

		protected virtual void Awake()
		{
		}

		public virtual void Setup([Optional, DefaultParameterValue(null)] List<CardInfo> initialCards)
		{
		}

		public virtual void Insert(List<Card> cards)
		{
		}

		public virtual List<Card> Grab(CardInfo info)
		{
			return null;
		}

		public virtual void Return(List<Card> cards)
		{
		}

		public virtual bool CanPlaceHere(CardInfo info)
		{
			return default;
		}

		public virtual bool IsGamePile()
		{
			return default;
		}

		public virtual bool IsBigPile()
		{
			return default;
		}

		public virtual bool IsTargetPile()
		{
			return default;
		}

		public virtual void Highlight(bool state)
		{
		}

		public CardInfo GetPileEnd()
		{
			return null;
		}
	}
}
