using System;
using System.Runtime.InteropServices;
using UnityEngine;
using UnityEngine.UI;

public class Transizione : MonoBehaviour
{

    #region PARAMETRI
    #region COMPORTAMENTO
    [Tooltip("INDICA COME TRATTARE IL TIMESTALE, SE INDIPENDENTE O NO"), Header("COMPORTAMENTO")]
    public bool timeIndipendent = false;

    [Tooltip("INDICA SE OGGETTO E' STATICO (NO MOVIMENTO) SE SI MIGLIOR PERFORMANCE")]
    public bool statico = false;
    [SerializeField, SpaceStackable] bool inspector_spaceAttribute_37 = false;

    [ToggleBottone("ENTRATA")] public bool ENTRATA = false;
    [SerializeField, HeaderStackable, EnableIf("ENTRATA")] bool inspector_header_36 = false;
    [ToggleSinistra, EnableIf("ENTRATA"), Tooltip("ANIMAZIONE ALL'ATTIVAZIONE")] public bool onEnable = false;
    [ToggleSinistra, EnableIf("ENTRATA"), Tooltip("2ts")] public bool onStart = false;

    #region ANIMAZIONE ENTRATA
    [LineHorizontalStackable]
    [SerializeField, EnableIf("ENTRATA")] bool inspector_lineaOrizzontale_44 = false;
    [EnableIf("ENTRATA"), Colorato(0, 216, 255)] public AnimazioneCompleta animazioneEntrata = new AnimazioneCompleta();

    // ANIMAZIONE ENTRATA
    [SerializeField, Colorato(0, 216, 255), EnableIf("ENTRATA"), ButtonInspector("", "CambiatoParametroAnimazione", args: "animazioneEntrata")] bool inspector_bottone_81 = false;
    [SerializeField, EnableIf("ENTRATA"), SpaceStackable] bool inspector_spaceAttribute_50 = false;
    [SerializeField, SpaceStackable] bool inspector_spaceAttribute_42 = false;
    #endregion ANIMAZIONE ENTRATA

    [ToggleBottone("USCITA")] public bool USCITA = false;
    [SerializeField, HeaderStackable, EnableIf("USCITA")] bool inspector_header_2 = false;
    [ToggleSinistra, EnableIf("USCITA")] public bool disattivaAllUscita = false;

    #region ANIMAZIONE USCITA
    [LineHorizontalStackable]
    [SerializeField, EnableIf("USCITA")] bool inspector_lineaOrizzontale_24 = false;
    [Colorato(81, 40, 34), EnableIf("USCITA")] public AnimazioneCompleta animazioneUscita = new AnimazioneCompleta();

    // ANIMAZIONE USCITA
    [SerializeField, Colorato(81, 40, 34), EnableIf("USCITA"), ButtonInspector("", "CambiatoParametroAnimazione", args: "animazioneUscita")] bool inspector_bottone_821 = false;
    [SerializeField, EnableIf("USCITA"), SpaceStackable] bool inspector_spaceAttribute_59 = false;
    [SerializeField, SpaceStackable] bool inspector_spaceAttribute_3 = false;
    #endregion ANIMAZIONE USCITA
    #endregion COMPORTAMENTO

    #region PARAMETRI NASCOSTI
    [HideInInspector, SerializeField] Vector3 scalaIniziale = Vector3.zero;
    [HideInInspector, SerializeField] Vector3 posizioneIniziale = Vector3.zero;
    [HideInInspector, SerializeField] Vector3 posizioneLocaleIniziale = Vector3.zero;
    [HideInInspector, SerializeField] Vector3 rotazioneIniziale = Vector3.zero;
    [HideInInspector, SerializeField] float opacitaIniziale = 0;
    [HideInInspector, SerializeField] TipoElementoGrafico elementoGrafico = TipoElementoGrafico.None;
    [HideInInspector, SerializeField] GameObject myGameObject;
    [HideInInspector, SerializeField] Transform myTransform;
    [HideInInspector] public bool isAppearing = false;
    [HideInInspector] public bool isDisappearing = false;
    bool isUI = false;
    [HideInInspector] public bool inizializzato = false;
    bool isApplicationQuitting = false;
    bool attivando = false;
    #endregion PARAMETRI NASCOSTI
    #endregion PARAMETRI

    #region METODI EDITOR UNITY

