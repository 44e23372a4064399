using CalveNor.TalviDex.Models;
using System;
using UnityEngine;

public class ControllerLivello : MonoBehaviour
{
    public static readonly string REWARDED_AD_PLACEMENT_STRING;

    /// <summary>
    /// Quanto dura di norma un round, in secondi
    /// </summary>
    public const float DURATA_IN_SECONDI_DEL_ROUND = 60f;

    /// <summary>
    /// Chi controlla i giocatori di un livello: due giocatori, la CPU contro un giocatore, o a caso
    /// </summary>
    public enum ControlloGiocatore { Giocatori, CPU, Randomico }

    [SerializeField, HeaderStackable("HeaderStackable")]
    private bool inspector_header_8;

    [ReadOnly] public bool CPU;

    [ReadOnly] public Difficolta impostazioneDifficolta;
    [Header("HeaderAttribute")] public float gameRotationSinglePlayer;
    public float gameRotationMultiplayerPlayer;
    [ReadOnly] public float gameRotation;

    [Header("HeaderAttribute")] public int punteggioPerVincere;
    [ReadOnly] public int punteggioRosso;
    [ReadOnly] public int punteggioBlu;


    public GameObject controlliGiocatoreCPU;

    [ReadOnly, Header("HeaderAttribute")] public bool canTap;
    [ReadOnly] public Controller controller;

    [ReadOnly] public bool inizializzato, vinto;

    /// <summary>
    /// Lo stato del livello: in PARTITA da Inizializza, FINE dalla Vittoria
    /// </summary>
    public enum StatoLivello
    {
        PARTITA,
        FINE
    }

    [ReadOnly] public StatoLivello stato;

    /// <summary>
    /// Zero or less turns off the elastic curve, and the CPU difficulty then sits at the middle of
    /// the interval.
    /// </summary>
    [Tooltip("La differenza di punteggio necessaria per calcolare la difficoltà del livello\r\n" + 
             "e avere uno dei due estremi (fase per cpu o scelta playeri)"), Header("HeaderAttribute")]
    public int differenzaDiPunteggioPerEstremiDifficolta;

    [Header("HeaderAttribute")]
    public Vector2 intervalloDifficoltaEasy;

    public Vector2 intervalloDifficoltaMedium;
    public Vector2 intervalloDifficoltaHard;

    [ReadOnly, SerializeField] public float difficoltaCalcolata;
    [ReadOnly, SerializeField] public float difficoltaCalcolataInversa;

    [SerializeField, LineHorizontalStackable]
    private bool inspector_lineaOrizzontale_24;

    /// <summary>
    /// Any setting other than Facile or Difficile gets the medium interval.
    /// </summary>
    public Vector2 PrendiIntervalloDifficolta()
    {
        switch (impostazioneDifficolta)
        {
            case Difficolta.Facile:
                return intervalloDifficoltaEasy;
            case Difficolta.Difficile:
                return intervalloDifficoltaHard;
            default:
                return intervalloDifficoltaMedium;
        }
    }

    /// <summary>
    /// Calcola la difficoltà della CPU dentro l'intervallo della difficoltà scelta: elastica (più il giocatore Rosso
    /// è avanti di punti, più la CPU si avvicina all'estremo difficile; più è indietro, più a quello facile) o casuale.
    /// </summary>
    public void CalcolaDifficolta(TipoCalcoloDifficolta tipoCalcoloDifficolta = TipoCalcoloDifficolta.Elastico)
    {
        var intervallo = PrendiIntervalloDifficolta();

        switch (tipoCalcoloDifficolta)
        {
            case TipoCalcoloDifficolta.Elastico:
                var differenza = punteggioRosso - punteggioBlu;
                // Example: with 4 as the difference for the extremes, Rosso 5 and Blu 3 give t =
                // 0.75, so an interval of (0.2, 0.6) gives 0.5. InverseLerp clamps, so a lead
                // beyond 4 stays at an end of the interval.
                var t = differenzaDiPunteggioPerEstremiDifficolta > 0
                    ? Mathf.InverseLerp(-differenzaDiPunteggioPerEstremiDifficolta, differenzaDiPunteggioPerEstremiDifficolta, differenza)
                    : 0.5f;
                ImpostaDifficolta(Mathf.Lerp(intervallo.x, intervallo.y, t));
                break;
            case TipoCalcoloDifficolta.Casuale:
                ImpostaDifficolta(UnityEngine.Random.Range(intervallo.x, intervallo.y));
                break;
        }
    }

