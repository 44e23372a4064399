/*
 * Turns a UI object into a button that recognises press, release, tap, long press, cancel and
 * drag. Input comes from Unity's EventSystem pointer interfaces or from a Touchable's touch
 * events, and both feed one shared set of parameterless handlers. Those handlers keep the press
 * state: premuto, the hold timer and the long press and drag flags. Outcomes can tween or set the
 * scale, position, rotation and color of the configured elements, play a clip through AudioManager
 * and invoke the matching callback. Rest values are captured in Awake and the active or inactive
 * pose is applied instantly in Start, while Update times long presses and Attiva/Disattiva switch
 * state with their own effects.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Every input path ends in the parameterless handlers below, and premuto is the one flag they all
/// check, so nothing after a rejected OnPointerDown has any effect for that touch.
/// </summary>
public class Bottone : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IBeginDragHandler, IDragHandler, IEndDragHandler, IPointerExitHandler
{
    /// <summary>
    /// One animated target: a GameObject plus four independently switched channels (scale,
    /// position, rotation, color), each with a pressed, a deactivated and a rest value; the rest
    /// value is read from the object itself.
    /// </summary>
    [System.Serializable]
    public class Elemento
    {
        /// <summary>
        /// Base of the four channels, holding one ParametriAnimazione per TipoAnimazione;
        /// animazioneDaModificare only picks the block being edited, while Anima asks for the block
        /// matching the event it handles.
        /// </summary>
        [System.Serializable]
        public class Animazione
        {
            #region Enum Wrapper
            /// <summary>
            /// These predicates are referenced by name from the EnableIf strings below, so renaming
            /// one means updating the matching string as well.
            /// </summary>
            private bool IsPlaying()
            {
                return Application.isPlaying;
            }

            private bool IsEditingPress()
            {
                return animazioneDaModificare == TipoAnimazione.Premi;
            }

            private bool IsEditingRelease()
            {
                return animazioneDaModificare == TipoAnimazione.Rilascia;
            }

            private bool IsEditingCancel()
            {
                return animazioneDaModificare == TipoAnimazione.Cancella;
            }

            private bool IsEditingActivate()
            {
                return animazioneDaModificare == TipoAnimazione.Attiva;
            }

            private bool IsEditingDeactivate()
            {
                return animazioneDaModificare == TipoAnimazione.Disattiva;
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

            /// <summary>
            /// Returns null only for a value outside TipoAnimazione, and Anima then applies the
            /// change instantly.
            /// </summary>
            public ParametriAnimazione PrendiParametriInBaseAlTipoAnimazione(TipoAnimazione tipoAnimazione)
            {
                switch (tipoAnimazione)
                {
                    case TipoAnimazione.Premi: return onPress;
                    case TipoAnimazione.Rilascia: return onRelease;
                    case TipoAnimazione.Cancella: return onCancel;
                    case TipoAnimazione.Attiva: return onActivate;
                    case TipoAnimazione.Disattiva: return onDeactivate;
                }
                return null;
            }
        }



        /// <summary>
        /// valorePremuto is used for Premi, valoreDisattivato for Disattiva and valoreIniziale for
        /// Rilascia, Cancella and Attiva; Movimento, Rotazione and Colore follow the same split.
        /// </summary>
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
            /// <summary>
            /// Written to Graphic.color, so this channel needs a Graphic on the element's object;
            /// without one both Anima and PrendiValoriIniziali skip it.
            /// </summary>
            [Tooltip("Inserisci il colore assoluto del tint o del testo da impostare all'elemento quando viene premuto")][Colorato("#ffe599")][EnableIf("IsPlaying")] public Color valorePremuto;

            [Tooltip("Inserisci il colore assoluto del tint o del testo da impostare quando viene attivato il bottone")][Colorato("#ffe599")][EnableIf("IsPlaying")] public Color valoreDisattivato;

            [ReadOnly][Colorato("#ffe599")][EnableIf("IsPlaying")][Tooltip("Inizializzata automaticamente con il valore corrente del colore dell'elemento")] public Color valoreIniziale;

            [SerializeField][Colorato("#ffe599")][EnableIf("IsPlaying")][HeaderStackable] private bool inspector_header_225;
        }

        /// <summary>
        /// Mirrors the GameObject's name, refreshed by AggiornaGraphicElemento, and is empty when
        /// no object is assigned.
        /// </summary>
        [HideInInspector] public string nome;
        [NoLabel][OnValueChanged("AggiornaGraphicElemento")][Header("GameObject da animare")] public GameObject gameObject;
        [SerializeField][HeaderStackable][EnableIf("ComponenteGameObjectMancante")] private bool inspector_header_61;
        /// <summary>
        /// Cached Graphic of gameObject used by the color channel; it goes stale if the object
        /// changes without AggiornaGraphicElemento running.
        /// </summary>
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

        /// <summary>
        /// True when an object is assigned but carries no Graphic, so the color channel has nothing
        /// to drive.
        /// </summary>
        private bool ComponenteGraficoMancante()
        {
            return gameObject && !graphic;
        }
        /// <summary>
        /// True when the object was cleared but a Graphic from an earlier assignment is still
        /// cached.
        /// </summary>
        private bool ComponenteGameObjectMancante()
        {
            return !gameObject && graphic;
        }

        /// <summary>
        /// Both fields are cleared when gameObject is null; called from the inspector, when an
        /// element is added and from Awake through SalvaValoriIniziali.
        /// </summary>
        public void AggiornaGraphicElemento()
        {
            graphic = gameObject ? gameObject.GetComponent<Graphic>() : null;
            nome = gameObject ? gameObject.name : "";
        }

        /// <summary>
        /// Only enabled channels are captured, so a channel switched on later keeps its old
        /// valoreIniziale until this runs again.
        /// </summary>
        public void PrendiValoriIniziali(bool isAttivo = false)
        {
            // i valori "a riposo" dell'elemento sono quelli che ha adesso
            if (!gameObject) return;
            if (SCALA) scala.valoreIniziale = gameObject.transform.localScale;
            if (MOVIMENTO) movimento.valoreIniziale = gameObject.transform.localPosition;
            // localEulerAngles comes back in the 0 to 360 range, so a Z rotation entered as -30 is
            // stored as 330.
            if (ROTAZIONE) rotazione.valoreIniziale = gameObject.transform.localEulerAngles;
            // Without a cached Graphic the color rest value is not touched and keeps whatever it
            // held before.
            if (COLORE && graphic) colore.valoreIniziale = graphic.color;
        }

    }

    /// <summary>
    /// One event per outcome; onKeep fires every frame while a press is held, and a cancelled press
    /// raises nothing of its own apart from onExit when it came from leaving the button.
    /// </summary>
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

    /// <summary>
    /// Values handed unchanged to AudioManager.Instance.Play; a null clip makes Suona skip the
    /// sound.
    /// </summary>
    [System.Serializable]
    public class ParametriSuono
    {
        public AudioClip suono;
        public float pitch;
        public float randomPitch;
        [Range(0f, 1f)] public float volume;
    }

    /// <summary>
    /// tipoSuonoSelezionato only picks the block being edited; Suona looks up the block for the
    /// event it handles, and release and drag have no sound slot.
    /// </summary>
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
            return tipoSuonoSelezionato == TipoSuono.OnPress;
        }

        private bool IsEditingTap()
        {
            return tipoSuonoSelezionato == TipoSuono.OnTap;
        }

        private bool IsEditingPressLongPress()
        {
            return tipoSuonoSelezionato == TipoSuono.OnLongPress;
        }

        private bool IsEditingCancel()
        {
            return tipoSuonoSelezionato == TipoSuono.OnCancel;
        }

        private bool IsEditingActivate()
        {
            return tipoSuonoSelezionato == TipoSuono.OnActivate;
        }

        private bool IsEditingDeactivate()
        {
            return tipoSuonoSelezionato == TipoSuono.OnDeactivate;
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

        /// <summary>
        /// Returns null only for a value outside TipoSuono, which Suona treats as no sound.
        /// </summary>
        public ParametriSuono PrendiParametriInBaseAlTipoSuono(TipoSuono tipoSuono)
        {
            switch (tipoSuono)
            {
                case TipoSuono.OnPress: return onPress;
                case TipoSuono.OnTap: return onTap;
                case TipoSuono.OnLongPress: return onLongPress;
                case TipoSuono.OnCancel: return onCancel;
                case TipoSuono.OnActivate: return onActivate;
                case TipoSuono.OnDeactivate: return onDeactivate;
            }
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

    /// <summary>
    /// Both this and interactable must be true for a press to start, but only this one drives the
    /// active or inactive pose and the Attiva/Disattiva effects.
    /// </summary>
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
    /// <summary>
    /// Compared against unscaled seconds, so a Time.timeScale of zero does not stop the count;
    /// Reset sets it to 0.5.
    /// </summary>
    [EnableIf] [Tooltip("Durata in secondi oltre la quale la pressione diventa un long press")] public float sogliaLongPress;
    public Callback callback;

    [SerializeField] [SpaceStackable] private bool inspector_spaceAttribute_2636;

    [Colorato] [Reordable] public List<Elemento> elementi;
    [ButtonInspector] [SerializeField] private bool inspector_bottone_196;


    /// <summary>
    /// True from an accepted OnPointerDown until release, cancel, Disattiva or OnDisable; Update,
    /// OnPointerUp, OnPointerExit and the drag cancel do nothing while it is false.
    /// </summary>
    private bool premuto;

    /// <summary>
    /// Seconds the current press has been held, restarted at zero on every accepted press.
    /// </summary>
    private float timerPremuto;
    /// <summary>
    /// Keeps onLongPress to one call per press and suppresses the tap on release.
    /// </summary>
    private bool hasLongPressed;
    private bool hasExit;
    /// <summary>
    /// Nearest ScrollRect up the hierarchy, looked up once in Awake; moving the button under
    /// another parent later is not picked up.
    /// </summary>
    private ScrollRect scrollRect;
    private bool isInsideScrollRect;
    private bool hasDragged;

    private bool hasCanceled;
    private bool isApplicationQuitting;

    public bool IsAttivo()
    {
        return attivo;
    }

 
    private bool HasTouchable()
    {
        return touchable != null;
    }

    public bool IsInteractable()
    {
        return interactable;
    }

    private bool HasLongPress()
    {
        // il long press conta solo se qualcuno lo ascolta: altrimenti una pressione lunga resta un tap
        return callback.onLongPress.GetEventCount() > 0;
    }

    public bool HasDragged()
    {
        return hasDragged;
    }


    /// <summary>
    /// Detaches this button's handlers from the current Touchable and forgets it; with none set it
    /// only clears the field.
    /// </summary>
    public void RimuoviTouchable()
    {
        if (HasTouchable())
        {
            touchable.actionDown -= OnPointerDown;
            touchable.actionMove -= OnDrag;
            touchable.actionUp -= OnPointerUp;
        }
        touchable = null;
    }

    /// <summary>
    /// The old Touchable must be detached before the field is overwritten, or its events would keep
    /// reaching this button.
    /// </summary>
    public void SetTouchable(Touchable touchable)
    {
        RimuoviTouchable();
        this.touchable = touchable;
        ImpostaTouchable();
    }

    public void ImpostaTouchable()
    {
        if (!HasTouchable()) return;
        // i tocchi arrivano dal Touchable: pressione, tocco tenuto, rilascio
        touchable.actionDown -= OnPointerDown;
        touchable.actionMove -= OnDrag;
        touchable.actionUp -= OnPointerUp;
        touchable.actionDown += OnPointerDown;
        touchable.actionMove += OnDrag;
        touchable.actionUp += OnPointerUp;
    }

    /// <summary>
    /// Rest values are captured here, before Start applies the active or inactive pose; reversing
    /// the order would store that pose as the rest state.
    /// </summary>
    private void Awake()
    {
        scrollRect = GetComponentInParent<ScrollRect>();
        isInsideScrollRect = scrollRect != null;
        SalvaValoriIniziali();
    }

    private void Start()
    {
        ImpostaTouchable();
        ImpostaValoriIniziali();
    }

    /// <summary>
    /// Used by Reset so a new component starts with one element animating its own object; rest
    /// values are left to Awake.
    /// </summary>
    private void AggiungiElemento()
    {
        Elemento elemento = new Elemento();
        elemento.gameObject = gameObject;
        elemento.AggiornaGraphicElemento();
        elementi.Add(elemento);
    }

    /// <summary>
    /// Rest values come from the object's pose at the moment of the call, so it must be at rest
    /// when added.
    /// </summary>
    public void AggiungiElementoRuntime(Elemento elemento)
    {
        elemento.AggiornaGraphicElemento();
        elemento.PrendiValoriIniziali(attivo);
        elementi.Add(elemento);
    }

    public void OnPointerDown(PointerEventData pointer)
    {
        OnPointerDown();
    }

    public void OnPointerUp(PointerEventData pointer)
    {
        OnPointerUp();
    }

    /// <summary>
    /// Because this component implements the drag interfaces, the EventSystem delivers drags to it
    /// instead of the parent ScrollRect; forwarding keeps the list scrollable.
    /// </summary>
    public void OnBeginDrag(PointerEventData pointer)
    {
        // dentro una scroll view il trascinamento fa scorrere la lista
        if (isInsideScrollRect) scrollRect.OnBeginDrag(pointer);
        OnBeginDrag();
    }

    public void OnDrag(PointerEventData pointer)
    {
        if (isInsideScrollRect) scrollRect.OnDrag(pointer);
        OnDrag();
    }

    public void OnEndDrag(PointerEventData pointer)
    {
        if (isInsideScrollRect) scrollRect.OnEndDrag(pointer);
        OnEndDrag();
    }

    public void OnPointerExit(PointerEventData pointer)
    {
        OnPointerExit();
    }

    public void OnPointerDown(Tocco tocco)
    {
        OnPointerDown();
    }

    public void OnPointerUp(Tocco tocco)
    {
        // un tocco annullato non è un rilascio
        if (tocco.fase == TouchPhase.Canceled)
        {
            // Only an active press is cancelled, and the return skips OnRelease and OnTap in every
            // case.
            if (premuto) OnCancel();
            return;
        }
        OnPointerUp();
    }

    public void OnBeginDrag(Tocco tocco)
    {
        OnBeginDrag();
    }

    /// <summary>
    /// Moves from the Touchable reach only the onDrag callback; they do not set hasDragged, so they
    /// do not stop a tap on release.
    /// </summary>
    public void OnDrag(Tocco tocco)
    {
        OnDrag();
    }

    public void OnEndDrag(Tocco tocco)
    {
        OnEndDrag();
    }

    public void OnPointerExit(Tocco tocco)
    {
        OnPointerExit();
    }

    /// <summary>
    /// Rejected presses leave premuto false, so every later handler for that touch returns early;
    /// accepted ones reset all per-press flags before OnPress.
    /// </summary>
    public void OnPointerDown()
    {
        if (!IsInteractable() || !IsAttivo()) return;
        premuto = true;
        timerPremuto = 0f;
        hasLongPressed = false;
        hasExit = false;
        hasDragged = false;
        hasCanceled = false;
        OnPress();
    }

    /// <summary>
    /// Release always comes before the tap check; for example, a press held 0.7 s with a 0.5 s
    /// threshold and a long press listener has hasLongPressed set, so only onRelease fires.
    /// </summary>
    public void OnPointerUp()
    {
        if (!premuto) return;
        premuto = false;
        OnRelease();
        // un tap è una pressione rilasciata senza long press e senza trascinamento
        if (!hasLongPressed && !hasDragged) OnTap();
    }

    /// <summary>
    /// Sets hasDragged even with no press active. Inside a ScrollRect an active press is cancelled,
    /// so the later release raises neither onRelease nor onTap; elsewhere the release raises
    /// onRelease without onTap.
    /// </summary>
    public void OnBeginDrag()
    {
        hasDragged = true;
        callback.onBeginDrag.Invoke();
        if (isInsideScrollRect && premuto) OnCancel();
    }

    public void OnDrag()
    {
        callback.onDrag.Invoke();
    }

    public void OnEndDrag()
    {
        callback.onEndDrag.Invoke();
    }

    /// <summary>
    /// onExit fires before the cancel and only for an active press; after it the release is
    /// ignored.
    /// </summary>
    public void OnPointerExit()
    {
        if (!premuto) return;
        // il dito è uscito dal bottone: la pressione viene annullata
        hasExit = true;
        callback.onExit.Invoke();
        OnCancel();
    }

    /// <summary>
    /// Example at 60 frames per second: each frame adds about 0.0167 s, so with a 0.5 s threshold
    /// onLongPress fires on about the 30th frame, with onKeep fired on every frame before it.
    /// </summary>
    private void Update()
    {
        if (!premuto) return;
        timerPremuto += Time.unscaledDeltaTime;
        OnKeep();
        // Listeners are checked on every frame, and the hasLongPressed guard keeps the long press
        // to one call per press.
        if (HasLongPress() && !hasLongPressed && timerPremuto >= sogliaLongPress)
        {
            hasLongPressed = true;
            OnLongPress();
        }
    }

    /// <summary>
    /// Animation and sound start before the callback, so listeners run with the pressed animation
    /// already under way.
    /// </summary>
    private void OnPress()
    {
        DebugPrint("OnPress");
        Anima(TipoAnimazione.Premi);
        Suona(Suono.TipoSuono.OnPress);
        callback.onPress.Invoke();
    }

    private void OnTap()
    {
        DebugPrint("OnTap");
        Suona(Suono.TipoSuono.OnTap);
        callback.onTap.Invoke();
    }

    private void OnLongPress()
    {
        DebugPrint("OnLongPress");
        Suona(Suono.TipoSuono.OnLongPress);
        callback.onLongPress.Invoke();
    }

    private void OnKeep()
    {
        callback.onKeep.Invoke();
    }

    /// <summary>
    /// Clearing premuto makes the coming release a no-op; elements go back to rest with the
    /// Cancella parameters and no callback is raised.
    /// </summary>
    private void OnCancel()
    {
        DebugPrint("OnCancel");
        premuto = false;
        hasCanceled = true;
        Anima(TipoAnimazione.Cancella);
        Suona(Suono.TipoSuono.OnCancel);
    }

    /// <summary>
    /// Drives elements back to rest with the Rilascia parameters; there is no sound slot for
    /// release.
    /// </summary>
    private void OnRelease()
    {
        DebugPrint("OnRelease");
        Anima(TipoAnimazione.Rilascia);
        callback.onRelease.Invoke();
    }

    /// <summary>
    /// Silent when SUONO is off, when the event has no block or when its clip is missing.
    /// </summary>
    private void Suona(Suono.TipoSuono tipoSuono)
    {
        if (!SUONO) return;
        ParametriSuono parametri = suono.PrendiParametriInBaseAlTipoSuono(tipoSuono);
        if (parametri == null || parametri.suono == null) return;
        AudioManager.Instance.Play(parametri.suono, parametri.pitch, parametri.randomPitch, parametri.volume);
    }

    public void DebugPrint(object mess)
    {
        if (debug) Debug.Log(name + " [Bottone]: " + mess);
    }

    /// <summary>
    /// Editor defaults applied when the component is added or reset: active, interactable, a 0.5 s
    /// long press and one element on this object.
    /// </summary>
    private void Reset()
    {
        attivo = true;
        interactable = true;
        sogliaLongPress = 0.5f;
        callback = new Callback();
        elementi = new List<Elemento>();
        AggiungiElemento();
    }


    private void OnApplicationQuit()
    {
        isApplicationQuitting = true;
    }

    /// <summary>
    /// Skipped during quit, when Unity also calls OnDisable; otherwise an active press is dropped
    /// and the pose is applied instantly so the button does not come back stuck pressed.
    /// </summary>
    private void OnDisable()
    {
        if (isApplicationQuitting) return;
        // disattivato mentre era premuto: torna allo stato di riposo
        premuto = false;
        ImpostaValoriIniziali();
    }

    /// <summary>
    /// For each element with an object, stops its running tweens and drives every enabled channel
    /// to the value for tipoAnimazione, either by setting it directly or by tweening with the
    /// block's duration, delay and curve.
    /// </summary>
    private void Anima(TipoAnimazione tipoAnimazione, bool istantaneo = false)
    {
        // valore da raggiungere per il tipo di animazione: premuto, disattivato o quello a riposo
        T Valore<T>(T premuto, T disattivato, T iniziale)
        {
            // Premi picks valorePremuto and Disattiva picks valoreDisattivato, while Rilascia,
            // Cancella and Attiva all return valoreIniziale, so activating restores the rest pose.
            switch (tipoAnimazione)
            {
                case TipoAnimazione.Premi: return premuto;
                case TipoAnimazione.Disattiva: return disattivato;
                default: return iniziale;
            }
        }

        bool IsIstantanea(ParametriAnimazione parametri)
        {
            // Instant when forced, when there is no block, or when duration and delay are both
            // zero or less; a duration of 0 with a delay of 0.2 still goes through LeanTween with
            // that delay.
            return istantaneo || parametri == null || (parametri.durata <= 0f && parametri.delay <= 0f);
        }

        void ImpostaParametri(LTDescr tween, ParametriAnimazione parametri)
        {
            tween.setDelay(parametri.delay);
            // A missing or empty curve leaves LeanTween's default easing in place.
            if (parametri.curva != null && parametri.curva.length > 0) tween.setEase(parametri.curva);
        }

        foreach (Elemento elemento in elementi)
        {
            GameObject oggetto = elemento.gameObject;
            if (!oggetto) continue;
            // Cancelling first stops an earlier tween from fighting the new one; the color tween
            // is created on the same object, so it is stopped here too.
            LeanTween.cancel(oggetto);

            if (elemento.SCALA)
            {
                Vector3 valore = Valore(elemento.scala.valorePremuto, elemento.scala.valoreDisattivato, elemento.scala.valoreIniziale);
                ParametriAnimazione parametri = elemento.scala.PrendiParametriInBaseAlTipoAnimazione(tipoAnimazione);
                if (IsIstantanea(parametri)) oggetto.transform.localScale = valore;
                else ImpostaParametri(LeanTween.scale(oggetto, valore, parametri.durata), parametri);
            }

            if (elemento.MOVIMENTO)
            {
                Vector3 valore = Valore(elemento.movimento.valorePremuto, elemento.movimento.valoreDisattivato, elemento.movimento.valoreIniziale);
                ParametriAnimazione parametri = elemento.movimento.PrendiParametriInBaseAlTipoAnimazione(tipoAnimazione);
                if (IsIstantanea(parametri)) oggetto.transform.localPosition = valore;
                else ImpostaParametri(LeanTween.moveLocal(oggetto, valore, parametri.durata), parametri);
            }

            if (elemento.ROTAZIONE)
            {
                Vector3 valore = Valore(elemento.rotazione.valorePremuto, elemento.rotazione.valoreDisattivato, elemento.rotazione.valoreIniziale);
                ParametriAnimazione parametri = elemento.rotazione.PrendiParametriInBaseAlTipoAnimazione(tipoAnimazione);
                if (IsIstantanea(parametri)) oggetto.transform.localEulerAngles = valore;
                else ImpostaParametri(LeanTween.rotateLocal(oggetto, valore, parametri.durata), parametri);
            }

            if (elemento.COLORE && elemento.graphic)
            {
                Graphic grafico = elemento.graphic;
                Color valore = Valore(elemento.colore.valorePremuto, elemento.colore.valoreDisattivato, elemento.colore.valoreIniziale);
                ParametriAnimazione parametri = elemento.colore.PrendiParametriInBaseAlTipoAnimazione(tipoAnimazione);
                if (IsIstantanea(parametri)) grafico.color = valore;
                else
                {
                    // The start color is captured now, so an interrupted color tween continues
                    // from wherever the last one stopped; halfway from white to black, t at 0.5
                    // gives mid grey.
                    Color colorePartenza = grafico.color;
                    ImpostaParametri(LeanTween.value(oggetto, 0f, 1f, parametri.durata).setOnUpdate((float t) => grafico.color = Color.Lerp(colorePartenza, valore, t)), parametri);
                }
            }
        }
    }

    /// <summary>
    /// The flag is set before animating, and the Attiva animation returns channels to
    /// valoreIniziale.
    /// </summary>
    public void Attiva(bool animazioneIstantantea = false)
    {
        attivo = true;
        DebugPrint("Attiva");
        Anima(TipoAnimazione.Attiva, animazioneIstantantea);
        Suona(Suono.TipoSuono.OnActivate);
        callback.onAttiva.Invoke();
    }
    public void Attiva()
    {
        Attiva(false);
    }

    /// <summary>
    /// Clearing premuto stops Update and makes a pending release a no-op, so a press in progress
    /// ends without onRelease or onTap.
    /// </summary>
    public void Disattiva(bool animazioneIstantantea = false)
    {
        attivo = false;
        premuto = false;
        DebugPrint("Disattiva");
        Anima(TipoAnimazione.Disattiva, animazioneIstantantea);
        Suona(Suono.TipoSuono.OnDeactivate);
        callback.onDisattiva.Invoke();
    }


    public void Disattiva()
    {
        Disattiva(false);
    }

    /// <summary>
    /// Only gates new presses; a press already in progress runs on to its release.
    /// </summary>
    public void AttivaInterazione()
    {
        interactable = true;
    }

    public void DisattivaInterazione()
    {
        interactable = false;
    }

    /// <summary>
    /// Goes through the full Attiva or Disattiva path, so toggling in the inspector also plays the
    /// sound and raises the callback.
    /// </summary>
    private void ValoreAttivoCambiatoInspector()
    {
        if (attivo) Attiva();
        else Disattiva();
    }

    /// <summary>
    /// Called from Awake; each element's Graphic is refreshed before its rest values are read, so
    /// the color channel reads the current component.
    /// </summary>
    private void SalvaValoriIniziali()
    {
        foreach (Elemento elemento in elementi)
        {
            elemento.AggiornaGraphicElemento();
            elemento.PrendiValoriIniziali(attivo);
        }
    }

    /// <summary>
    /// Runs the animation in instant mode with no sound or callback, which is how Start and
    /// OnDisable snap elements into place.
    /// </summary>
    private void ImpostaValoriIniziali()
    {
        // porta subito gli elementi allo stato attivo o disattivo del bottone
        Anima(attivo ? TipoAnimazione.Attiva : TipoAnimazione.Disattiva, true);
    }
}
