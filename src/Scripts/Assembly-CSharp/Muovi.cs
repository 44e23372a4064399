/*
 * Moves its GameObject along an AnimationCurve between two endpoints captured in Start. The
 * endpoints are either the world positions of two Transforms or the starting position plus
 * vettoreMovimento. In local mode on a RectTransform, the anchoredPosition is used instead. While
 * isPlaying is set, Update advances the cycle through AggiornaMovimento, then checks every
 * EventoAnimazione against percentualeProgresso and fires each one when progress passes its
 * threshold. Each cycle end sets animazioneOneShotConclusa, which PlayOneShotCoroutine waits on so
 * it can stop playback after one cycle.
 */
using System;
using System.Collections;
using UnityEngine;

public class Muovi : MonoBehaviour
{
    [Tooltip("True: in Element is Playing")]
    public bool isPlaying;
 
    [Tooltip("Movimento da Vector3:  posizione ed da un punto a un altro\n Movimento da transform: setta i valori allo start e comincia il movimento")]
    [Space]
    public TipoMovimento tipoMovimento;

    [Tooltip("ON: posizione locale, OFf: posizione World")]
    [EnableIf("tipoMovimento", TipoMovimento.Vector3)]
    public bool isLocale;
    [Tooltip("di quanto si muove dal punto in cui e'")]
    [EnableIf("tipoMovimento", TipoMovimento.Vector3)]
    public Vector3 vettoreMovimento;

    [Tooltip("gameObject da cui cominciare il movimento")]
    [EnableIf("tipoMovimento", TipoMovimento.Transform)]
    public Transform posizioneIniziale;

    [EnableIf("tipoMovimento", TipoMovimento.Transform), Tooltip("gameObject da cui cominciare il movimento")]
    public Transform posizioneFinale;

    [Space, Tooltip("velocita' di movimento")]
    public float velocita;

    [Tooltip("si muove a prescindere dalla velocità assegnata")]
    public bool timeIndipendent;

    [Tooltip("definisci la curva del tuo movimento a tuo piacimento")]
    public AnimationCurve curva;

    [Tooltip("il tempo di pausa tra un' animazione e l'altra, prevale sull'animazione")]
    public float pausaTraAnimazioni;

    [Tooltip("l'offset dell'animazione (tra 0 e 1)")]
    [Range(0, 1)]
    public float offsetAnimazione;

    [ReadOnly]
    [RangeStackable]
    public float percentualeProgresso;

    [Space]
    [EnableInPlayMode]
    [ButtonInspector]
    [SerializeField]
    private bool inspector_bottone_PlayOneShot;

    [Header("Aggiunta Eventi")]
    [Space]
    [Reordable]
    public EventoAnimazione[] eventiAnimazione;

    [SerializeField]
    [ButtonInspector]
    private bool inspector_bottone_54;

    // -----------------------
    // Private Fields
    // -----------------------
    private float tempo;
    private Transform trans;

    private Vector3 posizioneInizialeVettore;
    private Vector3 posizioneInizialeVettoreAnchored;

    private Vector3 posizioneFinaleVettore;
    private Vector3 posizioneFinaleVettoreAnchored;

    /// <summary>
    /// Raw progress through the current cycle, from 0 to 1, before offsetAnimazione is added.
    /// </summary>
    private float t;
    private float tempoPausa;

    private float deltaTime;
    /// <summary>
    /// Seconds of pause remaining; while this is above zero, AggiornaMovimento returns without
    /// moving.
    /// </summary>
    private float timerPausaTraAnimazioni;
    private float valoreParametro;

    /// <summary>
    /// Set at the end of every cycle; PlayOneShotCoroutine clears it and then waits for it.
    /// </summary>
    private bool animazioneOneShotConclusa;

    /// <summary>
    /// Progress from the previous Update, used to detect when progress crosses an event threshold
    /// on its way up.
    /// </summary>
    private float oldPercentualeProgresso;
    private RectTransform rectTrans;
    private bool hasRectTrans;

    #region Unity Methods

    private bool IsMovimentoTransform()
    {
        // Transform mode counts as valid only when both endpoints are assigned; otherwise Update
        // skips both movement and events.
        return tipoMovimento == TipoMovimento.Transform && posizioneIniziale != null && posizioneFinale != null;
    }


