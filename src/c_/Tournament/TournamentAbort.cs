using UnityEngine;
using UnityEngine.Events;

public class TournamentAbort : MonoBehaviour
{
    public static TournamentAbort instance;

    //I LATI ROSSI E BLU DELLO SCHERMO
    //SE CAMBIATE IL COLORE DELLO SCHERMO, CAMBIATE ANCHE I COLORI QUI
    [SerializeField] private GameObject[] redBars;
    [SerializeField] private GameObject[] blueBars;
    [SerializeField] private GameObject canvas;

    //E' INVOCATA SE SI VUOLE ABORTIRE
    private UnityEvent onAbort;

    private void Awake()
    {
        if (instance != null)
        {
            Destroy(gameObject);
        }
        instance = this;
        DontDestroyOnLoad(this.gameObject);

        onAbort = new UnityEvent();
    }
    private void OnDestroy()
    {
        instance = null;
    }

    private void Start()
    {
        //ignora la pausa e ritorna alla velocita'
        Time.timeScale = 1;
    }
    public void AddListener(UnityAction listener)
    {
        onAbort.AddListener(listener);
    }
    public void Resume()
    {
        Destroy(this.gameObject);
    }

    //richiamato dai bottoni nello schermo
    public void Abort()
    {
        (TournamentResult.instance ?? FindObjectOfType<TournamentResult>(true)).tournamentResult.gameObject.GetComponent<RectTransform>().localPosition = new Vector3(0, 0, 0);

        Tournament.instance.isPlayingTournament = false;
        TournamentResult.instance.enabled = false;

        if (GameController.instance.state == StatoGioco.monovettura)
        {
            if (GameController.instance.timeLeft <= 0)
            {
                GameController.instance.AbortGame("aborted");
            }
            else
            {
                GameBackend.instance.ExitSendFakeButton();
                GameController.instance.KillAllInkBlobs();
            }
        }
        else
        {
            foreach (var item in GameController.instance.switches.InputList)
            {
                if (item.gameObject.GetComponent<BottoneInput>() != null)
                {
                    item.gameObject.GetComponent<BottoneInput>().ResetCharge();
                }
            }
            GameController.instance.timeLeft = 0;
            if (GameController.instance.timeLeft <= 0)
            {
                GameController.instance.ChangeState(StatoGioco.monovettura);
                Tournament.instance.UpdateIntervalScreen();
                SceneController.instance.LoadTournamentCommand();
                GameController.instance.PrepareEndGame();
                Tournament.instance.ReturnToMainMenu();
            }
            else
            {

                Tournament.instance.OpenAbortScreen(() => Resume());
            }

        }
        GameController.instance.isAborting = true;
        //NON RIMUOVERE ASSOLUTAMENTE
        //invoca l'evento per abortire
        onAbort.Invoke();

        Destroy(this.gameObject);
    }
    
}