    public void ImpostaDifficolta(float valore)
    {
        difficoltaCalcolata = valore;
        difficoltaCalcolataInversa = 1f - valore;
    }

    /// <summary>
    /// Prende dal Controller la modalità (CPU o 2 giocatori) e la difficoltà scelte nel menu e prepara il livello
    /// </summary>
    public virtual void Start()
    {
        // Controller.Instance must already exist, and CPU and the difficulty are read here before
        // the steps below that use them.
        controller = Controller.Instance;
        CPU = controller.CPU;
        impostazioneDifficolta = controller.impostazioneDifficolta;
        gameRotation = CPU ? gameRotationSinglePlayer : gameRotationMultiplayerPlayer;

        SetControlliCPU();
        controller.AttivaMenu();

        Inizializza();
    }

    /// <summary>
    /// Azzera i punteggi e li mostra, calcola la difficoltà: il livello è pronto per una nuova partita
    /// </summary>
    public virtual void Inizializza()
    {
        punteggioRosso = 0;
        punteggioBlu = 0;
        vinto = false;
        canTap = true;

        controller.Punto(Giocatore.Rosso, punteggioRosso, false);
        controller.Punto(Giocatore.Blu, punteggioBlu, false);

        // After the reset the difference is 0, so the elastic t is 0.5 and the CPU starts at the
        // middle of the interval.
        CalcolaDifficolta();
        inizializzato = true;
        stato = StatoLivello.PARTITA;
    }

    /// <summary>
    /// I controlli del giocatore Blu sono della CPU solo se si gioca contro la CPU
    /// </summary>
    public void SetControlliCPU()
    {
        SetControlliCPU(CPU);
    }

    public void SetControlliCPU(bool valore)
    {
        // A level without CPU controls leaves the field empty, and then this does nothing.
        if (controlliGiocatoreCPU != null) controlliGiocatoreCPU.SetActive(valore);
    }

    /// <summary>
    /// Returns true once the score reaches punteggioPerVincere. Nothing checks vinto, so every
    /// later point also returns true and wins again.
    /// </summary>
    public bool AumentaPunteggioGiocatore(Giocatore giocatore, int puntiDaAggiungere = 1,
        bool chiamaCallbackVittoriaAutomatica = true, Action<Giocatore> callbackVittoria = null,
        float tempoAttesaVittoria = 0, TipoCalcoloDifficolta tipoCalcoloDifficolta = TipoCalcoloDifficolta.Elastico)
    {
        if (giocatore == Giocatore.Rosso) punteggioRosso += puntiDaAggiungere;
        else punteggioBlu += puntiDaAggiungere;

        controller.Punto(giocatore, GetPunteggioGiocatore(giocatore));
        // Difficulty is updated before the win check, so it follows the new score even on the
        // winning point.
        CalcolaDifficolta(tipoCalcoloDifficolta);

        // Vittoria: il giocatore è arrivato ai punti per vincere
        if (GetPunteggioGiocatore(giocatore) < punteggioPerVincere) return false;

        vinto = true;
        // With the flag off, only vinto is set and the caller must end the match. A given callback
        // replaces Vittoria, so tempoAttesaVittoria is then unused.
        if (chiamaCallbackVittoriaAutomatica)
        {
            if (callbackVittoria != null) callbackVittoria(giocatore);
            else Vittoria(giocatore, tempoAttesaVittoria);
        }
        return true;
    }

