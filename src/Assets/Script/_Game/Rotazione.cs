/*
 * Rotates the object each frame, either at a constant speed around a chosen axis (Lineare) or by
 * the degrees an AnimationCurve gives for the elapsed time (Curva), and fires UnityEvents as the
 * computed cycle progress passes each event's threshold. Update advances tempo, rotates, derives
 * percentualeProgresso, then compares it with the previous frame's value and the last fired
 * keyframe. Clearing isPlaying makes the component disable itself on the next frame;
 * SetIsPlaying(true) and PlayOneShot enable it again. The axis vector is cached from asseRotazione
 * at Start and on every inspector edit.
 */
using UnityEngine;

public class Rotazione : MonoBehaviour
{
    [Tooltip("Indica se l'animazione è in esecuzione")]
    public bool isPlaying = true;

    [Tooltip("Indica se il timer di play ignora o meno la variabile TimeScale")]
    [Space]
    public bool timeIndipendent;

    [Tooltip("Il tipo di rotazione")]
    [Space]
    public TipoRotazione tipoRotazione;
    public enum TipoRotazione { Lineare, Curva }

    [Tooltip("La velocità in rotazione al secondo")]
    [Space]
    [EnableIf(nameof(IsRotazioneCurva))]
    public float velocita;

    [Tooltip("La velocità viene cambiata da fuori mentre l'oggetto ruota (non è fissa)")]
    public bool velocitaVariabile;
    [Tooltip("La velocità sotto cui una velocità variabile non scende")]
    public float minimoVelocita;
    [Tooltip("La rotazione segue le pendenze del terreno")]
    public bool leggerePendenze;
    [Tooltip("La rotazione è una sferzata: parte di colpo")]
    public bool sferzata;
    [Tooltip("L'asse di rotazione")]
    [SerializeField][EnableIf(nameof(IsRotazioneCurva))][OnValueChanged(nameof(SetAsseRotazione))] private Asse asseRotazione;
    [Tooltip("Una curva per muovere lerp-are in avanti e indietro la l'oggetto tra lo 0 e il 360.")]
    [EnableIf(nameof(IsRotazioneCurva))]
    public AnimationCurve curva;
    [Tooltip("Una pausa tra le animazioni eseguite in successione")]
    [EnableIf(nameof(IsRotazioneCurva))]
    public float pausaTraAnimazioni;
    [Tooltip("L'offset per l'animazione (0->1)")]
    [RangeStackable(0, 1)]
    [EnableIf(nameof(IsRotazioneCurva))]
    public float offsetAnimazione;
    [Tooltip("La rotazione locale che l'oggetto deve reggiungere alla fine dell'animazione")]
    [EnableIf(nameof(IsRotazioneCurva))]
    public Vector3 rotazione;
    [Tooltip("I valori che compone il vettore rotazione rispettano le coordinate globali o gli angoli")]
    [EnableIf(nameof(IsRotazioneCurva))]
    public Space coordinateLocali;
    [RangeStackable(0, 1)][ReadOnly]public float percentualeProgresso;

    [Space, SerializeField][EnableIf(nameof(IsRotazioneCurva))][ButtonInspector] private bool inspector_bottone_PlayOneShot;

    [SerializeField][HeaderStackable("ANIMAZIONE EVENTI"), EnableIf(nameof(IsRotazioneCurva))][Space(20)] private bool inspector_header_67;
    [SerializeField][HeaderStackable("EVENTI"), EnableIf(nameof(IsRotazioneCurva))] private bool inspector_header_6s;
    [Reordable]
    public EventoAnimazione[] eventiAnimazione;

    [SerializeField][ButtonInspector][EnableIf(nameof(IsRotazioneCurva))] private bool inspector_bottone_54;

    private Transform trans;
    /// <summary>
    /// Progress value of the last fired event; starting at -1, below oldKeyframe, so the
    /// wrap-around branch of the firing test can pass before anything has fired.
    /// </summary>
    private float currentKeyframe = -1;
    private float oldKeyframe = 0;
    private Vector3 asse;
    private float tempo;
    private float deltaTime;
    private float valoreParametro;
    /// <summary>
    /// Starts at -1 so the first frame always counts as progress having risen.
    /// </summary>
    private float oldPercentualeProgresso = -1;
    private bool animazioneOneShotConclusa;
    private float timerPausaTraAnimazioni;

    /// <summary>
    /// Referenced by the EnableIf attributes, so curve-related fields are editable only in Curva
    /// mode.
    /// </summary>
    private bool IsRotazioneCurva()
    {
        return tipoRotazione == TipoRotazione.Curva;
    }

    private void AggiungiEvento()
    {
        // Grows the array by one and fills the new slot with a fresh EventoAnimazione, since
        // Resize leaves it at the default value.
        System.Array.Resize(ref eventiAnimazione, eventiAnimazione.Length + 1); eventiAnimazione[eventiAnimazione.Length - 1] = new EventoAnimazione();
    }

    private void Start()
    {
        trans = transform;
        Aggiorna();
    }