    bool IsPlaying()
    {
        return Application.isPlaying || (Application.isEditor && EditorFunzioni.IsPlaying());
    }

    void Inizializza()
    {
        if (!IsPlaying())
            Debug.Log("Inizializza " + gameObject.GetPath());

        PrendiReference();

        PrendiValoriIniziali();

        inizializzato = true;
    }

    void Awake()
    {
        if (IsPlaying())
        {
            Inizializza();
            isApplicationQuitting = false;
        }
    }

    void Start()
    {
        if (IsPlaying())
        {
            // Se l'animazione è finita su un altra scena, non faccio 
            // nulla altrimenti Unity non sà cosa sono i gameObject di quella scena
            if (!EditorFunzioni.ScenaValida(myGameObject.scene))
            {
                isAppearing = false;
                isDisappearing = false;
                return;
            }

            if (onStart)
                Appari();
        }
    }

    void OnEnable()
    {
        if (IsPlaying() && onEnable && !attivando)
            Appari();
    }

    void PrendiReference()
    {
        isAppearing = false;
        isDisappearing = false;
        myGameObject = gameObject;
        myTransform = transform;
    }

    void PrendiValoriIniziali()
    {
        if (elementoGrafico == TipoElementoGrafico.None)
        {
            if (GetComponent<Image>())
            {
                elementoGrafico = TipoElementoGrafico.Image;
                isUI = true;
            }
            else if (GetComponent<Text>())
            {
                elementoGrafico = TipoElementoGrafico.Text;
                isUI = true;
            }
            else if (GetComponent<TMPro.TextMeshProUGUI>())
            {
                elementoGrafico = TipoElementoGrafico.TextMeshPro;
                isUI = true;
            }
            else if (GetComponent<SpriteRenderer>())
            {
                elementoGrafico = TipoElementoGrafico.SpriteRenderer;
            }
            else if (GetComponent<MeshRenderer>())
            {
                elementoGrafico = TipoElementoGrafico.MeshRenderer;
            }
            opacitaIniziale = GetOpacity(animazioneEntrata.opacita);
            animazioneUscita.opacita.SetHasMaterial(!(GetOpacity(animazioneUscita.opacita) > -0.9f));
            animazioneUscita.movimento.coordinateLocali = !isUI;
        }
        scalaIniziale = transform.localScale;
        posizioneIniziale = transform.position;
        posizioneLocaleIniziale = transform.localPosition;
        rotazioneIniziale = transform.eulerAngles;
    }

    public void BottoneAppari()
    {
        if (IsPlaying())
            Appari();
    }

    public void BottoneScompari()
    {
        if (IsPlaying())
            Scompari();
    }

    public void Appari()
    {
        Appari(null);
    }

