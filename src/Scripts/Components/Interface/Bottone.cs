using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.Scripting;
using UnityEngine.UI;

public class Bottone : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IBeginDragHandler, IDragHandler, IEndDragHandler, IPointerExitHandler
{
    [System.Serializable]
    public class Elemento
    {
        [System.Serializable]
        public class Animazione
        {
            #region Enum Wrapper
            private bool IsPlaying()
            {
                return false;
            }

            private bool IsEditingPress()
            {
                return false;
            }

            private bool IsEditingRelease()
            {
                return false;
            }

            private bool IsEditingCancel()
            {
                return false;
            }

            private bool IsEditingActivate()
            {
                return false;
            }

            private bool IsEditingDeactivate()
            {
                return false;
            }
            #endregion

            [NoLabel]
            public TipoAnimazione animazioneDaModificare;

            [Tooltip("Inserisci le impostazioni dell'animazione OnPress")]
            [Unfold][EnableIf("IsEditingPress")] public ParametriAnimazione onPress;

            [Tooltip("Inserisci le impostazioni dell'animazione OnRelease")]
            [Unfold][EnableIf("IsEditingRelease")] public ParametriAnimazione onRelease;

            [Tooltip("Inserisci le impostazioni dell'animazione OnCancel")]
            [Unfold][EnableIf("IsEditingCancel")] public ParametriAnimazione onCancel;

            [Tooltip("Inserisci le impostazioni dell'animazione OnActivate")]
            [Unfold][EnableIf("IsEditingActivate")] public ParametriAnimazione onActivate;

            [Tooltip("Inserisci le impostazioni dell'animazione OnDeactivate")]
            [Unfold][EnableIf("IsEditingDeactivate")] public ParametriAnimazione onDeactivate;


            [SerializeField][SpaceStackable] private bool inspector_spaceAttribute_203;

            public ParametriAnimazione PrendiParametriInBaseAlTipoAnimazione(TipoAnimazione tipoAnimazione)
            {
                return null;
            }
        }



        [System.Serializable]
        public class Scala : Animazione
        {
            [Tooltip("InWorkUpdate")]
            public bool usaRectTransform;

            [Tooltip("Inserisci la scala da impostare all'elemento quando viene premuto ( OnPress )")]
            [EnableIf("IsPlaying")][Colorato("#d9ead3")] public Vector3 valorePremuto;

            [Tooltip("Inserisci la scala da impostare all'elemento quando viene attivato il bottone")]
            [Colorato("#d9ead3")][EnableIf("IsPlaying")] public Vector3 valoreDisattivato;

            [ReadOnly][EnableIf("IsPlaying")][Colorato("#d9ead3")][Tooltip("Inizializzata automaticamente con la scala corrente dell'elemento")] public Vector3 valoreIniziale;

            [SerializeField][HeaderStackable][EnableIf("IsPlaying")][Colorato("#d9ead3")] private bool inspector_header_225;
        }



        [System.Serializable]
        public class Movimento : Animazione
        {
            [Colorato("#cfe2f3")][Tooltip("Inserisci la posizione da impostare all'elemento quando viene premuto")][EnableIf("IsPlaying")][Space] public Vector3 valorePremuto;

            [Tooltip("Inserisci la posizione da impostare all'elemento quando viene attivato il bottone")][Colorato("#cfe2f3")][EnableIf("IsPlaying")][Space] public Vector3 valoreDisattivato;

            [ReadOnly][EnableIf("IsPlaying")][Colorato("#cfe2f3")][Tooltip("Inizializzata automaticamente con la posizione corrente dell'elemento")] public Vector3 valoreIniziale;

            [Colorato("#cfe2f3")][EnableIf("IsPlaying")][SerializeField][HeaderStackable] private bool inspector_header_225;
        }


        [System.Serializable]
        public class Rotazione : Animazione
        {
            [Colorato("#ead1dc")][EnableIf("IsPlaying")][Tooltip("Inserisci la rotazione (in angoli di Euler) da impostare all'elemento quando viene premuto")] public Vector3 valorePremuto;

            [Tooltip("Inserisci la rotazione (in angoli di Euler) da impostare all'elemento quando viene attivato il bottone")][Colorato("#ead1dc")][EnableIf("IsPlaying")] public Vector3 valoreDisattivato;

            [Colorato("#ead1dc")][ReadOnly][EnableIf("IsPlaying")][Tooltip("Inizializzata automaticamente con la rotazione corrente dell'elemento. Puoi usare la componente X, Y o Z in base alla necessità.")] public Vector3 valoreIniziale;

            [SerializeField][Colorato("#ead1dc")][EnableIf("IsPlaying")][HeaderStackable] private bool inspector_header_225;
        }


        [System.Serializable]
        public class Colore : Animazione
        {
            [Tooltip("Inserisci il colore assoluto del tint o del testo da impostare all'elemento quando viene premuto")][Colorato("#ffe599")][EnableIf("IsPlaying")] public Color valorePremuto;

