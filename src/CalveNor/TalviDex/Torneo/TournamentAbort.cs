/*
 * Implements the tournament abort overlay as a scene-persistent singleton whose Start resets
 * Time.timeScale to 1. Abort ends the current level and then notifies every listener added through
 * AddListener. If the level is already in FINE, it either returns to the lobby or closes and
 * resets the active scene, depending on canTap. Otherwise it clears touches still held, marks the
 * level FINE, updates the interval screen and returns to the main menu. Both Resume and Abort
 * destroy the overlay.
 */
using UnityEngine;
using UnityEngine.Events;

namespace CalveNor.TalviDex.Torneo;

public class TournamentAbort : MonoBehaviour
{
    /// <summary>
    /// Cleared in OnDestroy so a destroyed overlay is not reached through this field.
    /// </summary>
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

        // Created in Awake, which Instantiate runs before OpenAbortScreen calls AddListener.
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
        var livello = FindObjectOfType<ControllerLivello>();
        // The fallback search includes inactive objects, since the result screen may be hidden.
        var result = TournamentResult.instance ?? FindObjectOfType<TournamentResult>(true);
        result.tournamentResult.gameObject.GetComponent<RectTransform>().localPosition = new Vector3(0, 0, 0);

        Tournament.instance.isPlayingTournament = false;
        result.enabled = false;

        if (livello.stato == ControllerLivello.StatoLivello.FINE)
        {
            if (!livello.canTap)
            {
                Tournament.instance.ReturnToLobby();
            }
            else
            {
                Controller.Instance.ChiudiScena();
                Controller.Instance.ResettaScenaAttiva();
            }
        }
        else
        {
            // Only touches on elements still being pressed are cleared, so a held press does not
            // carry over after the abort.
            foreach (var item in livello.GetComponentsInChildren<Touchable>())
            {
                if (item.isPressing)
                {
                    item.tocchi.Clear();
                }
            }
            livello.canTap = false;
            if (!livello.canTap)
            {
                // Marking the level FINE here keeps a later Abort on the first branch.
                livello.stato = ControllerLivello.StatoLivello.FINE;
                Tournament.instance.UpdateIntervalScreen();
                Tournament.instance.AbortTournament();
                Controller.Instance.DisattivaMenu();
                Tournament.instance.ReturnToMainMenu();
            }
            else
            {

                Tournament.instance.OpenAbortScreen(() => Resume());
            }

        }
        // The listeners run only after the level and tournament state are updated, and then the
        // overlay removes itself.
        livello.vinto = true;
        //NON RIMUOVERE ASSOLUTAMENTE
        //invoca l'evento per abortire
        onAbort.Invoke();

        Destroy(this.gameObject);
    }
    
}
