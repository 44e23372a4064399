using CalveNor.TalviDex.Models;
using System;
using UnityEngine;

public class ControllerLivello : MonoBehaviour
{
    public static readonly string REWARDED_AD_PLACEMENT_STRING;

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

    public Vector2 PrendiIntervalloDifficolta() => default;

    public void CalcolaDifficolta(TipoCalcoloDifficolta tipoCalcoloDifficolta = TipoCalcoloDifficolta.Elastico)
    {
    }

    public void ImpostaDifficolta(float valore)
    {
    }

    public virtual void Start()
    {
    }

    public virtual void Inizializza()
    {
    }

    public void SetControlliCPU()
    {
    }

    public void SetControlliCPU(bool valore)
    {
    }

    public bool AumentaPunteggioGiocatore(Giocatore giocatore, int puntiDaAggiungere = 1,
        bool chiamaCallbackVittoriaAutomatica = true, Action<Giocatore> callbackVittoria = null,
        float tempoAttesaVittoria = 0, TipoCalcoloDifficolta tipoCalcoloDifficolta = TipoCalcoloDifficolta.Elastico)
    {
        return default;
    }

    public bool DiminuisciPunteggioGiocatore(Giocatore giocatore, int puntiDaTogliere = 1,
        bool chiamaCallbackVittoriaAutomatica = false, Action<Giocatore> callbackVittoria = null,
        float tempoAttesaVittoria = 0, TipoCalcoloDifficolta tipoCalcoloDifficolta = TipoCalcoloDifficolta.Elastico,
        bool invertiCondizioneVittoria = false)
    {
        return false;
    }

    public virtual void Vittoria(Giocatore? giocatore, float tempoAttesa = 0)
    {
    }

    public void GameFinishedSingle(GameFinishedState gameFinishedState, bool canShowRatePopup, float delay = 0,
        bool showAnimation = true)
    {
    }

    public int GetPunteggioGiocatore(Giocatore giocatore) => 0;

    public Giocatore GetGiocatoreConPunteggioMaggiore() => default;

    public int GetDifferenzaPunteggi() => 0;
}
