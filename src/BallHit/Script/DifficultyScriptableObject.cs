/*
 * Maps a difficulty code to a list of weighted states and picks one state from a running sum of
 * those weights.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

namespace CalveNor.TalviDex.BallHit
{
    public class DifficultyScriptableObject : ScriptableObject
    {
        public List<Difficulty> difficultyList;

        /// <summary>
        /// Find returns a default Difficulty, whose states list is null, when no entry has this
        /// code.
        /// </summary>
        public Difficulty GetDifficulty(Difficolta difficulty)
        {
            return difficultyList.Find(x => x.difficultyCode == difficulty);
        }
    }

    [Serializable]
    public struct Difficulty
    {
        public Difficolta difficultyCode;

        public List<StateProbability> states;

        /// <summary>
        /// Example: ranges 0.2, 0.5, 0.3 and value 0.6 give sums 0.2 then 0.7, so the second state
        /// wins; a value above the total returns Idle.
        /// </summary>
        public StateProbability.StateName GetState(float value)
        {
            var state = StateProbability.StateName.Idle;
            float sum = 0;
            foreach (StateProbability stateProb in states)
            {
                sum += stateProb.probabilityRange;
                if (sum >= value)
                {
                    state =  stateProb.state;
                    break;
                }
            }

            return state;
        }
    }
}