    /// <summary>
    /// Unlike AumentaPunteggioGiocatore, the automatic victory is off by default. The match ends at
    /// zero or below: taking 2 from 1 leaves -1 and still returns true.
    /// </summary>
    public bool DiminuisciPunteggioGiocatore(Giocatore giocatore, int puntiDaTogliere = 1,
        bool chiamaCallbackVittoriaAutomatica = false, Action<Giocatore> callbackVittoria = null,
        float tempoAttesaVittoria = 0, TipoCalcoloDifficolta tipoCalcoloDifficolta = TipoCalcoloDifficolta.Elastico,
        bool invertiCondizioneVittoria = false)
    {
        if (giocatore == Giocatore.Rosso) punteggioRosso -= puntiDaTogliere;
        else punteggioBlu -= puntiDaTogliere;

        controller.Punto(giocatore, GetPunteggioGiocatore(giocatore));
        CalcolaDifficolta(tipoCalcoloDifficolta);

        // Il giocatore è rimasto senza punti: vince l'avversario (o lui stesso se la condizione è invertita)
        if (GetPunteggioGiocatore(giocatore) > 0) return false;

        // Normally the opponent wins, so Rosso at zero makes Blu the winner. With the condition
        // inverted, Rosso wins.
        var vincitore = invertiCondizioneVittoria
            ? giocatore
            : (giocatore == Giocatore.Rosso ? Giocatore.Blu : Giocatore.Rosso);

        vinto = true;
        if (chiamaCallbackVittoriaAutomatica)
        {
            if (callbackVittoria != null) callbackVittoria(vincitore);
            else Vittoria(vincitore, tempoAttesaVittoria);
        }
        return true;
    }

    /// <summary>
    /// Fine partita: dopo tempoAttesa il Controller mostra il vincitore (null = pareggio) e riporta al menu
    /// </summary>
    public virtual void Vittoria(Giocatore? giocatore, float tempoAttesa = 0)
    {
        vinto = true;
        canTap = false;
        stato = StatoLivello.FINE;

        // vinto, canTap and stato change at once, and only the Controller's call waits for
        // tempoAttesa.
        if (tempoAttesa > 0) LeanTween.delayedCall(gameObject, tempoAttesa, () => controller.Vittoria(giocatore));
        else controller.Vittoria(giocatore);
    }

    /// <summary>
    /// Unlike Vittoria, stato is left as it is.
    /// </summary>
    public void GameFinishedSingle(GameFinishedState gameFinishedState, bool canShowRatePopup, float delay = 0,
        bool showAnimation = true)
    {
        vinto = true;
        canTap = false;

        if (delay > 0) LeanTween.delayedCall(gameObject, delay, () => controller.GameFinishedSingle(gameFinishedState, canShowRatePopup, showAnimation));
        else controller.GameFinishedSingle(gameFinishedState, canShowRatePopup, showAnimation);
    }

    /// <summary>
    /// Il collider su cui si è rilasciato il tocco diventa un trigger: ciò che vi si lancia sopra lo attraversa
    /// </summary>
    public static void MettiTriggerExtra(RaycastHit hit)
    {
        hit.collider.isTrigger = true;
    }

    public int GetPunteggioGiocatore(Giocatore giocatore) => giocatore == Giocatore.Rosso ? punteggioRosso : punteggioBlu;

    /// <summary>
    /// A tie returns Rosso.
    /// </summary>
    public Giocatore GetGiocatoreConPunteggioMaggiore() => punteggioBlu > punteggioRosso ? Giocatore.Blu : Giocatore.Rosso;

    /// <summary>
    /// This is an absolute value, so it does not tell who leads.
    /// </summary>
    public int GetDifferenzaPunteggi() => Mathf.Abs(punteggioRosso - punteggioBlu);
}