    // Use this for initialization
    private void Start()
    {
        trans = transform;
        rectTrans = GetComponent<RectTransform>();
        hasRectTrans = rectTrans != null;
        if (tipoMovimento == TipoMovimento.Transform)
        {
            // Movimento da transform: prende i valori allo start
            if (IsMovimentoTransform())
            {
                // The endpoints are read once, so moving the two Transforms later does not change
                // the path.
                posizioneInizialeVettore = posizioneIniziale.position;
                posizioneFinaleVettore = posizioneFinale.position;
            }
        }
        else if (isLocale && hasRectTrans)
        {
            // anchoredPosition is two-dimensional, so the z of vettoreMovimento is added here but
            // dropped when AggiornaMovimento writes it back.
            posizioneInizialeVettoreAnchored = rectTrans.anchoredPosition;
            posizioneFinaleVettoreAnchored = posizioneInizialeVettoreAnchored + vettoreMovimento;
        }
        else
        {
            // Movimento da Vector3: di quanto si muove dal punto in cui è
            posizioneInizialeVettore = isLocale ? trans.localPosition : trans.position;
            posizioneFinaleVettore = posizioneInizialeVettore + vettoreMovimento;
        }
        t = 0;
        // Starting at the offset matches the value AggiornaMovimento computes when t is 0.
        percentualeProgresso = offsetAnimazione;
        oldPercentualeProgresso = percentualeProgresso;
    }

    /// <summary>
    /// Fa avanzare il movimento lungo la curva; alla fine del ciclo attende la pausa e ricomincia.
    /// </summary>
    private void AggiornaMovimento()
    {
        deltaTime = timeIndipendent ? Time.unscaledDeltaTime : Time.deltaTime;
        // During the pause, percentualeProgresso keeps its last value, so no event sees a change.
        if (timerPausaTraAnimazioni > 0)
        {
            timerPausaTraAnimazioni -= deltaTime;
            return;
        }
        t += deltaTime * velocita;
        // An overshooting frame is clamped, so the cycle ends exactly at the curve's end: with
        // velocita 2, t at 0.9 and a deltaTime of 0.1, t reaches 1.1 and becomes 1.
        bool fineCiclo = t >= 1;
        if (fineCiclo)
        {
            t = 1;
        }
        // The offset shifts the phase and wraps it into 0 to 1: an offset of 0.3 with t at 0.8
        // gives 1.1, which becomes 0.1. A sum of exactly 1 is not wrapped.
        percentualeProgresso = t + offsetAnimazione;
        if (percentualeProgresso > 1)
        {
            percentualeProgresso -= 1;
        }
        // LerpUnclamped lets curve values below 0 or above 1 carry the object past the endpoints.
        valoreParametro = curva.Evaluate(percentualeProgresso);
        if (tipoMovimento == TipoMovimento.Vector3 && isLocale && hasRectTrans)
        {
            rectTrans.anchoredPosition = Vector3.LerpUnclamped(posizioneInizialeVettoreAnchored, posizioneFinaleVettoreAnchored, valoreParametro);
        }
        else if (tipoMovimento == TipoMovimento.Vector3 && isLocale)
        {
            trans.localPosition = Vector3.LerpUnclamped(posizioneInizialeVettore, posizioneFinaleVettore, valoreParametro);
        }
        else
        {
            // Transform mode always lands here and works in world positions.
            trans.position = Vector3.LerpUnclamped(posizioneInizialeVettore, posizioneFinaleVettore, valoreParametro);
        }
        if (fineCiclo)
        {
            // t is reset only after the end position has been applied, and the pause is armed
            // before the next cycle begins.
            t = 0;
            timerPausaTraAnimazioni = pausaTraAnimazioni;
            animazioneOneShotConclusa = true;
        }
    }

    /// <summary>
    /// Grows the array by one, shifts every entry down by one slot and puts the new event at index
    /// 0.
    /// </summary>
    private void AggiungiEvento()
    {
        EventoAnimazione newAnimazione = new EventoAnimazione();
        Array.Resize(ref eventiAnimazione, eventiAnimazione.Length + 1);
        for (int i = eventiAnimazione.Length - 2; i >= 0; i--)
        {
            eventiAnimazione[i + 1] = eventiAnimazione[i];
        }
        eventiAnimazione[0] = newAnimazione;
    }

