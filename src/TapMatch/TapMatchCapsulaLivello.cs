using System.Collections;
using CalveNor.TalviDex.TapMatch.Levels.View;
using UnityEngine;

namespace CalveNor.TalviDex.TapMatch
{
    /// <summary>
    /// The capsule of TapMatch's level: at the start of the game the mode (alone against the CPU, else two, each on a half
    /// of the board), then each level in its level view
    /// </summary>
    internal class TapMatchCapsulaLivello : MonoBehaviour
    {
        [SerializeField] private LevelViewBase levelView;

        private bool started;

        internal IEnumerator Inizialize()
        {
            if (!started)
            {
                started = true;
                GameModel.Reset(!Controller.Instance.CPU);
            }
            yield return null;
        }

        internal void CreateLevel()
        {
            levelView.gameObject.SetActive(true);
        }

        // the level ended: its tiles and stack go
        internal void terminaGioco(bool completed)
        {
            if (levelView.level != null)
                levelView.ClearLevel();
        }
    }
}
