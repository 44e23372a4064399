using System;
using UnityEngine;

/// <summary>
/// Un tocco sullo schermo (un dito, o il mouse come dito 0) dalla pressione al rilascio.
/// Lo crea il Touchable che lo riceve, o uno script (CPU, tocco virtuale) con isFromScript a true.
/// </summary>
[Serializable]
public class Tocco
{
    /// <summary>Id del dito (0 per il mouse).</summary>
    public int fingerId;
    public TouchPhase fase;
    /// <summary>Posizione sullo schermo in pixel.</summary>
    public Vector3 posizione;
    /// <summary>Posizione sullo schermo alla pressione.</summary>
    public Vector3 posizioneIniziale;
    /// <summary>Punto del mondo sotto il dito, sul near clip plane della telecamera.</summary>
    public Vector3 pointOnClipPlane;
    /// <summary>Direzione del raggio che parte dalla telecamera e passa per il dito.</summary>
    public Vector3 direzioneRaggia;
    /// <summary>Time.time della pressione.</summary>
    public float tempoInizio;
    /// <summary>Secondi passati dalla pressione.</summary>
    public float durata;
    /// <summary>1 per un tap, 2 per un doppio tap.</summary>
    public int numeroTap = 1;
    /// <summary>Il tocco è stato creato da uno script e non da un dito.</summary>
    public bool isFromScript;
    /// <summary>Il Touchable che ha ricevuto il tocco.</summary>
    public Touchable touchable;
    /// <summary>Per la Spada: di chi è il tocco ("player" o "ai") e di quale colore (rosso, blu o entrambi).</summary>
    public string team;
    public bool red, blue;

    public Tocco()
    {
    }

    /// <summary>Tocco da script che dura il tempo dato (doppioTap: il secondo tap di un doppio tap).</summary>
    public Tocco(float durata, bool doppioTap = false)
    {
        this.durata = durata;
        numeroTap = doppioTap ? 2 : 1;
        isFromScript = true;
    }

    /// <summary>Tocco da script nella posizione dello schermo data, premuto da durata secondi.</summary>
    public Tocco(Vector3 posizione, float durata)
    {
        this.posizione = posizione;
        posizioneIniziale = posizione;
        this.durata = durata;
        isFromScript = true;
    }

    /// <summary>
    /// Rilascia il tocco: il suo Touchable consegna il rilascio a chi ascolta.
    /// </summary>
    public void OnRelease()
    {
        if (touchable) touchable.Rilascia(this);
    }
}

/// <summary>
/// UnityEvent con il tocco come parametro.
/// </summary>
[Serializable]
public class EventoTocco : UnityEngine.Events.UnityEvent<Tocco>
{
}
