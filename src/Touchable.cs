using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Riceve i tocchi sul collider del suo oggetto (Input.touches, o il mouse come tocco 0 quando non ci sono tocchi)
/// e li consegna a chi ascolta:
/// - agli script dello stesso oggetto i messaggi OnPress, OnKeep (ogni frame in cui è tenuto), OnRelease, OnSwipe (un rilascio
///   lontano dalla pressione), OnTap e OnDoubleTap con il Tocco;
/// - a chi si iscrive da codice gli eventi actionDown, actionMove e actionUp con il Tocco;
/// - a chi è collegato dall'inspector gli eventi OnPress, OnCountinuosClick (ogni frame in cui è tenuto), OnRelease, OnTap e OnDoubleTap,
///   e OnSwipe con il Tocco.
/// Il collider può essere 2D (punto del mondo sotto il dito) o 3D (raggio dalla telecamera principale).
/// </summary>
public class Touchable : MonoBehaviour
{
    [Tooltip("Il giocatore a cui appartiene quest'area di tocco")]
    public Giocatore giocatore;
    [Tooltip("Durata massima in secondi di un tocco perché sia un tap")]
    public float durataMassimaTap = 0.3f;
    [Tooltip("Tempo massimo in secondi tra due tap perché siano un doppio tap")]
    public float intervalloDoppioTap = 0.3f;
    [Tooltip("Distanza minima in pixel tra la pressione e il rilascio perché il tocco sia uno swipe")]
    public float distanzaMinimaSwipe = 50f;

    [Header("Stato")]
    [ReadOnly] public bool isActive;
    [ReadOnly] public bool isPressing;
    [Tooltip("L'ultimo tocco rilasciato è stato un tap")]
    [ReadOnly] public bool cliccato;
    [Tooltip("Posizione sullo schermo dell'ultimo tocco")]
    [ReadOnly] public Vector3 posizioneTocco;
    [Tooltip("Il primo dei tocchi che tengono premuto l'oggetto")]
    [ReadOnly, NonSerialized] public Tocco pointerCorrente;
    [ReadOnly] public List<Tocco> tocchi = new List<Tocco>();

    [Header("Eventi")]
    public UnityEvent OnPress = new UnityEvent();
    public UnityEvent OnCountinuosClick = new UnityEvent();
    public UnityEvent OnRelease = new UnityEvent();
    public UnityEvent OnTap = new UnityEvent();
    public UnityEvent OnDoubleTap = new UnityEvent();
    public EventoTocco OnSwipe = new EventoTocco();

    public event Action<Tocco> actionDown;
    public event Action<Tocco> actionMove;
    public event Action<Tocco> actionUp;

    private float tempoUltimoTap = float.NegativeInfinity;

    private void Update()
    {
        if (Input.touchCount > 0)
        {
            for (int i = 0; i < Input.touchCount; i++)
            {
                Touch touch = Input.GetTouch(i);
                Gestisci(touch.fingerId, touch.position, touch.phase);
            }
        }
        else if (Input.GetMouseButtonDown(0))
        {
            Gestisci(0, Input.mousePosition, TouchPhase.Began);
        }
        else if (Input.GetMouseButton(0))
        {
            Gestisci(0, Input.mousePosition, TouchPhase.Moved);
        }
        else if (Input.GetMouseButtonUp(0))
        {
            Gestisci(0, Input.mousePosition, TouchPhase.Ended);
        }

        // I tocchi il cui dito non c'è più vengono rilasciati
        for (int i = tocchi.Count - 1; i >= 0; i--)
        {
            if (i < tocchi.Count && !tocchi[i].isFromScript && !DitoPresente(tocchi[i].fingerId))
                Rilascia(tocchi[i]);
        }
    }

    private void OnDisable()
    {
        foreach (Tocco tocco in tocchi) tocco.fase = TouchPhase.Canceled;
        tocchi.Clear();
        pointerCorrente = null;
        isActive = isPressing = false;
    }

    private void Gestisci(int fingerId, Vector3 posizione, TouchPhase fase)
    {
        Tocco tocco = TrovaTocco(fingerId);

        if (fase == TouchPhase.Began)
        {
            if (tocco != null || !IsColliding(posizione)) return;

            tocco = new Tocco
            {
                fingerId = fingerId,
                posizione = posizione,
                posizioneIniziale = posizione,
                tempoInizio = Time.time
            };
            AggiornaRaggio(tocco);
            Premi(tocco);
        }
        else if (tocco != null)
        {
            tocco.fase = fase;
            tocco.posizione = posizione;
            tocco.durata = Time.time - tocco.tempoInizio;
            posizioneTocco = posizione;
            AggiornaRaggio(tocco);

            if (fase == TouchPhase.Ended || fase == TouchPhase.Canceled)
            {
                Rilascia(tocco);
            }
            else
            {
                gameObject.SendMessage("OnKeep", tocco, SendMessageOptions.DontRequireReceiver);
                actionMove?.Invoke(tocco);
                OnCountinuosClick.Invoke();
            }
        }
    }