    public void Appari([Optional] Action callbackAppariRuntime)
    {
        if (!IsPlaying())
            return;

        if (isDisappearing || isAppearing)
        {
            CancellaAnimazione();
            ScomparsaFinita(false);
        }
        isAppearing = true;

        attivando = true;
        EditorFunzioni.SetActiveSmart(myGameObject, true, this);
        attivando = false;

        if (inizializzato == false)
            Inizializza();

        animazioneEntrata.eventoAnimazioneIniziata.Invoke();

        float durataTotale = animazioneEntrata.TempoAnimazioneTotale();
        if (durataTotale == 0)
        {
            CallbackApparsa(callbackAppariRuntime);
            return;
        }

        if (animazioneEntrata.SCALA)
        {
            myTransform.localScale = animazioneEntrata.scala.scala;
            LeanTween.scale(myGameObject, scalaIniziale, animazioneEntrata.scala.parametri.durata)
                .setDelay(animazioneEntrata.scala.parametri.delay)
                .setIgnoreTimeScale(timeIndipendent);
        }

        if (animazioneEntrata.MOVIMENTO)
        {
            AnimazioneMovimento movimento = animazioneEntrata.movimento;
            if (movimento.tipoMovimento == AnimazioneMovimento.TipoMovimento.Posizione)
            {
                if (movimento.posizioneMovimento != null)
                {
                    myTransform.position = movimento.posizioneMovimento.position;
                    LeanTween.move(myGameObject, posizioneIniziale, movimento.parametri.durata)
                        .setDelay(movimento.parametri.delay)
                        .setIgnoreTimeScale(timeIndipendent);
                }
            }
            else if (movimento.coordinateLocali)
            {
                myTransform.localPosition = posizioneLocaleIniziale + movimento.vettoreMovimento;
                LeanTween.moveLocal(myGameObject, posizioneLocaleIniziale, movimento.parametri.durata)
                    .setDelay(movimento.parametri.delay)
                    .setIgnoreTimeScale(timeIndipendent);
            }
            else
            {
                myTransform.position = posizioneIniziale + movimento.vettoreMovimento;
                LeanTween.move(myGameObject, posizioneIniziale, movimento.parametri.durata)
                    .setDelay(movimento.parametri.delay)
                    .setIgnoreTimeScale(timeIndipendent);
            }
        }

        if (animazioneEntrata.ROTAZIONE)
        {
            myTransform.eulerAngles = animazioneEntrata.rotazione.rotazione;
            LeanTween.rotate(myGameObject, rotazioneIniziale, animazioneEntrata.rotazione.parametri.durata)
                .setDelay(animazioneEntrata.rotazione.parametri.delay)
                .setIgnoreTimeScale(timeIndipendent);
        }

        if (animazioneEntrata.OPACITA)
        {
            SetOpacity(animazioneEntrata.opacita.opacita, animazioneEntrata.opacita);
            LeanTween.value(myGameObject, animazioneEntrata.opacita.opacita, opacitaIniziale, animazioneEntrata.opacita.parametri.durata)
                .setDelay(animazioneEntrata.opacita.parametri.delay)
                .setIgnoreTimeScale(timeIndipendent)
                .setOnUpdate((float valore) => SetOpacity(valore, animazioneEntrata.opacita));
        }

        LeanTween.delayedCall(myGameObject, durataTotale, () => CallbackApparsa(callbackAppariRuntime))
            .setIgnoreTimeScale(timeIndipendent);
    }

    public void Scompari(bool disattiva)
    {
        Scompari(disattiva, null);
    }

    public void Scompari(Action callbackScompariRuntime)
    {
        Scompari(true, callbackScompariRuntime);
    }

    public void Scompari([Optional, DefaultParameterValue(true)] bool disattiva, [Optional] Action callbackScompariRuntime)
    {
        if (!IsPlaying())
            return;

        if (isAppearing || isDisappearing)
            CancellaAnimazione();
        isDisappearing = true;

        disattiva = disattivaAllUscita && disattiva;

        animazioneUscita.eventoAnimazioneIniziata.Invoke();

        float durataTotale = animazioneUscita.TempoAnimazioneTotale();
        if (durataTotale == 0)
        {
            ScomparsaFinita(disattiva, callbackScompariRuntime);
            return;
        }

        if (animazioneUscita.SCALA)
        {
            LeanTween.scale(myGameObject, animazioneUscita.scala.scala, animazioneUscita.scala.parametri.durata)
                .setDelay(animazioneUscita.scala.parametri.delay)
                .setIgnoreTimeScale(timeIndipendent);
        }

        if (animazioneUscita.MOVIMENTO)
        {
            AnimazioneMovimento movimento = animazioneUscita.movimento;
            if (movimento.tipoMovimento == AnimazioneMovimento.TipoMovimento.Posizione)
            {
                if (movimento.posizioneMovimento != null)
                {
                    LeanTween.move(myGameObject, movimento.posizioneMovimento.position, movimento.parametri.durata)
                        .setDelay(movimento.parametri.delay)
                        .setIgnoreTimeScale(timeIndipendent);
                }
            }
            else if (movimento.coordinateLocali)
            {
                LeanTween.moveLocal(myGameObject, myTransform.localPosition + movimento.vettoreMovimento, movimento.parametri.durata)
                    .setDelay(movimento.parametri.delay)
                    .setIgnoreTimeScale(timeIndipendent);
            }
            else
            {
                LeanTween.move(myGameObject, myTransform.position + movimento.vettoreMovimento, movimento.parametri.durata)
                    .setDelay(movimento.parametri.delay)
                    .setIgnoreTimeScale(timeIndipendent);
            }
        }

        if (animazioneUscita.ROTAZIONE)
        {
            LeanTween.rotate(myGameObject, animazioneUscita.rotazione.rotazione, animazioneUscita.rotazione.parametri.durata)
                .setDelay(animazioneUscita.rotazione.parametri.delay)
                .setIgnoreTimeScale(timeIndipendent);
        }

        if (animazioneUscita.OPACITA)
        {
            LeanTween.value(myGameObject, GetOpacity(animazioneUscita.opacita), animazioneUscita.opacita.opacita, animazioneUscita.opacita.parametri.durata)
                .setDelay(animazioneUscita.opacita.parametri.delay)
                .setIgnoreTimeScale(timeIndipendent)
                .setOnUpdate((float valore) => SetOpacity(valore, animazioneUscita.opacita));
        }

        LeanTween.delayedCall(myGameObject, durataTotale, () => ScomparsaFinita(disattiva, callbackScompariRuntime))
            .setIgnoreTimeScale(timeIndipendent);
    }

