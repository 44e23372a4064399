/*
 * The four card suits; without explicit numbers, HEARTS through SPADES take values 0 to 3.
 */
namespace CalveNor.TalviDex.Solitaire
{
    public enum Suit {
        HEARTS, DIAMONDS, CLUBS, SPADES
    }
}
