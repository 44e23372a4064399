using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using SKUnityToolkit;

public class JoystickMobile : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    [HeaderStackable] [SerializeField] bool inspector_header_12;
    [Tooltip("Joystick dinamici quelli che si muovono con il mouse/dito.\nJoystick statici quelli che vengono cliccati\ne la velocità è proporzionale alla distanza massima")]
    public TipoJoystick tipoJoystick;
    [Tooltip("Se deve fare update ogni frame")]
    public bool onFixedUpdate = false;
    [Tooltip("Se il joystick si anima anche da input tastiera")]
    public bool muoviDaTastiera = false;
    [OnValueChanged("CambiaValoreInteractable")]
    [Tooltip("OnValueChanged")]
    [SerializeField] bool interactable = true;
    [Tooltip("La distanza massima che il joystick può raggiungere rispetto al punto di partenza")]
    public float distanzaMassima = 2;
    [Tooltip("La velocità di movimento del joystick")]
    public float velocitaLerp = 4;
    [Tooltip("La velocità di ritorno del joystick")]
    public float velocitaRitorno = 6;

    [Space]
    [HeaderStackable] [SerializeField] bool inspector_header_123;
    [Tooltip("La deadzone del joystick")]
    [Range(0f, 1f)]
    public float deadzone = 0;
    [Tooltip("La curva che modifica la risposta del joystick")]
    public AnimationCurve curvaSensibilita;

    [Space]
    [HeaderStackable] [SerializeField] bool inspector_header_121;
    [ReadOnly] public Vector2 direzione;
    [ReadOnly] public Vector2 direzioneRaw;

    [ReadOnly] public bool isPremuto;
    [ReadOnly] public float tempoPressione; //serve a sapere per quanto tempo l'utente sta premendo sul joystick
    [ReadOnly] public bool isVisibile;
    [ReadOnly] public bool isInDeadzone;
    [ReadOnly] public bool hasDragged;

    [Space] 
    [HeaderStackable] [SerializeField] bool inspector_header_27;
    public Canvas canvas;
    public GameObject triggerJoystick; //il collider del joystick
    public GameObject graficaJoystick; //la grafica del joystick come l'anello esterno
    public RectTransform limitatoreDistanzaMassima; //il trigger per la distanza massima
    public RectTransform manopola; //la pallina o manopola da manovrare

    [Space]
    public bool debug = false;
    [HeaderStackable] [SerializeField] bool inspector_header_29;
    public UnityEvent eventoOnPress;
    public UnityEventVector2 eventoOnBeginDrag;
    public UnityEventVector2 eventoOnKeep;
    public UnityEvent eventoOnRelease;

    //##################################################################################################################
    //##################################################################################################################
    //##################################################################################################################
    //parte privata:###################################################################################################

    [EnableIf("IsDinamico")] [ButtonInspector] [SerializeField] bool inspector_bottone_584;
    [EnableIf("IsPlaying")] [ButtonInspector] [SerializeField] bool inspector_bottone_583;

    bool isPressingTastiera = false;
    bool wasPressingTastiera = false; //per controllare se stava schiacciando precedentemente
    float distanzaMassimaWorld;

    RectTransform rectTransformGraficaJoystick; //questa va messa in cache all'inizio
    RectTransform triggerJoystickRectTransform; //questa va messa in cache all'inizio
    PointerEventData pointer;
    Vector2 posizionePointerIniziale;

    //coso per sapere quando fare il refresh;
    Vector2 screenResolution;


    bool IsStatico()
    {
        return tipoJoystick == TipoJoystick.Statico;
    }

    bool IsDinamico()
    {
        return tipoJoystick == TipoJoystick.Dinamico;
    }

    bool IsPlaying()
    {
        return Application.isPlaying;
    }



    void Start()
    {
        // Nothing is cached or measured outside play mode.
        if(Application.isPlaying == false) return;

        PrendiCanvas();

        //cache:
        rectTransformGraficaJoystick = this.graficaJoystick.GetComponent<RectTransform>();
        triggerJoystickRectTransform = this.triggerJoystick.GetComponent<RectTransform>();

        CalcolaRisoluzione();
        CalcolaDistanzaMassimaWorld();
    }



    public void PrendiCanvas() //trova il canvas cercando in alto nella gerarchia, se non lo trova allora non lo prende
    {
        Transform t = this.transform;

        // The search starts at the parent, so a Canvas on this object itself is not picked, and an
        // assigned canvas skips the search. The first Canvas found upward wins.
        while(t.parent != null && this.canvas == null)
        {
            t = t.parent;
            this.canvas = t.GetComponent<Canvas>();
        }

        if(this.canvas == null)
        {
            // Only logs. Later calls that convert pointer positions read canvas and will fail
            // while it is null.
            Debug.LogError("Joystick: Il canvas non è stato inizializzato e non è stato possibile trovarlo");
        }
    }
        


    void CalcolaRisoluzione()
    {
        this.screenResolution.x = 0f;
        this.screenResolution.y = 0f;
    }
        


    void CalcolaDistanzaMassimaWorld()
    {
        //se il limit di distanza massima non è nullo:
        if(this.limitatoreDistanzaMassima != null)
        {
            // The limiter's offset from its anchor defines the reach. It takes priority over the
            // trigger-to-graphic distance.
            this.distanzaMassimaWorld = (this.limitatoreDistanzaMassima.anchoredPosition).magnitude;
            return;
        }

        //se il trigger e la grafica del joystick non sono nulli allora sicuramente due dei tre oggetti sono validi qui:
        if(this.triggerJoystick != null && this.graficaJoystick != null)
        {
            this.distanzaMassimaWorld = (this.triggerJoystickRectTransform.anchoredPosition - this.graficaJoystick.GetComponent<RectTransform>().anchoredPosition).magnitude;
            return;
        }
    }

    //##################################################################################################################
    //##################################################################################################################
    //##################################################################################################################
    //OnPress e IPointerDownHandler:###################################################################################


    //IPointerDownHandler:
    public void OnPointerDown(PointerEventData pointer)
    {
        if (!interactable)
        {
            return;
        }

        this.pointer = pointer;
        this.posizionePointerIniziale = pointer.pressPosition; //item dell'evento che definisce la posizione dove hai premuto

        // This stores the moment of the press, not a duration. The held time is Time.time minus
        // this value, and 0 means not pressed.
        this.tempoPressione = Time.time;
        this.isPremuto = true;

        this.eventoOnPress?.Invoke();
    }

    public void OnPointerUp(PointerEventData pointer)
    {
        // Returns only when both flags are false, so a press that began before interaction was
        // turned off still gets its release and its event.
        if (!interactable && !this.isPremuto)
        {
            return;
        }

        this.tempoPressione = 0;
        this.isPremuto = false;
        this.hasDragged = false;
        this.direzioneRaw = this.direzione = Vector2.zero; //lasciato il joystick la direzione torna a zero

        this.eventoOnRelease?.Invoke();
    }

    void CancellaTocco()
    {
        this.tempoPressione = 0;
        this.isPremuto = false;
        this.isInDeadzone = false;
        this.hasDragged = false;

        this.pointer = null;
        this.posizionePointerIniziale = Vector2.zero;
    }

    void OnDisable()
    {
        // Clears the touch without invoking eventoOnRelease and without zeroing direzione or
        // direzioneRaw.
        CancellaTocco();
    }

    //##################################################################################################################
    //##################################################################################################################
    //##################################################################################################################
    //suite:###########################################################################################################

    void UpdateLoop()
    {
        //se non è interagibile allora ritorna, non fa nulla:
        if (interactable == false)
        {
            return;
        }

        //se un giorno questo controllo costa troppo va levato
        if(screenResolution.x != Screen.width || screenResolution.y != Screen.height)
        {
            CalcolaRisoluzione();
            CalcolaDistanzaMassimaWorld();
        }

        //se è un joystick dinamico e l'oggetto è visibile, e l'utente preme e tiene premuto il joystick allora calcola la direzione;
        if (this.tipoJoystick == TipoJoystick.Dinamico && this.isVisibile && this.isPremuto)
        {
            // This branch returns before the static easing and the keyboard flag copy at the end
            // of the loop. It runs only while the joystick is dynamic, visible and pressed.
            this.direzioneRaw = CalcolaDirezione();
            this.ApplicaDeadzone();

            //controlla se l'utente sta spingendo il joystick fuori dal limite di distanza massima:
            Vector2 posizioneDoveMettereLaManopola = this.direzioneRaw * this.distanzaMassimaWorld;
            Vector2 posizioneLerp = Vector2.Lerp(manopola.anchoredPosition, posizioneDoveMettereLaManopola, this.velocitaLerp * Time.deltaTime);

            // The threshold of 40 is in canvas local units. Within it the knob eases at
            // velocitaLerp, farther away at velocitaRitorno.
            if((posizioneDoveMettereLaManopola - posizioneLerp).magnitude < 40)
            {
                PosizionaManopolaPointer(posizioneDoveMettereLaManopola, -1); //-1 per usare la velocita di lerping settata
            }
            else
            {
                PosizionaManopolaPointer(posizioneDoveMettereLaManopola, velocitaRitorno);
            }


            Vector2 point = this.GetPosizioneInCoordinateUI(pointer.position);

            // Fires once per press. hasDragged is cleared only by OnPointerUp and CancellaTocco.
            if (this.eventoOnBeginDrag != default && this.hasDragged == false)
            {
                this.eventoOnBeginDrag.Invoke(point);
                this.hasDragged = true;
            }

            eventoOnKeep?.Invoke(point);

            return;
        }

        float velocitaEffettiva = velocitaRitorno;


        //se un utente sta premendo col dito/mouse:
        if (isPremuto)
        {
            wasPressingTastiera = false;

            this.ApplicaDeadzone();

            //calcola la direzione indipendentemente dal tipo di joystick:
            this.direzioneRaw = this.CalcolaDirezione();

            Vector2 posizioneDoveMettereLaManopola = this.direzioneRaw * this.distanzaMassimaWorld;

            //se è statico allora devo aggiungere la distanzaMassimaWorld alla posizionePointerIniziale e posizioneDoveMettereLaManopola
            if (this.tipoJoystick == TipoJoystick.Statico && this.limitatoreDistanzaMassima != null)
            {
                // The static joystick's knob target is measured from the limiter's anchored
                // position rather than from zero.
                posizioneDoveMettereLaManopola += this.limitatoreDistanzaMassima.anchoredPosition;
            }


            //controlla se l'utente sta spingendo il joystick fuori dal limite di distanza massima:
            if (this.limitatoreDistanzaMassima == null || (this.limitatoreDistanzaMassima.anchoredPosition - posizioneDoveMettereLaManopola).magnitude < (this.distanzaMassimaWorld))
            {
                this.PosizionaManopolaPointer(posizioneDoveMettereLaManopola);

                Vector2 point = this.GetPosizioneInCoordinateUI(pointer.position);

                if (this.eventoOnBeginDrag != default && this.hasDragged == false)
                {
                    this.eventoOnBeginDrag.Invoke(point);
                    this.hasDragged = true;
                }

                velocitaEffettiva = this.velocitaLerp;
            }
            else
            {
                // Projects the target back onto the circle of radius distanzaMassimaWorld around
                // the limiter. With the limiter at (0,0) and a distance of 100, a target of
                // (150,0) becomes (100,0).
                posizioneDoveMettereLaManopola = (posizioneDoveMettereLaManopola - this.limitatoreDistanzaMassima.anchoredPosition).normalized * (this.distanzaMassimaWorld) + this.limitatoreDistanzaMassima.anchoredPosition;
                this.PosizionaManopolaPointer(posizioneDoveMettereLaManopola);
            }
        }
        else //se invece non sta premendo:
        {
            // Not pressing clears the pointer and parks the start point on the limiter, or on zero
            // when there is no limiter.
            this.pointer = null;
            this.posizionePointerIniziale = this.limitatoreDistanzaMassima != null ? this.limitatoreDistanzaMassima.anchoredPosition : Vector2.zero;
        }


        if (this.isVisibile)
        {
            ApplicaDeadzone();

            //movimento di default:
            if (this.tipoJoystick == TipoJoystick.Statico)
            {
                //se non ha un limitatoreDistanzaMassima allora non ha nessun limite, e slitta sempre verso il valore che dovrebbe di default:
                if (this.limitatoreDistanzaMassima == null)
                {
                    // The static rest target uses the inspector distanzaMassima, not
                    // distanzaMassimaWorld.
                    this.PosizionaManopolaAnchored(direzione * distanzaMassima, velocitaEffettiva);
                }
                else
                {
                    //se invece ha un limitatoreDistanzaMassima allora lo rispetta:
                    this.PosizionaManopolaAnchored(this.limitatoreDistanzaMassima.anchoredPosition + direzione * distanzaMassima, velocitaEffettiva);
                }
            }
        }
        else //se non è visibile
        {
            // A hidden joystick eases its knob back to zero at velocitaLerp.
            this.PosizionaManopolaAnchored(Vector2.zero);
        }

        // Outside the dynamic branch this event carries direzione, while the dynamic branch sends
        // the pointer position in canvas coordinates, so listeners receive two different meanings.
        eventoOnKeep?.Invoke(direzione);


        this.wasPressingTastiera = this.isPressingTastiera;
    }

    void Update()
    {
        if (this.onFixedUpdate == false)
        {
            UpdateLoop();
        }
    }

    void FixedUpdate()
    {
        if (this.onFixedUpdate)
        {
            UpdateLoop();
        }
    }

    void ApplicaDeadzone()
    {
        //isInDeadzone:
        if (Vector2.SqrMagnitude(this.direzioneRaw) > this.deadzone)
        {
            this.isInDeadzone = false;

            //se non è in deadzone allora calcola la direzione in base alle curve:
            this.ApplicaCurvaSensibilita();
        }
        else
        {
            this.isInDeadzone = true;
            this.direzione = Vector2.zero;
        }
    }

    void ApplicaCurvaSensibilita()
    {
        // Without a curve, direzione keeps whatever value it last had.
        if (this.curvaSensibilita == null)
        {
            if(debug == true)
            {
                Debug.LogError($"Impossibile applicare la curva di sensibilità su questo joystick, perchè la curva è <b>{this.curvaSensibilita}</b> e lo script è messo su: <b>{this.gameObject.name}</b>");
            }

            return;
        }

        //direzione diventa la "visualizzazione corretta" su cosa l'utente sta pensando
        Vector2 direzioneConCurva = direzioneRaw;

        // Each axis is multiplied by the curve sampled at its own signed value. With x = 0.5 and a
        // curve value of 0.8 the result is 0.4. Negative axes sample the curve at negative times.
        direzioneConCurva.x *= curvaSensibilita.Evaluate(direzioneConCurva.x);
        direzioneConCurva.y *= curvaSensibilita.Evaluate(direzioneConCurva.y);

        this.direzione = direzioneConCurva;
    }

    Vector2 CalcolaDirezione()
    {
        Vector2 direzione = this.GetPosizioneInCoordinateUI(pointer.position) - this.GetPosizioneInCoordinateUI(this.posizionePointerIniziale);

        if(this.tipoJoystick == TipoJoystick.Statico)
        {
            // For the static type the graphic's anchored position is subtracted from the press
            // offset.
            direzione.x -= rectTransformGraficaJoystick.anchoredPosition.x;
            direzione.y -= rectTransformGraficaJoystick.anchoredPosition.y;
        }

        // Offset is scaled by distanzaMassimaWorld and clamped to length 1. With a distance of
        // 100, an offset of (50,0) gives (0.5,0) and (300,0) gives (1,0). With a distance of 0
        // only the direction survives: a unit vector, or zero for a zero offset.
        return this.distanzaMassimaWorld > 0 ? Vector2.ClampMagnitude(direzione / this.distanzaMassimaWorld, 1f) : direzione.normalized;
    }



    //in base a dove voglio mettere la manopola qui dentro verrà convertito in coordinate rette per il joystick sterzo, molto utile
    //per lo slittamento della manopola verso il punto di default
    void PosizionaManopolaAnchored(Vector2 posizioneAnchored, float lerpAlternativo = -1)
    {
        float velocitaEffettiva = velocitaLerp;

        //0 significa che non fa nessun movimento
        if (lerpAlternativo != -1)
        {
            velocitaEffettiva = lerpAlternativo;
        }

        // The lerp factor is speed times frame time, e.g. 4 * 0.016 = 0.064 of the remaining gap
        // per frame. Vector2.Lerp clamps factors above 1, so a large speed snaps the knob. Under
        // FixedUpdate, Time.deltaTime returns the fixed step.
        this.SetPosizioneRectTransform(this.manopola, Vector2.Lerp(this.manopola.anchoredPosition, posizioneAnchored, velocitaEffettiva * Time.deltaTime));
    }



    //chiama la funzione generica di navigazione passando la posizione del limitatore e la manopola
    void PosizionaManopolaPointer(Vector2 posizioneDoveMettereLaManopola, float lerpAlternativo = -1)
    {
        float velocitaEffettiva = velocitaLerp;

        //0 significa che non fa nessun movimento
        if (lerpAlternativo != -1)
        {
            velocitaEffettiva = lerpAlternativo;
        }

        this.SetPosizioneRectTransform(this.manopola, Vector2.Lerp(this.manopola.anchoredPosition, posizioneDoveMettereLaManopola, velocitaEffettiva * Time.deltaTime));
    }



    void SetPosizioneRectTransform(RectTransform rect, Vector2 posizioneOggetto)
    {
        // Skips the move only when all three hold: dynamic, not interactable and not visible.
        if (this.IsDinamico() && this.IsInteractable() == false && isVisibile == false)
        {
            return;
        }

        rect.anchoredPosition = posizioneOggetto;
    }



    //in posizioneAncheredPointer c'è la direzione, ma non applica la distanza massima, questa funzione fa proprio quello:
    Vector2 GetPosizioneInCoordinateUI(Vector2 posizionePointer)
    {
        Vector2 posizioneReale;

        // The null camera is what Unity expects for a Screen Space Overlay canvas. The result is
        // local to the canvas rect, not to the joystick.
        RectTransformUtility.ScreenPointToLocalPointInRectangle(canvas.GetComponent<RectTransform>(), posizionePointer, null, out posizioneReale);
        return posizioneReale;
    }

    void SetInteractable(bool valore)
    {
        //se è lo stesso valore allora non fare nulla:
        if (interactable == valore)
        {
            return;
        }

        interactable = valore;
    }



    void CambiaValoreInteractable()
    {
        //se è visibile allora rendilo interagibile, se invece non è visibile disattivalo
        this.interactable = this.isVisibile;
    }



    public void SetDirezione(Vector3 direzione)
    {
        this.SetDirezione(new Vector2(direzione.x, direzione.y));
    }

    public void SetDirezione(Vector2 direzione)
    {
        if (this.isVisibile == false)
        {
            return;
        }

        // Like SetDirezioneRaw below, this does nothing while the joystick is hidden.
        this.ApplicaCurvaSensibilita();
        this.direzione = direzione;
    }


    public void SetDirezioneRaw(Vector3 direzioneRaw)
    {
        SetDirezioneRaw(new Vector2(direzioneRaw.x, direzioneRaw.y));
    }

    public void SetDirezioneRaw(Vector2 direzioneRaw)
    {
        if (this.isVisibile == false)
        {
            return;
        }

        this.direzioneRaw = direzioneRaw;
    }

    //##################################################################################################################
    //##################################################################################################################
    //##################################################################################################################
    //pubblico:########################################################################################################

    //in alcuni casi serve che il joystick appari e scompaia poco dopo, di solito quando il multijoystick deve fare una pernacchia,
    //se il joystick non viene fatto scomparire la manopola rimarrà attaccata al punto dove l'hai pressato fino a quando
    //l'utente non premi di nuovo il punto di pressione, ho messo una variabile bool visibile per risolvere il problema
    public void Appari()
    {
        this.Appari(null);
    }

    public void Appari(Action callbackAppari = null)
    {
        this.isVisibile = true;
    }


    //mette il joystick come invisibile, quindi non ha più input e ritorna in posizione di default
    public void Scompari()
    {
        this.Scompari(null);
    }

    public void Scompari(Action callbackScompari = null)
    {
        this.isVisibile = false;
    }

    public void DisattivaInterazione()
    {
        SetInteractable(false);
    }

    public void AttivaInterazione()
    {
        SetInteractable(true);
    }

    public void AttivaCompletamente()
    {
        SetInteractable(true);
        // Interaction is set before activation, so the object comes back already interactable.
        this.gameObject.SetActive(true);
    }

    public void DisattivaCompletamente()
    {
        SetInteractable(false);
        this.gameObject.SetActive(false);
    }



    public bool IsInteractable()
    {
        return this.interactable;
    }



    public bool IsVisibile()
    {
        return this.isVisibile;
    }

    //##################################################################################################################
    //##################################################################################################################
    //##################################################################################################################
    //funzioni di editor:##############################################################################################
    //##################################################################################################################
    //##################################################################################################################
    //##################################################################################################################



    void Reset()
    {
        this.PrendiCanvas();

        if(this.graficaJoystick == null)
        {
            // Assumes child 0 is the graphic and child 1 is the trigger. GetChild throws if those
            // children do not exist.
            this.graficaJoystick = transform.GetChild(0).gameObject;
        }

        if(this.triggerJoystick == null)
        {
            this.triggerJoystick = transform.GetChild(1).gameObject;
        }




        //setta la posizione dello
        if (this.limitatoreDistanzaMassima != null)
        {
            // Matches the limiter's world position, not its anchored position, to the graphic.
            this.limitatoreDistanzaMassima.position = this.graficaJoystick.transform.position;
        }
    }

    void OnValidate()
    {
        // Distance is recomputed before the canvas check, so it runs even when no canvas is found.
        this.CalcolaDistanzaMassimaWorld();

        if (this.canvas == null)
        {
            this.PrendiCanvas();
        }

        if(this.canvas == null)
        {
            return;
        }

        this.CalcolaRisoluzione();
    }



    void OnDrawGizmos()
    {
        if(Application.isPlaying == false)
        {
            return;
        }
    }

    //##################################################################################################################
    //##################################################################################################################
    //##################################################################################################################
    //classi inscatolabili:############################################################################################




    public enum TipoJoystick
    {
        Statico,
        Dinamico
    }
}
