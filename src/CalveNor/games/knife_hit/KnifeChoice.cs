/*
 * Turns a round number into a list of integers read from comma-separated text. Round 0 uses
 * firstRound, and later rounds use the rounds array.
 */
using System.Collections.Generic;
using UnityEngine;

namespace CalveNor.TalviDex.KnifeHit
{
    [System.Serializable]
    internal class KnifeChoice
    {
        public string firstRound;
        public string[] rounds;

        /// <summary>
        /// Gli sprite dei coltelli già piantati nel tronco
        /// </summary>
        public List<Sprite> treeKnives;

        public List<int> GetKnives(int round)
        {
            string result;

            if (round == 0)
            {
                result = firstRound;
            }
            else
            {
                // Round 1 reads rounds[0], and rounds past the end reuse the last entry: with 3
                // entries, round 7 gives index 6, which is clamped to 2.
                int clamped = Mathf.Clamp(round - 1, 0, rounds.Length - 1);
                result = rounds[clamped];
            }

            string[] parts = result.Split(',');
            List<int> choice = new List<int>();

            foreach (string p in parts)
            {
                // Each piece is trimmed before parsing, so "1, 2" gives [1, 2]. An empty or
                // non-numeric piece makes int.Parse throw.
                int number = int.Parse(p.Trim());
                choice.Add(number);
            }

            return choice;
        }
    }
}