    void ScomparsaFinita(bool disattiva, [Optional] Action callbackScompariRuntime)
    {
        if (animazioneUscita.ROTAZIONE)
            myTransform.eulerAngles = rotazioneIniziale;
        if (animazioneUscita.SCALA)
            myTransform.localScale = scalaIniziale;

        CallbackScomparsa(callbackScompariRuntime);

        if (disattiva)
            Disattiva();
    }

    void CallbackApparsa([Optional] Action callbackAppariRuntime)
    {
        isAppearing = false;

        animazioneEntrata.eventoAnimazioneFinita.Invoke();

        if (callbackAppariRuntime != null)
            callbackAppariRuntime();
    }

    void CallbackScomparsa([Optional] Action callbackScompariRuntime)
    {
        isDisappearing = false;
        if (callbackScompariRuntime != null)
            callbackScompariRuntime();
    }

    bool CancellaAnimazione()
    {
        if (isAppearing) CallbackApparsa();

        bool ottenuto = LeanTween.isTweening(myGameObject);
        LeanTween.cancel(myGameObject);
        return ottenuto;
    }

    void Disattiva()
    {
        if (inizializzato == false)
            Inizializza();

        animazioneUscita.eventoAnimazioneFinita.Invoke();
        EditorFunzioni.SetActiveSmart(myGameObject, false, this);
        transform.position = posizioneIniziale;
    }

    void SetOpacity(float opacita, AnimazioneOpacita animazioneOpacita)
    {
        switch (elementoGrafico)
        {
            case TipoElementoGrafico.Image:
                GetComponent<Image>().color = new Color(GetComponent<Image>().color.r, GetComponent<Image>().color.g, GetComponent<Image>().color.b, opacita);
                break;
            case TipoElementoGrafico.Text:
                GetComponent<Text>().color = new Color(GetComponent<Text>().color.r, GetComponent<Text>().color.g, GetComponent<Text>().color.b, opacita);
                break;
            case TipoElementoGrafico.TextMeshPro:
                GetComponent<TMPro.TextMeshProUGUI>().color = new Color(GetComponent<TMPro.TextMeshProUGUI>().color.r, GetComponent<TMPro.TextMeshProUGUI>().color.g, GetComponent<TMPro.TextMeshProUGUI>().color.b, opacita);
                break;
            case TipoElementoGrafico.SpriteRenderer:
                GetComponent<SpriteRenderer>().color = new Color(GetComponent<SpriteRenderer>().color.r, GetComponent<SpriteRenderer>().color.g, GetComponent<SpriteRenderer>().color.b, opacita);
                break;
            case TipoElementoGrafico.MeshRenderer:
                Material materiale = animazioneOpacita.HasMaterial() ? myGameObject.GetComponent<Renderer>().sharedMaterial : myGameObject.GetComponent<Renderer>().material;
                Color colore = materiale.GetColor(animazioneOpacita.nomeProprietaColore);
                materiale.SetColor(animazioneOpacita.nomeProprietaColore, new Color(colore.r, colore.g, colore.b, opacita));
                break;
        }
    }