    /// <summary>
    /// Consegna la pressione del tocco a chi ascolta e lo tiene finché non viene rilasciato.
    /// </summary>
    private void Premi(Tocco tocco)
    {
        tocco.fase = TouchPhase.Began;
        tocco.touchable = this;
        tocchi.Add(tocco);
        isActive = isPressing = true;
        posizioneTocco = tocco.posizione;

        gameObject.SendMessage("OnPress", tocco, SendMessageOptions.DontRequireReceiver);
        actionDown?.Invoke(tocco);
        OnPress.Invoke();

        if (pointerCorrente == null) pointerCorrente = tocco;
    }

    /// <summary>
    /// Simula una pressione da script (ad esempio per la CPU) al centro dell'oggetto:
    /// consegna la pressione con un tocco creato dallo script, senza tenerlo premuto.
    /// </summary>
    public void Press()
    {
        Tocco tocco = new Tocco(0f) { touchable = this, fingerId = -1, tempoInizio = Time.time };
        Camera telecamera = Camera.main;
        if (telecamera)
        {
            tocco.posizione = tocco.posizioneIniziale = telecamera.WorldToScreenPoint(transform.position);
            AggiornaRaggio(tocco);
        }
        posizioneTocco = tocco.posizione;

        gameObject.SendMessage("OnPress", tocco, SendMessageOptions.DontRequireReceiver);
        actionDown?.Invoke(tocco);
        OnPress.Invoke();
    }

    /// <summary>
    /// Consegna il rilascio del tocco a chi ascolta e, se è stato breve, il tap (o il doppio tap).
    /// </summary>
    public void Rilascia(Tocco tocco)
    {
        tocchi.Remove(tocco);
        if (tocco.fase != TouchPhase.Canceled) tocco.fase = TouchPhase.Ended;
        if (!tocco.isFromScript) tocco.durata = Time.time - tocco.tempoInizio;
        isActive = isPressing = tocchi.Count > 0;
        if (pointerCorrente == tocco) pointerCorrente = tocchi.Count > 0 ? tocchi[0] : null;

        gameObject.SendMessage("OnRelease", tocco, SendMessageOptions.DontRequireReceiver);
        actionUp?.Invoke(tocco);
        OnRelease.Invoke();

        if (tocco.fase == TouchPhase.Ended && Vector3.Distance(tocco.posizione, tocco.posizioneIniziale) >= distanzaMinimaSwipe)
        {
            gameObject.SendMessage("OnSwipe", tocco, SendMessageOptions.DontRequireReceiver);
            OnSwipe.Invoke(tocco);
        }

        cliccato = tocco.fase == TouchPhase.Ended && tocco.durata <= durataMassimaTap;
        if (!cliccato) return;

        bool doppio = Time.time - tempoUltimoTap <= intervalloDoppioTap;
        tempoUltimoTap = doppio ? float.NegativeInfinity : Time.time;
        tocco.numeroTap = doppio ? 2 : 1;
        if (doppio)
        {
            gameObject.SendMessage("OnDoubleTap", tocco, SendMessageOptions.DontRequireReceiver);
            OnDoubleTap.Invoke();
        }
        else
        {
            gameObject.SendMessage("OnTap", tocco, SendMessageOptions.DontRequireReceiver);
            OnTap.Invoke();
        }
    }

    /// <summary>
    /// Passa a questo Touchable lo stato di click e la posizione di un altro.
    /// </summary>
    public void AddCliccato(Touchable touchable)
    {
        touchable.cliccato = cliccato;
        touchable.posizioneTocco = posizioneTocco;
    }

    /// <summary>
    /// Vero se il punto dello schermo cade sul collider dell'oggetto (2D o 3D) visto dalla telecamera principale.
    /// </summary>
    public bool IsColliding(Vector3 posizioneSchermo)
    {
        Camera telecamera = Camera.main;
        if (!telecamera) return false;

        Collider2D collider2D = GetComponent<Collider2D>();
        if (collider2D && collider2D.enabled)
        {
            Vector2 punto = telecamera.ScreenToWorldPoint(posizioneSchermo);
            return Array.IndexOf(Physics2D.OverlapPointAll(punto, Physics2D.AllLayers), collider2D) >= 0;
        }

        Collider collider3D = GetComponent<Collider>();
        if (collider3D && collider3D.enabled)
            return collider3D.Raycast(telecamera.ScreenPointToRay(posizioneSchermo), out RaycastHit _, Mathf.Infinity);

        return false;
    }

    private Tocco TrovaTocco(int fingerId)
    {
        foreach (Tocco tocco in tocchi)
            if (!tocco.isFromScript && tocco.fingerId == fingerId) return tocco;
        return null;
    }

    private static bool DitoPresente(int fingerId)
    {
        if (Input.touchCount == 0) return fingerId == 0 && Input.GetMouseButton(0);
        for (int i = 0; i < Input.touchCount; i++)
            if (Input.GetTouch(i).fingerId == fingerId) return true;
        return false;
    }

    private static void AggiornaRaggio(Tocco tocco)
    {
        Camera telecamera = Camera.main;
        if (!telecamera) return;
        Ray raggio = telecamera.ScreenPointToRay(tocco.posizione);
        tocco.pointOnClipPlane = telecamera.ScreenToWorldPoint(
            new Vector3(tocco.posizione.x, tocco.posizione.y, telecamera.nearClipPlane));
        tocco.direzioneRaggia = raggio.direction;
    }
}
