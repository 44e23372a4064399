/*
 * Runs a tournament of randomly drawn games as one scene-persistent singleton. The UI picks
 * player-vs-player or player-vs-CPU. ResetTournament then draws the game list, registers the
 * players and starts the first game. PlayNextGame takes games from the front of chosenGames and
 * loads each through Controller, and the interval screen calls it again through BackFromInterval.
 * When the list is empty, it fills the result screen with the winner text and clears the
 * tournament state.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using System.Linq;
using System;

namespace CalveNor.TalviDex.Torneo;

public partial class Tournament : MonoBehaviour
{
    /// <summary>
    /// Set in Awake to the surviving instance; TournamentAbort and TournamentDifficulty reach the
    /// tournament only through this field.
    /// </summary>
    public static Tournament instance;

    [Header("Game List")]
    public int numberOfGames = 3;

    [SerializeField, Header("Screens")]
    private GameObject startScreen;
    [SerializeField]
    private GameObject difficultyScreen;
    [SerializeField]
    private TournamentInterval interScreen; //contiene informazioni sul punteggio e che gioco e' il prossimo
    [SerializeField]
    private TournamentResult resultScreen;
    [SerializeField]
    private GameObject abortScreenPrefab; //prefab dello schermo di abort
    [SerializeField, Header("Valmora non vuole loro")]
    private Gioco[] excludedGames;

    /// <summary>
    /// Consumed from the front by PlayNextGame; it is null before the first tournament and after
    /// one ends, which is what lets ResetTournament start a new one.
    /// </summary>
    private List<Gioco> chosenGames;
    //lista con tutti i giochi che abbiamo scelto per il torneo

    public bool isPlayingTournament;
    private bool againstCPU = false;
    /// <summary>
    /// Keyed by player id through Score. It is replaced rather than cleared on lobby return and at
    /// tournament end, so a dictionary obtained earlier from GetScore keeps its old entries.
    /// </summary>
    private Dictionary<string, Giocatore> score = new Dictionary<string, Giocatore>();
    public Difficolta difficulty = Difficolta.Medio;

    #region UNITY FUNCTIONS

    private void Awake()
    {
        // A second copy loaded with a later scene finds the first one here and removes itself.
        if (FindObjectOfType<Tournament>() != this)
        {
            Destroy(this.gameObject);
            // Without this return the duplicate would overwrite instance and
            // TournamentResult.instance before being destroyed.
            return;
        }
        instance = this;
        // Publishes this tournament's result screen so PlayNextGame and TournamentAbort can reach
        // it statically.
        TournamentResult.instance = resultScreen;
        DontDestroyOnLoad(this.gameObject);
    }
    private void Start()
    {
        // The start screen is shown only when the menu is not already inside a game.
        EnableStartScreen(!ControllerMenu.Instance.isInGioco);
    }
    public void ReturnToLobby()
    {
        isPlayingTournament = false;
        score = new Dictionary<string, Giocatore>();
        Controller.Instance.ChiudiScena();
    }
    public Dictionary<string, Giocatore> GetScore()
    {
        return score;
    }
    #endregion
    #region CORE
    public void EnableStartScreen(bool state)
    {
        startScreen.SetActive(state);
    }
    public void ResetTournament(bool vsCPU)
    {
        // Starts only when no games are queued, so a call during a running tournament does
        // nothing.
        if (chosenGames == null || chosenGames.Count <= 0)
        {
            // The draw, the registration and the first game run in the callback of Waiter.Run(0)
            // rather than inline.
            Waiter.Run(0).Then(() =>
            {
                chosenGames = RandomGameExtractor(numberOfGames, excludedGames).ToList();
                RegistraGiocatori();
                PlayNextGame();
            });
            
        }
    }
    public void SetDifficulty(Difficolta difficulty)
    {
        this.difficulty = difficulty;
    }


    public void UpdateIntervalScreen()
    {
        interScreen.UpdateScore(score);
        // Shows the title of the upcoming game at the head of the list, or "Winner" once every
        // game has been played.
        interScreen.UpdateGameName(chosenGames.Count > 0 ? chosenGames[0].parole.titolo : "Winner");
    }
    public void BackFromInterval()
    {
        PlayNextGame();
    }
    public void AbortTournament()
    {
        startScreen.SetActive(true);
    }
    #endregion
    #region VS CPU
    public void SetPlayerVsPlayer() //! is conntected to ui stuff
    {
        againstCPU = false;
        difficultyScreen.SetActive(false);
        // Player-vs-player results are compared, while against the CPU needCompare is off.
        resultScreen.needCompare = true;
    }
    public void SetPlayerVsCPU() //! is conntected to ui stuff
    {
        againstCPU = true;
        resultScreen.needCompare = false;
        startScreen.SetActive(false);
        difficultyScreen.SetActive(true);
    }

    #endregion
    #region
    public void PlayNextGame()
    {
        // Controlla se il torneo e' finito
        if (chosenGames.Count <= 0)
        {
            //String parametrica per accedere localizzazioni
            string parametricString = "";

            // FillResult runs first because the winner below is read back from
            // TournamentResult.instance.score, not from the local dictionary.
            TournamentResult.instance.FillResult(score,0);
            // Nulling the list lets the next ResetTournament pass its guard.
            chosenGames = null;
            TournamentResult.instance.tournamentTitle.text = LocalizationManager.GetLocalizedString("TOURNAMENT", "TROPHY_TITLE");
            if (TournamentResult.instance.monoPlayer)
            {
                // The highest Score wins. OrderByDescending is stable, so on a tie the earlier
                // entry wins, and First throws if the score list is empty. For example, with Red
                // at 3 and Blue at 5, Blue is chosen.
                Giocatore winner = TournamentResult.instance.score.OrderByDescending(x => x.Score).First();


                if (winner.id == nameof(global::Giocatore.Rosso))
                {              
                    // The suffix picks a separate key when the name is still the default, e.g.
                    // "TROPHY_WIN_RESULT_P1_DEFAULT".
                    parametricString = "TROPHY_WIN_RESULT_P1" + ((winner.nomi == "Red Player") ? "_DEFAULT" : "");
                }
                else
                {

                    parametricString = "TROPHY_WIN_RESULT_P2" + ((winner.nomi == "Blue Player") ? "_DEFAULT" : "");
                }

                TournamentResult.instance.tournamentResult.text = LocalizationManager.GetLocalizedString("TOURNAMENT", parametricString);
            }
            else
            {
                Giocatore winner = TournamentResult.instance.score.OrderByDescending(x => x.Score).First();

                // Here the winner is matched on nome, and anything other than "RED" is treated as
                // blue.
                if (winner.nome == "RED") {
                    parametricString = "TROPHY_WIN_RESULT_RED" + ((winner.nomi == "Red Player") ? "_DEFAULT" : "");
                }
                else
                {
                    parametricString = "TROPHY_WIN_RESULT_BLUE" + ((winner.nomi == "Blue Player") ? "_DEFAULT" : "");
                }
                TournamentResult.instance.tournamentResult.text = LocalizationManager.GetLocalizedString("TOURNAMENT", parametricString);
            }
            TournamentResult.instance.UpdateResult(TournamentResult.instance.score);
            isPlayingTournament = false;
            score = new Dictionary<string, Giocatore>();
            return;
        }
        difficultyScreen.SetActive(false);
        EnableStartScreen(false);

        TournamentDifficulty parametri = difficultyScreen.GetComponent<TournamentDifficulty>();

        // Writes 1 against the CPU, else 0, through OnSliderChanged, which stores it in
        // PlayerPrefs and relabels the difficulty button.
        parametri.OnSliderChanged((againstCPU ? 1 : 0));

        // The head is selected before RemoveAt, so swapping these two lines would skip a game.
        Controller.Instance.SelezionaScena(chosenGames[0]);
        chosenGames.RemoveAt(0);
        Controller.Instance.SetCPU(againstCPU);

        ControllerMenu.Instance.EntraInGioco();
        if (againstCPU) Controller.Instance.GiocoPlayerVSCPU(difficulty); else Controller.Instance.GiocoPlayerVSPlayer();
    }
    public List<Gioco> GetGameList()
    {
        return chosenGames;
    }
    public int GetGameIndex()
    {
        // For example, with 3 games and 2 still queued this returns 1. It dereferences
        // chosenGames, which is null outside a tournament.
        return numberOfGames - chosenGames.Count;
    }

    public List<Giocatore> GetRealScore()
    {
        // Keeps only entries whose nome is "P1" or "P2".
        return (from score1 in score where score1.Value.nome == "P1" || score1.Value.nome=="P2" select score1.Value).ToList();
    }
    public void Score(Giocatore giocatore)
    {
        // Dictionary.Add throws if the same id is scored twice.
        score.Add(giocatore.id, giocatore);
    }
    #endregion
    #region
    public void OpenAbortScreen(UnityAction abortCallback = null)
    {

        // The prefab is parented to whichever Canvas FindObjectOfType returns, and the callback
        // goes to the TournamentAbort on that new copy.
        var abortScreenInstance = Instantiate(abortScreenPrefab, FindObjectOfType<Canvas>().transform);
        var abortScreen = abortScreenInstance.GetComponent<TournamentAbort>();
        abortScreen.AddListener(abortCallback);
    }

    public void ReturnToMainMenu()
    {
        isPlayingTournament = false;
        // Closes the abort overlay before the scene is closed.
        TournamentAbort.instance.Resume();
        Controller.Instance.ChiudiScena();
    }

    private string GetChosenGameNames()
    {
        return string.Join(",", chosenGames.Select(x => x.parole.titolo).ToArray());
    }

    private string LogRealScore()
    {
        return string.Join(",", GetRealScore().Select(x => x.Score).ToArray());
    }
    /// <summary>
    /// debug
    /// </summary>
    public void ForceQuit(string caller)
    {
        Application.Quit();
    }
    #endregion
}