            [Tooltip("Inserisci il colore assoluto del tint o del testo da impostare quando viene attivato il bottone")][Colorato("#ffe599")][EnableIf("IsPlaying")] public Color valoreDisattivato;

            [ReadOnly][Colorato("#ffe599")][EnableIf("IsPlaying")][Tooltip("Inizializzata automaticamente con il valore corrente del colore dell'elemento")] public Color valoreIniziale;

            [SerializeField][Colorato("#ffe599")][EnableIf("IsPlaying")][HeaderStackable] private bool inspector_header_225;
        }

        [HideInInspector] public string nome;
        [NoLabel][OnValueChanged("AggiornaGraphicElemento")][Header("GameObject da animare")] public GameObject gameObject;
        [SerializeField][HeaderStackable][EnableIf("ComponenteGameObjectMancante")] private bool inspector_header_61;
        [HideInInspector] public Graphic graphic;


        [SerializeField][HeaderStackable][EnableIf("ComponenteGraficoMancante")] private bool inspector_header_11;
        [SerializeField][ButtonInspector][EnableIf("ComponenteGameObjectMancante")] private bool inspector_header_13;




        [SpaceAttribute][ToggleSinistra("SCALA")] public bool SCALA;
        [Colorato("#d9ead3", spazio = false, conIndentazione = true)][EnableIf(startingState = false)] public Scala scala;

        [SpaceAttribute][ToggleSinistra("MOVIMENTO")] public bool MOVIMENTO;
        [Colorato("#cfe2f3", spazio = false, conIndentazione = true)][EnableIf(startingState = false)] public Movimento movimento;

        [SpaceAttribute][ToggleSinistra("ROTAZIONE")] public bool ROTAZIONE;
        [Colorato("#ead1dc", spazio = false, conIndentazione = true)][EnableIf(startingState = false)] public Rotazione rotazione;

        [SpaceAttribute][ToggleSinistra("COLORE")] public bool COLORE;
        [Colorato("#ffe599", spazio = false, conIndentazione = true)][EnableIf(startingState = false)] public Colore colore;

        [SerializeField][SpaceAttribute][SpaceStackable] private bool inspector_spaceAttribute_103;

        private bool ComponenteGraficoMancante()
        {
            return gameObject && !graphic;
        }
        private bool ComponenteGameObjectMancante()
        {
            return !gameObject && graphic;
        }

        public void AggiornaGraphicElemento()
        {

        }

        public void PrendiValoriIniziali(bool isAttivo = false)
        {

        }

    }

    [System.Serializable]
    public class Callback
    {
        public EventoWrapped onTap;
        public EventoWrapped onLongPress;
        public EventoWrapped onPress;
        public EventoWrapped onKeep;
        public EventoWrapped onRelease;
        public EventoWrapped onExit;
        public EventoWrapped onBeginDrag;
        public EventoWrapped onDrag;
        public EventoWrapped onEndDrag;
        public EventoWrapped onAttiva;
        public EventoWrapped onDisattiva;
    }

    [System.Serializable]
    public class ParametriSuono
    {
        public AudioClip suono;
        public float pitch;
        public float randomPitch;
        [Range(0f, 1f)] public float volume;
    }

    [System.Serializable]
    public class Suono
    {
        public enum TipoSuono
        {
            OnPress,
            OnTap,
            OnLongPress,
            OnCancel,
            OnActivate,
            OnDeactivate
        }


        #region Enum Wrapper
        private bool IsEditingPress()
        {
            return false;
        }

        private bool IsEditingTap()
        {
            return false;
        }

        private bool IsEditingPressLongPress()
        {
            return false;
        }

        private bool IsEditingCancel()
        {
            return false;
        }

        private bool IsEditingActivate()
        {
            return false;
        }

        private bool IsEditingDeactivate()
        {
            return false;
        }

        #endregion

        [NoLabel]
        public TipoSuono tipoSuonoSelezionato;

        [Tooltip("Inserisci le impostazioni del suono OnPress")]
        [Unfold][EnableIf("IsEditingPress")]
        public ParametriSuono onPress;

        [Tooltip("Inserisci le impostazioni del suono OnTap")]
        [Unfold]
        [EnableIf("IsEditingTap")]
        public ParametriSuono onTap;

        [Tooltip("Inserisci le impostazioni del suono OnLongPress")]
        [Unfold]
        [EnableIf("IsEditingPressLongPress")]
        public ParametriSuono onLongPress;

        [Tooltip("Inserisci le impostazioni del suono OnCancel")]
        [Unfold]
        [EnableIf("IsEditingCancel")]
        public ParametriSuono onCancel;

        [Tooltip("Inserisci le impostazioni del suono OnActivate")]
        [Unfold][EnableIf("IsEditingActivate")] public ParametriSuono onActivate;