    float GetOpacity(AnimazioneOpacita animazioneOpacita)
    {
        float opacita = 0;
        switch (elementoGrafico)
        {
            case TipoElementoGrafico.Image:
                opacita = GetComponent<Image>().color.a;
                break;
            case TipoElementoGrafico.Text:
                opacita = GetComponent<Text>().color.a;
                break;
            case TipoElementoGrafico.TextMeshPro:
                opacita = GetComponent<TMPro.TextMeshProUGUI>().color.a;
                break;
            case TipoElementoGrafico.SpriteRenderer:
                opacita = GetComponent<SpriteRenderer>().color.a;
                break;
            case TipoElementoGrafico.MeshRenderer:
                if (animazioneOpacita.HasMaterial())
                    opacita = myGameObject.GetComponent<Renderer>().sharedMaterial.GetColor(animazioneOpacita.nomeProprietaColore).a;
                else
                    opacita = myGameObject.GetComponent<Renderer>().material.GetColor(animazioneOpacita.nomeProprietaColore).a;
                break;
        }
        return opacita;
    }
    #endregion METODI EDITOR UNITY

    #region SALVATAGGIO
    void OnApplicationQuit()
    {
        isApplicationQuitting = true;
    }

    void OnDisable()
    {
#if UNITY_EDITOR
        if (Application.isPlaying && !isApplicationQuitting)
        {
            CancellaAnimazione();
            EditorFunzioni.SetActiveSmart(gameObject, true, this);
            inizializzato = false;
        }
#endif
    }

    void OnValidate()
    {
        if (!EditorFunzioni.StiSalvando() && !EditorFunzioni.ApplicationIdle())
            Inizializza();
    }
    #endregion SALVATAGGIO

    #region PRESENTAZIONE DA UNA POOL
    [Tooltip("La pool da cui viene l'oggetto: ci torna quando ha finito")]
    public PoolSystem pool;
    [HideInInspector] public float velocita;
    float tempoPartenza;

    /// <summary>
    /// La transizione è in corso: l'oggetto è in scena ed è partito
    /// </summary>
    public bool isAttiva => gameObject.activeInHierarchy && Time.time >= tempoPartenza;

    /// <summary>
    /// Presenta un oggetto preso da una pool: compare subito (Appari) e parte dopo tempo secondi, alla velocità data
    /// </summary>
    public static Transizione Presenta(Component oggetto, float velocita, float tempo)
    {
        Transizione transizione = oggetto.GetComponent<Transizione>();
        transizione.velocita = velocita;
        transizione.tempoPartenza = Time.time + tempo;
        transizione.posizioneIniziale = transizione.transform.position;
        transizione.posizioneLocaleIniziale = transizione.transform.localPosition;
        transizione.Appari();
        return transizione;
    }
    #endregion PRESENTAZIONE DA UNA POOL

    #region DATA
    #region ANIMAZIONE


    #region ANIMAZIONI
    [Serializable]
    public class AnimazioneCompleta
    {
        #region SCALA
        [ToggleSinistra] public bool SCALA = false;
        [EnableIf("SCALA"), Colorato(107, 201, 255)] public AnimazioneScala scala = new AnimazioneScala();
        #endregion SCALA

        #region MOVIMENTO
        [SpaceStackable, SerializeField] bool inspector_spaceAttribute_50 = false;
        [SpaceStackable, SerializeField, EnableIf("SCALA")] bool inspector_spaceAttribute_51 = false;

        [ToggleSinistra] public bool MOVIMENTO = false;
        [EnableIf("MOVIMENTO"), Colorato(69, 171, 233)] public AnimazioneMovimento movimento = new AnimazioneMovimento();
        #endregion MOVIMENTO

        #region ROTAZIONE
        [SpaceStackable, SerializeField] bool inspector_spaceAttribute_52 = false;
        [SpaceStackable, SerializeField, EnableIf("MOVIMENTO")] bool inspector_spaceAttribute_53 = false;

        [ToggleSinistra] public bool ROTAZIONE = false;
        [EnableIf("ROTAZIONE"), Colorato(47, 120, 205)] public AnimazioneRotazione rotazione = new AnimazioneRotazione();
        #endregion ROTAZIONE

        #region OPACITA
        [SpaceStackable, SerializeField] bool inspector_spaceAttribute_54 = false;
        [SpaceStackable, SerializeField, EnableIf("ROTAZIONE")] bool inspector_spaceAttribute_55 = false;

        [ToggleSinistra] public bool OPACITA = false;
        [EnableIf("OPACITA"), Colorato(35, 87, 159)] public AnimazioneOpacita opacita = new AnimazioneOpacita();
        #endregion OPACITA

