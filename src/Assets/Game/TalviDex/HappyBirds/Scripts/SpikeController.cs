/*
 * Slides the left and right spike groups in for each round. TurnOn puts every spike back at x 0;
 * after delayBeforeNextSpike, a coroutine moves the left and right transforms toward targets built
 * one random slot at a time. Setup must run first because it creates the eight slot flags and
 * indexes the routine draws from.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace CalveNor.TalviDex.HappyBirds
{
    public class SpikeController : MonoBehaviour
    {
        public HappyBirdsController happyBirdsController;
        
        [Header("References")]
        [SerializeField] private List<Transform> leftSpikes;
        [SerializeField] private List<Transform> rightSpikes;
        
        /// <summary>
        /// One flag per slot, true once that slot has been given to a side in the current run.
        /// </summary>
        private List<bool> appearing = new List<bool>();

        public float speedMultiplier;
        public float initialSpikeDistance;
        [SerializeField] private Transform left;
        [SerializeField] private Transform right;
        /// <summary>
        /// Slots not yet handed out. Both sides draw from this one list, so each slot goes to left
        /// or right, never both.
        /// </summary>
        private List<int> indexes = new List<int>();

        private float leftXf = .0f;
        private float leftX0 = .0f;
        private float rightXf = .0f;
        private float rightX0 = .0f;

        public float GetLeft()
        {
            return leftXf;
        }
        
        public float GetRight()
        {
            return rightXf;
        }

        /**
         * Setup delle spikes
         */
        public void Setup()
        {
            for(int i = 0; i < 8; i++)
            {
                appearing.Add(false);
                indexes.Add(i);
            }
        }

        /**
         * Resetta la posizione delle spyke su tutti i muri
         */
        public void ResetSpikes()
        {
            StopAllCoroutines();

            leftSpikes.ForEach(t => t.localPosition = new Vector3(0f, t.localPosition.y, 0f));
            rightSpikes.ForEach(t => t.localPosition = new Vector3(0f, t.localPosition.y, 0f));
        }

        /**
         * Metodo che accende le spyke
         */
        public void TurnOn()
        {
            StopAllCoroutines();
            
            leftSpikes.ForEach(t => t.localPosition = new Vector3(0f, t.localPosition.y, 0f));
            rightSpikes.ForEach(t => t.localPosition = new Vector3(0f, t.localPosition.y, 0f));

            Vector2Int numberOfSpikes = happyBirdsController.GetSpikes();

            StartCoroutine(TurnOnRoutine(numberOfSpikes));
        }

        private IEnumerator TurnOnRoutine(Vector2Int numberOfSpikes)
        {
            yield return new WaitForSeconds(happyBirdsController.delayBeforeNextSpike);

            // Integer Random.Range excludes its upper bound, hence the +1: interval (2,4) gives
            // 0.2, 0.3 or 0.4. In this class the value is read only by the > 0 checks and the
            // getters.
            leftXf = Random.Range(numberOfSpikes.x, numberOfSpikes.y + 1) * .1f;
            rightXf = Random.Range(numberOfSpikes.x, numberOfSpikes.y + 1) * .1f;
            for (int i = 0; i < appearing.Count; i++) appearing[i] = false;
            indexes = Enumerable.Range(0, appearing.Count).ToList();

            Vector3 leftPos = Vector3.zero;
            Vector3 rightPos = Vector3.zero;

            // Each pass gives up to one slot per side, then lerps both transforms. The loop ends
            // once every slot is taken and both transforms compare equal to their targets under
            // Unity's approximate Vector3 equality.
            while (!appearing.All(x => x == true) || left.localPosition != leftPos || right.localPosition != rightPos)
            {
                if (leftXf > 0)
                {
                    leftPos = GetTargetPosition(leftPos, ref appearing);
                }

                if (rightXf > 0)
                {
                    rightPos = GetTargetPosition(rightPos, ref appearing);
                }

                // Each frame covers Time.deltaTime * speedMultiplier of the remaining gap, so the
                // motion eases out.
                left.localPosition = Vector3.Lerp(left.localPosition, leftPos, Time.deltaTime * speedMultiplier);
                right.localPosition = Vector3.Lerp(right.localPosition, rightPos, Time.deltaTime * speedMultiplier);

                yield return null;
            }
        }

        private Vector3 GetTargetPosition(Vector3 position, ref List<bool> currAppearing)
        {
            if (indexes.Count > 0)
            {
                int index = indexes[Random.Range(0, indexes.Count)];

                // Each slot moves the target 0.25 times its index toward -x: slots 3 then 5 take x
                // from 0 to -0.75, then to -2.
                position.x = position.x - index * 0.25f;
                currAppearing[index] = true;
                indexes.Remove(index);
            }

            return position;
        }
    }
}