        [Tooltip("Inserisci le impostazioni del suono OnDeactivate")]
        [Unfold]
        [EnableIf("IsEditingDeactivate")]
        public ParametriSuono onDeactivate;

        public ParametriSuono PrendiParametriInBaseAlTipoSuono(TipoSuono tipoSuono)
        {
            return null;
        }
    }

    public enum TipoAnimazione
    {
        Premi,
        Rilascia,
        Cancella,
        Attiva,
        Disattiva
    }

    [SerializeField][OnValueChanged("ValoreAttivoCambiatoInspector")] [ToggleBottone] private bool attivo;
    [SerializeField] [Tooltip("Touchable da cui ricevere i tocchi")] private Touchable touchable;
    [SerializeField] [ButtonInspector] [EnableIf] private bool inspector_bottone_280;
    [SerializeField] [ButtonInspector] [EnableIf] private bool inspector_bottone_281;
    [SerializeField] [Tooltip("Se disattivato il bottone non risponde ai tocchi")] private bool interactable;
    [Tooltip("Stampa i messaggi di debug del bottone")] public bool debug;
    [SerializeField] [SpaceStackable] private bool inspector_spaceAttribute_266;
    [ToggleSinistra] public bool SUONO;
    [EnableIf] [Colorato] public Suono suono;
    [SerializeField][SpaceStackable] private bool inspector_spaceAttribute_261;
    [EnableIf] [Tooltip("Durata in secondi oltre la quale la pressione diventa un long press")] public float sogliaLongPress;
    public Callback callback;

    [SerializeField] [SpaceStackable] private bool inspector_spaceAttribute_2636;

    [Colorato] [Reordable] public List<Elemento> elementi;
    [ButtonInspector] [SerializeField] private bool inspector_bottone_196;


    private bool premuto;

    private float timerPremuto;
    private bool hasLongPressed;
    private bool hasExit;
    private ScrollRect scrollRect;
    private bool isInsideScrollRect;
    private bool hasDragged;

    private bool hasCanceled;
    private bool isApplicationQuitting;

    public bool IsAttivo()
    {
        return default;
    }

 
    private bool HasTouchable()
    {
        return default;
    }

    public bool IsInteractable()
    {
        return default;
    }

    private bool HasLongPress()
    {
        return default;
    }

    public bool HasDragged()
    {
        return default;
    }


    public void RimuoviTouchable()
    {


    }

    public void SetTouchable(Touchable touchable)
    {

    }

    public void ImpostaTouchable()
    {

    }

    private void Awake()
    {

    }

    private void Start()
    {

    }

    private void AggiungiElemento()
    {

    }

    public void AggiungiElementoRuntime(Elemento elemento)
    {

    }

    public void OnPointerDown(PointerEventData pointer)
    {

    }

    public void OnPointerUp(PointerEventData pointer)
    {

    }

    public void OnBeginDrag(PointerEventData pointer)
    {

    }

    public void OnDrag(PointerEventData pointer)
    {

    }

    public void OnEndDrag(PointerEventData pointer)
    {

    }

    public void OnPointerExit(PointerEventData pointer)
    {

    }

    public void OnPointerDown(Tocco tocco)
    {

    }

    public void OnPointerUp(Tocco tocco)
    {

    }

    public void OnBeginDrag(Tocco tocco)
    {

    }

    public void OnDrag(Tocco tocco)
    {

    }

    public void OnEndDrag(Tocco tocco)
    {

    }

    public void OnPointerExit(Tocco tocco)
    {

    }

    public void OnPointerDown()
    {

    }

    public void OnPointerUp()
    {

    }

    public void OnBeginDrag()
    {

    }

    public void OnDrag()
    {

    }

    public void OnEndDrag()
    {

    }

    public void OnPointerExit()
    {

    }

    private void Update()
    {

    }

    private void OnPress()
    {
      
    }

    private void OnTap()
    {

    }

    private void OnLongPress()
    {
       
    }

    private void OnKeep()
    {
      
    }

    private void OnCancel()
    {
    }

    private void OnRelease()
    {
     
    }

    private void Suona(Suono.TipoSuono tipoSuono)
    {
      
    }

    public void DebugPrint(object mess)
    {

    }

    private void Reset()
    {
      
    }


    private void OnApplicationQuit()
    {

    }

    private void OnDisable()
    {
  
    }

    private void Anima(TipoAnimazione tipoAnimazione, bool istantaneo = false)
    {
       
    }

    public void Attiva(bool animazioneIstantantea = false)
    {
        
    }
    public void Attiva()
    {
        
    }

    public void Disattiva(bool animazioneIstantantea = false)
    {
        
    }


    public void Disattiva()
    {
        
    }

    public void AttivaInterazione()
    {

    }

    public void DisattivaInterazione()
    {

    }

    private void ValoreAttivoCambiatoInspector()
    {

    }

    private void SalvaValoriIniziali()
    {

    }

    private void ImpostaValoriIniziali()
    {
     
    }
}
