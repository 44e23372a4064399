/*
 * Holds a card as a number and a suit, equal when both fields match; adding an int gives a new
 * card of the same suit.
 */
using System;

namespace CalveNor.TalviDex.Solitaire
{
    [Serializable]
    public class CardInfo : IEquatable<CardInfo>
    {
        public int number;
        public Suit suit;

        public bool isKing => number == 13;

        /// <summary>
        /// For example, 7 + 1 gives 8; the result is not range-checked.
        /// </summary>
        public static CardInfo operator +(CardInfo info, int value)
        {
            return new CardInfo { number = info.number + value, suit = info.suit };
        }

        public bool Equals(CardInfo other)
        {
            return number == other.number && suit == other.suit;
        }

        public override string ToString()
        {
            return suit + ", " + number;
        }
    }
}
