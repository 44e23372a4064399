/*
 * Animates a GameObject's local scale, either by evaluating a curve against elapsed time or by
 * easing toward a target scale, and fires inspector-configured events as a progress value crosses
 * their thresholds. Start captures the initial scale. Update then works out the target, advances
 * or applies the scale and passes progress to AggiornaEvento for each event. PlayOneShot and
 * SetIsPlaying drive playback from outside by changing isPlaying and currentKeyframe, which Update
 * reads on later frames.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Scala : MonoBehaviour
{
    public enum TipoScala
    {
        Assoluta,
        Relativa
    }

    [Tooltip("Se abilitato prova ad avviare l'animazione")]
    public bool isPlaying;
    [Tooltip("La media delle x,y,z assolute")][Space]
    public Vector3 scalaFinale;
    [Tooltip("Definisce se questo comportamento di scala va a scalare un oggetto con un valore assoluto o relativo")]
    public TipoScala tipoScala;
    [Tooltip("Velocita di engine")]
    public float velocita = 1;
    [Tooltip("Se abilitato allora l'asimmazione non rispetta Time.TimeScale")]
    public bool timeIndipendent;
    [Tooltip("Se true durante l'aggiornamento controlla il parametro assegnato in eventoParametrico ed esegue il comportamento se il parametro è cambiato")]
    public bool dontRunEveryFrame;
    [Tooltip("Frequenza in secondi in cui aggiorna gli eventi")][EnableIf("dontRunEveryFrame")]
    public float frequenzaAggiornamento;
    [Tooltip("Se settata una curva allora viene ignorato il sistema di keyframe e viene usata questa curva per gestire le animazioni")]
    public AnimationCurve curva;

    [Tooltip("Quanto attendere alla fine dell'animazione one shot prima di segnalare la fine del'animazione")]
    public float pausaTraAnimazioni;
    [Tooltip("Trasla l'animazione sulla timeline")]
    [Range(0, 1)]
    public float offsetAnimazione;
    [ReadOnly][RangeStackable(0, 1)]
    public float percentualeProgresso;
    [ButtonInspector(nameof(BottonePlayOneShot))][Space][SerializeField][EnableInPlayMode]
    private bool inspector_bottone_PlayOneShot;
    [Header("Eventi")][Space]
    [Reordable]
    public EventoAnimazione[] eventiAnimazione;
    [ButtonInspector(nameof(AggiungiEvento))][Space][SerializeField]
    private bool inspector_bottone_54;

    private Transform trans;
    private Vector3 scalaIniziale;
    private float tempoPausa, currentKeyframe, oldKeyframe;
    private bool animazioneOneShotConclusa;
    private float oldPercentualeProgresso;
    private float deltaTime;
    private float timerPausaTraAnimazioni;
    private float valoreParametro;
    private Vector3 scalaFinaleCalcolata;
    private float timerAggiornamento;

    void Start()
    {
        trans = GetComponent<Transform>();
        scalaIniziale = trans.localScale;
        // Starting the old values at -1, outside the 0..1 progress range, makes the first change
        // check in Update see a difference.
        oldPercentualeProgresso = -1;
        oldKeyframe = -1;
        currentKeyframe = -1;
        curva.LeaveContinuousExtrapolation();
        scalaFinaleCalcolata = scalaFinale;
    }

    private void AggiungiEvento()
    {
        List<EventoAnimazione> temp = new List<EventoAnimazione>();
        temp.AddRange(eventiAnimazione);
        EventoAnimazione evento = new EventoAnimazione();
        temp.Add(evento);
        eventiAnimazione = temp.ToArray();
    }

    void Update()
    {
        if(tipoScala == TipoScala.Relativa)
        {
            // Recomputed each frame so the relative target stays initial scale plus scalaFinale;
            // e.g. initial (1,1,1) and scalaFinale (0.5,0,0) give (1.5,1,1). Absolute mode keeps
            // the value copied in Start.
            scalaFinaleCalcolata = scalaFinale + scalaIniziale;
        }
        
        //Aggiorna lo stato degli eventi una volta ogni tanto
        if(dontRunEveryFrame)
        {
            // This timer uses Time.deltaTime and runs even when isPlaying is false; with
            // frequenzaAggiornamento at 0 it fires every frame. Null entries in the event array
            // are skipped here.
            timerAggiornamento = timerAggiornamento + Time.deltaTime;
            if(timerAggiornamento >= frequenzaAggiornamento)
            {
                timerAggiornamento = 0;
                for(int i = 0; i < eventiAnimazione.Length; i++)
                {
                    if(eventiAnimazione[i] != null)
                    {
                        valoreParametro = percentualeProgresso;
                        AggiornaEvento(eventiAnimazione[i], valoreParametro);
                    }
                }
            }
        }
        
        if(isPlaying == false)
        {
            return;
        }

        // Accumulates Time.deltaTime while playing; until it reaches pausaTraAnimazioni the method
        // returns before scaling or updating events.
        timerPausaTraAnimazioni = timerPausaTraAnimazioni + Time.deltaTime;
        if(timerPausaTraAnimazioni < pausaTraAnimazioni)
        {
            return;
        }

        if(timeIndipendent)
        {
            deltaTime = Time.unscaledDeltaTime;
        }
        else
        {
            deltaTime = Time.deltaTime;
        }

        if(curva != null && curva.length > 0)
        {
            // Progress is elapsed scaled time over curva.DurataCurva(), clamped, then shifted by
            // the offset and wrapped once: 0.5 over 2 gives 0.25, plus offset 0.3 gives 0.55; a
            // clamped 0.9 plus 0.3 wraps to 0.2.
            tempoPausa = tempoPausa + deltaTime * velocita;
            percentualeProgresso =  Mathf.Clamp(tempoPausa / curva.DurataCurva(), 0f, 1f);
            percentualeProgresso = percentualeProgresso + offsetAnimazione;
            if(percentualeProgresso > 1)
            {
                percentualeProgresso = percentualeProgresso - 1;
            }
            if(percentualeProgresso < 0)
            {
                percentualeProgresso = percentualeProgresso + 1;
            }
            // The curve value is applied to all three axes, replacing the scale outright rather
            // than relative to the initial scale.
            trans.localScale = new Vector3(curva.Evaluate(percentualeProgresso), curva.Evaluate(percentualeProgresso), curva.Evaluate(percentualeProgresso));
        }
        else
        {
            // Eases only when progress or the keyframe marker changed since the last ease, or when
            // no curve time has elapsed and an offset is set; the marker changes when a one shot
            // sets currentKeyframe to 0.
            if(Mathf.Approximately(percentualeProgresso, oldPercentualeProgresso) == false || 
            Mathf.Approximately(currentKeyframe, oldKeyframe) == false ||
            (Mathf.Approximately(tempoPausa, 0f) && Mathf.Approximately(offsetAnimazione, 0f) == false))
            {
                oldPercentualeProgresso = percentualeProgresso;
                oldKeyframe = currentKeyframe;
                // Moves a fraction Time.deltaTime*velocita of the remaining distance, e.g. 0.02 s
                // at velocita 1 covers 2%, so the target is approached rather than reached in one
                // step.
                trans.localScale = Vector3.Lerp(trans.localScale, scalaFinaleCalcolata, Time.deltaTime * velocita);
            }
        }

        for(int i = 0; i < eventiAnimazione.Length; i++)
        {
            AggiornaEvento(eventiAnimazione[i], percentualeProgresso);
        }
    }

    ///<summary>Emette l'evento quando il progresso passa la sua percentuale; lo riarma quando il progresso ricomincia (e lo emette di nuovo se è "due volte")</summary>
    private void AggiornaEvento(EventoAnimazione evento, float progresso)
    {
        if(evento.alreadyEmessed == false && progresso >= evento.percentualeProgressoEmittente)
        {
            evento.alreadyEmessed = true;
            evento.OnAnimazioneEmessa.Invoke();
        }
        else if(evento.alreadyEmessed && progresso < evento.percentualeProgressoEmittente)
        {
            evento.alreadyEmessed = false;
            if(evento.isDueVolte)
            {
                evento.OnAnimazioneEmessa.Invoke();
            }
        }
    }

    private void BottonePlayOneShot()
    {
        currentKeyframe = 0;
    }

    ///<summary>Se isPlaying è false parte un'animazione one shot, altrimenti si interrompe l'animazione corrente per far partire un one shot</summary>
    public void PlayOneShot()
    {
        StartCoroutine(PlayOneShotCoroutine());
    }

    ///<summary>Se isPlaying è false parte un'animazione one shot, altrimenti si interrompe l'animazione corrente per far partire un one shot</summary>
    IEnumerator PlayOneShotCoroutine()
    {
        // Clearing isPlaying makes any Update still due this frame return early; after the
        // end-of-frame wait playback resumes with currentKeyframe at 0, which the change check
        // sees as new when the previous value was -1.
        isPlaying = false;
        yield return new WaitForEndOfFrame();
        isPlaying = true;
        currentKeyframe = 0;
    }

    public void SetIsPlaying(bool val)
    {
        isPlaying = val;
    }

    private void Reset()
    {
        OnValidate();
    }

    private void OnValidate()
    {
        CalcolaScalaFinale();
    }

    public void CalcolaScalaFinale()
    {
        // Only in the editor outside play mode, so the relative target can be previewed from the
        // current scale; during play Update recomputes it from the scale captured in Start.
        if(tipoScala == TipoScala.Relativa && Application.isEditor == true && Application.isPlaying == false)
        {
            trans = GetComponent<Transform>();
            scalaFinaleCalcolata = scalaFinale + trans.localScale;
        }
    }
}