        #region SUONO
        [SpaceStackable, SerializeField] bool inspector_spaceAttribute_58 = false;
        [SpaceStackable, SerializeField, EnableIf("OPACITA")] bool inspector_spaceAttribute_59 = false;

        [ToggleSinistra] public bool SUONO = false;
        [EnableIf("SUONO"), Colorato(31, 67, 118)] public ParametriSuono suono = new ParametriSuono();
        #endregion SUONO

        #region EVENTI
        [SpaceStackable, SerializeField] bool inspector_spaceAttribute_56 = false;

        public EventoWrapped eventoAnimazioneIniziata = new EventoWrapped();
        public EventoWrapped eventoAnimazioneFinita = new EventoWrapped();
        #endregion EVENTI

        #region METODI
        [SpaceStackable, SerializeField] bool inspector_spaceAttribute_79 = false;
        [SpaceStackable, SerializeField] bool inspector_spaceAttribute_80 = false;
        public float TempoAnimazioneTotale()
        {
            float durataAnimazione = 0;
            if (SCALA)
                durataAnimazione = Mathf.Max(durataAnimazione, scala.parametri.delay + scala.parametri.durata);
            if (MOVIMENTO)
                durataAnimazione = Mathf.Max(durataAnimazione, movimento.parametri.delay + movimento.parametri.durata);
            if (ROTAZIONE)
                durataAnimazione = Mathf.Max(durataAnimazione, rotazione.parametri.delay + rotazione.parametri.durata);
            if (OPACITA)
                durataAnimazione = Mathf.Max(durataAnimazione, opacita.parametri.delay + opacita.parametri.durata);
            return durataAnimazione;
        }
        #endregion METODI
    }

    [Serializable]
    public class Animazione
    {
        public ParametriAnimazione parametri = new ParametriAnimazione();
    }

    [Serializable]
    public class AnimazioneScala : Animazione
    {
        [Tooltip("VALORE SCALA INIZIALE"), Colorato(255, 127, 0, 25), Space] public Vector3 scala = Vector3.zero;
    }

    [Serializable]
    public class AnimazioneRotazione : Animazione
    {
        [Tooltip("VALORE ROTAZIONE INIZIALE"), Colorato(255, 127, 0, 25), Space] public Vector3 rotazione = Vector3.zero;
    }

    [Serializable]
    public class AnimazioneMovimento : Animazione
    {
        public enum TipoMovimento { Vettore, Posizione }

        [Tooltip("TIPO VETTORE (X,Y,Z) O POSIZIONE TRANSFORM"), Colorato(255, 127, 0, 25), Space] public TipoMovimento tipoMovimento = TipoMovimento.Vettore;
        [Tooltip(".X MOSTRA VARIABILI LOCALI"), Colorato(255, 127, 0, 25), EnableIf("IsMovimentoVettore")] public bool coordinateLocali = false;
        [Tooltip("PER QUANTO DEVE SCORRERE AL COERAZIONE"), Colorato(255, 127, 0, 25), EnableIf("IsMovimentoVettore")] public Vector3 vettoreMovimento;
        [Tooltip("POSIZIONE OBIETTIVO"), Colorato(255, 127, 0, 25), EnableIf("IsMovimentoPosizione")] public Transform posizioneMovimento;

        bool IsMovimentoVettore()
        {
            return tipoMovimento == TipoMovimento.Vettore;
        }
        bool IsMovimentoPosizione()
        {
            return tipoMovimento == TipoMovimento.Posizione;
        }
    }

    [Serializable]
    public class AnimazioneOpacita : Animazione
    {
        [Tooltip(".ALPHA ANIMAZIONE"), RangeStackable(0, 1), Colorato(28, 201, 255, 25), Space] public float opacita = 0;
        [Tooltip("NOME PROPRIETA' COLORE DEL MATERIALE"), Colorato(28, 201, 255, 25)] public string nomeProprietaColore = "_Color";
        bool hasMaterial;
        public void SetHasMaterial(bool val) { hasMaterial = val; }
        public bool HasMaterial() { return hasMaterial; }
    }

    [Serializable]
    public class ParametriSuono
    {
        public AudioClip[] suono;
        public float pitch = 1;
        public float randomPitch = 0;
        [Range(0, 1)] public float volume = 1;
    }

    #endregion ANIMAZIONI
    #endregion ANIMAZIONE
    #endregion DATA
}