    private void Update()
    {
        // Disabling stops Update from running at all until enabled is set again.
        if (!isPlaying) //Controllo anti-sputo esterno
        {
            enabled = false;
            return;
        }
        // While the pause timer is positive the frame only counts it down: no rotation, progress
        // or events.
        if (timerPausaTraAnimazioni > 0) //Controlla il delay tra un loop e l'altro
        {
            timerPausaTraAnimazioni -= Time.deltaTime;
            return;
        }

        switch (tipoRotazione)
        {
            case TipoRotazione.Lineare:
                tempo = tempo + Time.deltaTime;
                deltaTime = Time.deltaTime;
                // Turns velocita degrees per second around asse in the space chosen by
                // coordinateLocali; velocita 90 makes a quarter turn per second.
                trans.Rotate(asse, velocita * Time.deltaTime, coordinateLocali);
                valoreParametro = velocita;
                break;
            case TipoRotazione.Curva:
                tempo = tempo + Time.deltaTime;
                deltaTime = deltaTime + Time.deltaTime;
                // Adds, as degrees this frame, the curve's value at the total elapsed time, around
                // the object's current up direction.
                trans.Rotate(trans.up, curva.Evaluate(tempo));
                // Progress within a cycle of curve length plus pause: if DurataCurva returns 2 and
                // the pause is 1, tempo 7.5 gives (7.5 - 3*2)/2 = 0.75; during the pause it
                // exceeds 1, and the modulo below folds that back.
                percentualeProgresso = (tempo - (curva.DurataCurva() + pausaTraAnimazioni) * (int)(tempo / (curva.DurataCurva() + pausaTraAnimazioni))) / curva.DurataCurva();
                break;
        }

        // Without events, Lineare progress is not advanced at all.
        if (eventiAnimazione.Length == 0) //Controllo inutile per il codice, ma che serve all'optimizzazione per la tipologia di update
        {
            return;
        }

        valoreParametro = Mathf.Abs(valoreParametro);
        switch (tipoRotazione)
        {
            case TipoRotazione.Lineare:
                // Adds the fraction of a turn made this frame, scaled by offsetAnimazione:
                // velocita 90, a 0.02 s frame and offset 1 add 90*0.02/360 = 0.005.
                percentualeProgresso += ((valoreParametro * deltaTime) / 360) * offsetAnimazione;
                break;
            case TipoRotazione.Curva:
                percentualeProgresso = percentualeProgresso % 1;
                break;
        }

        for (int i = 0; i < eventiAnimazione.Length; i++)
        {
            // Events with a threshold outside 0 to 1 are skipped.
            if (eventiAnimazione[i].percentualeProgressoEmittente <= 1 && eventiAnimazione[i].percentualeProgressoEmittente >= 0)
            {
                // Lineare needs progress past the event's threshold; Curva only needs progress to
                // have risen since the last frame.
                if (tipoRotazione == TipoRotazione.Lineare ? eventiAnimazione[i].percentualeProgressoEmittente < percentualeProgresso : percentualeProgresso > oldPercentualeProgresso)
                {
                    if (eventiAnimazione[i].percentualeProgressoEmittente > oldKeyframe || (currentKeyframe < oldKeyframe && percentualeProgresso < oldPercentualeProgresso))
                    {
                        // Lineare records the event's threshold as the keyframe, Curva the current
                        // progress.
                        currentKeyframe = (tipoRotazione == TipoRotazione.Lineare) ? eventiAnimazione[i].percentualeProgressoEmittente : percentualeProgresso;

                        eventiAnimazione[i].OnAnimazioneEmessa.Invoke();

                        oldKeyframe = currentKeyframe;
                    }
                }
            }
        }
        oldPercentualeProgresso = percentualeProgresso;
    }

    private void BottonePlayOneShot()
    {
        if (!animazioneOneShotConclusa)
        {
            PlayOneShot();
        }
    }

    public void PlayOneShot()
    {
        // StartCoroutine requires an active, enabled behaviour, so enabled is set first; on an
        // inactive GameObject only the log happens.
        enabled = true;
        if (isActiveAndEnabled)
        {
            StartCoroutine(PlayOneShotCoroutine());
            return;
        }
        Debug.Log("Non puoi invocare un coroutine su un oggetto disabilitato");
    }
    private System.Collections.IEnumerator PlayOneShotCoroutine()
    {
        isPlaying = true;
        float inizio = tempo;
        // Lineare cycle is 360/|velocita| seconds: velocita -45 gives 8 s; velocita 0 gives 0 and
        // ends at once.
        float durataCiclo = tipoRotazione == TipoRotazione.Curva ? curva.DurataCurva() : (velocita != 0 ? 360 / Mathf.Abs(velocita) : 0);

        // tempo only advances in Update, so this waits for actual rotation time, and stops early
        // if isPlaying is cleared elsewhere.
        while (isPlaying && tempo - inizio < durataCiclo)
        {
            yield return null;
        }

        // The next Update then disables the component; animazioneOneShotConclusa keeps the
        // inspector button from replaying.
        isPlaying = false;
        animazioneOneShotConclusa = true;
    }

    /// <summary>
    /// Setta la variabile privata "asse" con il parametro passato
    /// </summary>
    private void SetAsseRotazione(Asse asse)
    {
        // Reads the field, not the parameter: X maps to right, Z to forward, anything else to up.
        this.asse = asseRotazione == Asse.X ? Vector3.right : asseRotazione == Asse.Z ? Vector3.forward : Vector3.up;
    }
    /// <summary>
    /// Fa iniziare l'animazione indotta dal componente
    /// </summary>
    public void SetIsPlaying(bool val)
    {
        isPlaying = val;
        // Only true re-enables; false is applied by Update disabling itself.
        if (val) enabled = true;
    }

    public void Aggiorna()
    {
        SetAsseRotazione(asseRotazione);
    }

    private void Reset()
    {
        // Defaults the axis to Y when the component is added or reset.
        asseRotazione = Asse.Y;
        trans = transform;
    }

    private void OnValidate()
    {
        Aggiorna();
    }
}
