using UnityEngine;

namespace CalveNor.TalviDex.MathGame
{
    /// <summary>
    /// I minigiochi bonus che possono accompagnare una domanda (0-2 i brucati, 3 il funghetto giallo che rallenta il tempo):
    /// quale è in gioco e se è partito. Quest'app non ne ha oggetti né grafica: nessuno li fa partire.
    /// </summary>
    public class MinigameManager : MonoBehaviour
    {
        public int currentMinigame = -1;
        public bool launchMinigame;

        public void LoadRandomMinigame()
        {
            currentMinigame = Random.Range(0, 4);
            launchMinigame = true;
        }
    }

    /// <summary>
    /// Il bonus del funghetto giallo: se il tempo scorre come sempre (increment) o è rallentato
    /// </summary>
    public class SlowdownTimer : MonoBehaviour
    {
        public bool increment = true;
    }

    /// <summary>
    /// Il conto alla rovescia del funghetto preso
    /// </summary>
    public class SlowdownTimerCountController : MonoBehaviour
    {
        public bool countDown;
    }

    /// <summary>
    /// L'alone del funghetto, con la X mostrata mentre rallenta il tempo
    /// </summary>
    public class SlowdownTimerHandler : MonoBehaviour
    {
        public GameObject halo;
    }
}
