/*
 * Keeps the bot's memory of seen cards, keyed by card index, and picks which cards the bot tries
 * next. GetMemorizedPair takes a random remembered card, sorts the memory by GroupDistance to it
 * and keeps the nearest few. A random roll against the difficulty thresholds then decides whether
 * it adds matching cards, swaps one for a random remembered card, or returns an empty list. Cards
 * enter through AddCard or AddAllCards and leave through RemoveAll. SearchMatchingCard only
 * considers remembered cards that are not revealed.
 */
using System.Collections.Generic;
using UnityEngine;

namespace CalveNor.TalviDex.Memory
{
    public class MemoryBot
    {
        private Dictionary<int, MemoryCard> memorizedCards = new Dictionary<int, MemoryCard>();
        private Vector2 difficulty;

        // x: chance to recall a true pair, y: up to here a false one, above it nothing
        public MemoryBot(Vector2 difficulty)
        {
            this.difficulty = difficulty;
        }

        public void AddCard(MemoryCard card)
        {
            // Indexer assignment, so a card whose index is already held replaces the old entry.
            memorizedCards[card.GetIndex()] = card;
        }

        public void AddAllCards(List<MemoryCard> cards)
        {
            foreach (var card in cards)
            {
                // Dictionary.Add throws on an index already in memory, unlike AddCard.
                memorizedCards.Add(card.GetIndex(), card);
            }
        }

        public void RemoveAll(List<MemoryCard> cards)
        {
            foreach (var card in cards)
            {
                // Cards that are not in memory are ignored.
                memorizedCards.Remove(card.GetIndex());
            }
        }

        public List<MemoryCard> GetMemorizedPair()
        {
            List<MemoryCard> cards = GetBotCards();

            // Fewer than two remembered cards gives null, which is passed on to the caller.
            if (cards == null)
            {
                return null;
            }

            // sort by point dist
            MemoryCard sourceCard = cards[Random.Range(0, cards.Count)];

            Debug.Log("Bot is choosing card " + sourceCard.name);

            // Random.value lies in [0, 1], so the lerp gives 2 to 4 and the cast truncates. A
            // value below 0.5 gives 2, a value from 0.5 up to 1 gives 3, and exactly 1 gives 4.
            int range = (int) Mathf.Lerp(2, 4, Random.value);
            // Ascending distance to the source card, so the GetRange below takes the closest
            // cards.
            cards.Sort((x, y) => x.GroupDistance(sourceCard).CompareTo(y.GroupDistance(sourceCard)));
            List<MemoryCard> nearest = cards.GetRange(0, Mathf.Min(range, cards.Count));

            // Fewer cards than range: with 2 remembered cards and range 3, nearest holds 2 cards
            // and a match for the first is appended.
            if (nearest.Count < range)
            {
                if (nearest.Count == 0)
                {
                    // no more cards available
                    return new List<MemoryCard>();
                }

                MemoryCard matchedCard = SearchMatchingCard(nearest[0]);

                if (matchedCard != null)
                {
                    nearest.Add(matchedCard);
                }
                else
                {
                    Debug.LogWarning("No matching card found.");
                    return new List<MemoryCard>();
                }
            }

            else
            {
                // 1 of nearest match
                float randomValue = UnityEngine.Random.value;

                // Both thresholds apply to the same roll. With (0.5, 0.8), a roll of 0.3 adds
                // matches, 0.6 swaps in a random card, and 0.9 clears the list.
                if (randomValue < difficulty.x)
                {
                    // add nearest matching card(s)
                    nearest.Add(SearchMatchingCard(nearest[0]));
                    nearest.Add(SearchMatchingCard(nearest[1]));
                }
                else if (randomValue < difficulty.y)
                {
                    // make the bot memorize false card
                    nearest.Remove(nearest[Random.Range(0, nearest.Count)]);
                    // The replacement is drawn from the whole memory, so it can be a card already
                    // in nearest.
                    nearest.Add(new List<MemoryCard>(cards)[Random.Range(0, cards.Count)]);
                }
                else
                {
                    // bot will select nothing
                    nearest.Clear();
                }
            }

            return nearest;
        }

        public MemoryCard SearchMatchingCard(MemoryCard card)
        {
            foreach (var pair in memorizedCards)
            {
                MemoryCard memCard = pair.Value;

                // Returns the first unrevealed match in dictionary enumeration order, or null
                // after the loop if none is found.
                if (memCard.IsMatchingWith(card) && !memCard.IsRevealed())
                {
                    return memCard;
                }
            }

            return null;
        }

        public List<MemoryCard> GetBotCards()
        {
            // A copy of the values, so sorting it in GetMemorizedPair leaves the dictionary
            // untouched.
            List<MemoryCard> cards = new List<MemoryCard>(memorizedCards.Values);

            if (cards.Count <= 1)
            {
                // no more cards available
                return null;
            }

            return cards;
        }
    }
}