    // Update is called once per frame
    private void Update()
    {
        // Events are checked whether or not isPlaying is set.
        if ((Application.isPlaying)
            &&
            (IsMovimentoTransform() || tipoMovimento == TipoMovimento.Vector3)
            )
        {
            if (isPlaying)
            {
                AggiornaMovimento();
            }

            for (int k = 0; k < eventiAnimazione.Length; k++)
            {
                // A single event fires on the first frame that progress is above its threshold,
                // including the very first frame if progress already starts above it. It is then
                // marked so it does not fire again until it is rearmed.
                if (!eventiAnimazione[k].isDueVolte && !eventiAnimazione[k].alreadyEmessed && percentualeProgresso > eventiAnimazione[k].percentualeProgressoEmittente)
                {
                    eventiAnimazione[k].OnAnimazioneEmessa.Invoke();
                    if (!eventiAnimazione[k].isDueVolte)
                    {
                        eventiAnimazione[k].alreadyEmessed = true;
                    }
                }
                else if (eventiAnimazione[k].isDueVolte &&
                    !eventiAnimazione[k].alreadyEmessed &&
                   (oldPercentualeProgresso != percentualeProgresso &&
                    (percentualeProgresso == eventiAnimazione[k].percentualeProgressoEmittente ||
                    (percentualeProgresso > eventiAnimazione[k].percentualeProgressoEmittente && oldPercentualeProgresso < eventiAnimazione[k].percentualeProgressoEmittente))
                   ))
                {
                    // isDueVolte events are never marked, so they fire on every frame where
                    // progress lands on the threshold or moves up past it: with a threshold of
                    // 0.5, going from 0.45 to 0.55 fires the event.
                    eventiAnimazione[k].OnAnimazioneEmessa.Invoke();
                    if (!eventiAnimazione[k].isDueVolte)
                    {
                        eventiAnimazione[k].alreadyEmessed = true;
                    }
                }
                else if (eventiAnimazione[k].alreadyEmessed && percentualeProgresso < eventiAnimazione[k].percentualeProgressoEmittente)
                {
                    // Rearms a fired event once progress drops below its threshold, as it does
                    // when the cycle wraps back toward its start.
                    eventiAnimazione[k].alreadyEmessed = false;
                }
            }

            // Recorded after the loop so that every event compares against the same previous
            // value.
            oldPercentualeProgresso = percentualeProgresso;
        }
    }
    #endregion

    #region Funzioni Uniche
    private void BottonePlayOneShot()
    {
        PlayOneShot();
    }

    public void PlayOneShot()
    {
        StartCoroutine(PlayOneShotCoroutine());
    }

    private IEnumerator PlayOneShotCoroutine()
    {
        yield return new WaitForEndOfFrame();
        animazioneOneShotConclusa = false;
        isPlaying = true;
        // Playback continues until the current cycle reaches a t of 1 from wherever t stood, so it
        // is not necessarily a full fresh cycle. A pause armed by an earlier cycle is waited out
        // first.
        yield return new WaitUntil(() => animazioneOneShotConclusa);
        isPlaying = false;
    }

    public void SetIsPlaying(bool val)
    {
        isPlaying = val;
    }
    #endregion

    private void OnValidate()
    {
        // Keeps the stored progress between 0 and 1 whenever the component is changed in the
        // inspector.
        if (percentualeProgresso < 0)
        {
            percentualeProgresso = 0;
        }
        else if (percentualeProgresso > 1)
        {
            percentualeProgresso = 1;
        }
        if (Application.isPlaying == false)
        {
            animazioneOneShotConclusa = false;
        }
    }

    private void Reset()
    {
        // Unity calls this when the component is added or reset in the editor; it caches the
        // transform and clears the counters.
        trans = gameObject.transform;
        t = 0;
        deltaTime = 0;
    }

    public enum TipoMovimento
    {
        Vector3,
        Transform
    }
}
