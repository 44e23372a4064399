using System;
using System.Collections;
using UnityEngine;
using Random = UnityEngine.Random;

namespace CalveNor.TalviDex.Duell
{
    /// <summary>
    /// The CPU holding the blue saber (active only against the CPU): at each new item it strikes, after its reaction time,
    /// if the item is blue (an ice bomb), or by mistake if it isn't; the harder the level's difficulty, the quicker it is
    /// and the fewer its mistakes. Its strike is a press of the blue saber (OnPressEvent).
    /// </summary>
    public class SaberCPU : MonoBehaviour
    {
        #region Editor variables

        [SerializeField]
        private SaberController _saber;
        [SerializeField, Tooltip("Seconds before striking: x at the hardest difficulty, y at the easiest")]
        private Vector2 _reactionTime;
        [SerializeField, Tooltip("Chance of striking an item that isn't blue: x at the hardest difficulty, y at the easiest")]
        private Vector2 _mistakeChance;

        #endregion

        #region Public variables

        public Action OnPressEvent;
        // Not raised here: the CPU's strike swings the blue saber, whose own OnCutTriggeredEvent reports the cut
        public Action OnCutTriggeredEvent;

        #endregion

        #region Private variables

        private FruitController _interactingItem;

        #endregion

        #region Public methods

        public void AgentInteractWithItem(FruitController item)
        {
            if (!isActiveAndEnabled)
                return;

            StopChoosingMove();
            _interactingItem = item;
            float difficulty = GetComponentInParent<ControllerLivello>().difficoltaCalcolata;
            bool blueItem = item && item.GetFruitType() == FruitType.ICE_BOMB;
            if (blueItem || Random.value < Mathf.Lerp(_mistakeChance.y, _mistakeChance.x, difficulty))
                StartCoroutine(ChooseMove(Mathf.Lerp(_reactionTime.y, _reactionTime.x, difficulty)));
        }

        public void StopChoosingMove()
        {
            StopAllCoroutines();
        }

        public void DestroyInteractingItem()
        {
            _interactingItem = null;
        }

        /// <summary>
        /// The red saber was pressed: if the CPU hasn't struck yet, it is too late for this item
        /// </summary>
        public void CheckFirstInteraction()
        {
            StopChoosingMove();
        }

        /// <summary>
        /// The blue saber completed its action: it goes back to its guard
        /// </summary>
        public void Reset()
        {
            StopChoosingMove();
            _saber.Reset();
        }

        #endregion

        #region Private methods

        private IEnumerator ChooseMove(float reactionTime)
        {
            FruitController item = _interactingItem;
            yield return new WaitForSeconds(reactionTime);
            if (item == _interactingItem)
                OnPressEvent?.Invoke();
        }

        #endregion
    }
}
