/*
 * Runs a shared registry of Tween objects: a singleton MonoBehaviour holds them in listaTween,
 * caches the frame's scaled and unscaled delta time, and on each Update steps every tween that is
 * not paused. The static factory methods read the current state of a target (transform, color,
 * alpha, volume, field of view), fill a new Tween with start and end values, a TipoTween and a
 * duration, then call PlayTween on it and return it. Further static helpers find, pause, resume
 * and cancel tweens by matching the GameObject stored on each tween, its TipoTween, or the Tween
 * reference itself. Single removals go through RimuoviTween, which takes the tween out of the list
 * and then calls its Cancella. The bulk cancels iterate over copies or collected lists, so
 * listaTween is not changed under a running foreach. The lookup, pause and cancel helpers read
 * instance, so Awake must have built the list before they are called.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// An execution order of -1000 makes Unity run this component's Awake and Update before scripts at
/// the default order 0, so deltaTime and unscaledDeltaTime are already set for the frame when later
/// scripts run.
/// </summary>
[DefaultExecutionOrder(-1000)]
public class LorrariaTween : SingletonIstanziabile<LorrariaTween>
{
    /// <summary>
    /// Lifetime count of tweens accepted by AggiungiTween; duplicates rejected there are not
    /// counted, and removals never decrease it.
    /// </summary>
    [ReadOnly]
    public int tweenGenerati;
    /// <summary>
    /// Recomputed from zero on every Update as the number of non-paused tweens stepped that frame,
    /// so it lags one frame behind tweens added or paused afterwards.
    /// </summary>
    [ReadOnly]
    public int tweenAttivi;

    [SerializeField]
    [ButtonInspector("StampaTweenAttivi", true)]
    [EnableInPlayMode]
    private bool inspector_bottone_95;

    /// <summary>
    /// Every registered tween, in insertion order; Update walks it by index and the cancel helpers
    /// mutate it, so code that enumerates it with foreach must not add or remove tweens during the
    /// loop.
    /// </summary>
    public List<Tween> listaTween;
    /// <summary>
    /// Copy of Time.deltaTime taken at the start of this component's Update, shared so every tween
    /// reads the same step within one frame.
    /// </summary>
    [HideInInspector]
    public float deltaTime;
    [HideInInspector]
    public float unscaledDeltaTime;

    /// <summary>
    /// The shared curves are rebuilt by CreaCurveAnimazioneCache on each Crea call, so any values
    /// assigned through the inspector are overwritten when the component wakes.
    /// </summary>
    [HideInInspector] public AnimationCurve curvaAnimazioneLineare;
    [HideInInspector] public AnimationCurve curvaAnimazioneLineareInversa;

    [HideInInspector] public AnimationCurve curvaAnimazioneSmooth;

    [HideInInspector] public AnimationCurve curvaAnimazioneEsponenziale;
    [HideInInspector] public AnimationCurve curvaAnimazioneLogaritmica;

    /// <summary>
    /// BackOut is built from keyframes below, while BackIn comes from CurvaAnimazione.BackIn.
    /// </summary>
    [HideInInspector] public AnimationCurve curvaAnimazioneBackOut;
    [HideInInspector] public AnimationCurve curvaAnimazioneBackIn;

    /// <summary>
    /// Pulse starts and ends at 0, peaking at 1 and then swinging below zero before settling.
    /// </summary>
    [HideInInspector] public AnimationCurve curvaAnimazionePulse;

    // Debugging: Aggiungi un metodo per stampare i tween attivi
    public void StampaTweenAttivi()
    {
        // Counts every registered tween, paused ones included, unlike tweenAttivi, which counts
        // only those stepped in the last Update.
        Debug.Log($"· Tween attivi: {listaTween.Count}");
    }

    /// <summary>
    /// Keyframe arguments are time, value, in tangent and out tangent, so each curve here maps
    /// normalized time 0..1 to an animation factor.
    /// </summary>
    private void CreaCurveAnimazioneCache()
    {
        // Curva lineare
        curvaAnimazioneLineare = AnimationCurve.Linear(0f, 0f, 1f, 1f);

        // Inversa di quella per entrare e uscire
        curvaAnimazioneLineareInversa = AnimationCurve.Linear(0f, 1f, 1f, 0f);

        // Curva smooth
        // Definisci la curva lineare per l'inizio
        Keyframe[] keysSmooth = new Keyframe[]{
            new Keyframe(0, 0, 0, 3f),
            new Keyframe(1f, 1, 0, 0)
        };
        // Out tangent 3 at the start and a flat tangent at the end give a fast start that eases
        // into 1.
        curvaAnimazioneSmooth = new AnimationCurve(keysSmooth);

        // Curva Esponenziale
        Keyframe[] keysEsponenziale = new Keyframe[] {
            new Keyframe(0, 0),
            new Keyframe(0.5f, 0.9f, -2f, 2f),
            new Keyframe(1f, 1,2f,0.2f)
        };
        // Reaches 0.9 already at half time and then covers only the last 0.1 by time 1.
        curvaAnimazioneEsponenziale = new AnimationCurve(keysEsponenziale);

        // Curva Logaritmica
        Keyframe[] keysLogaritmica = new Keyframe[] {
            new Keyframe(0, 0, 0, 2f),
            new Keyframe(0.5f, 0.9f, 2f, 2f),
            new Keyframe(1f, 1)
        };
        // Same key values as the exponential curve, but with different tangents at the start and
        // the middle.
        curvaAnimazioneLogaritmica = new AnimationCurve(keysLogaritmica);

        // Curva back (effetto che sporge l'animazione)
        Keyframe[] keysBackOut = new Keyframe[] {
            new Keyframe(0, 0),
            new Keyframe(0.5f, 1.1f,4,4),
            new Keyframe(0.75f, 0.9f,1,1),
            new Keyframe(1f, 1)
        };
        // The value passes above the target (1.1 at t = 0.5), dips to 0.9 at t = 0.75, and lands
        // on 1 at t = 1.
        curvaAnimazioneBackOut = new AnimationCurve(keysBackOut);
        curvaAnimazioneBackIn = CurvaAnimazione.BackIn();

        // Animation curve Pulse
        Keyframe[] keysPulse = new Keyframe[] {
            new Keyframe(0, 0),
            new Keyframe(0.3333333f, 1, 8, 8),
            new Keyframe(0.6666666f, -0.2f, -1, -1),
            new Keyframe(0.8333333f, 0.05f,1,1),
            new Keyframe(1, 0)
        };
        // Keys at thirds and sixths: 1 at t ≈ 0.33, -0.2 at t ≈ 0.67, 0.05 at t ≈ 0.83, then 0 at
        // t = 1.
        curvaAnimazionePulse = new AnimationCurve(keysPulse);
    }

    public void Crea()
    {
        // The null check keeps tweens already registered if Crea runs again, while the curves are
        // always rebuilt.
        if (listaTween == null) listaTween = new List<Tween>();
        CreaCurveAnimazioneCache();
    }

    public override void Awake()
    {
        Crea();
    }

    /// <summary>
    /// Steps the registry once per rendered frame; FixedUpdate does no tween work.
    /// </summary>
    void Update()
    {
        // TimeScale reali
        deltaTime = Time.deltaTime;
        // The unscaled copy keeps advancing when Time.timeScale is 0, so it is the value to use
        // for tweens that must run while the game is paused.
        unscaledDeltaTime = Time.unscaledDeltaTime;

        // Attenzione: Non posso fare l'iterazione con un foreach perchè otterrei un errore
        tweenAttivi = 0;
        // An index loop re-reads Count on every pass, so a tween that adds another tween during
        // its Update does not throw, whereas a foreach would raise InvalidOperationException once
        // the list changes.
        for (int i = 0; i < listaTween.Count; i++)
        {
            Tween _tween = listaTween[i];
            // Paused tweens remain registered but are neither stepped nor counted in tweenAttivi.
            if (!_tween.inPausa)
            {
                tweenAttivi++;
                _tween.Update();
            }
        }
    }

    void FixedUpdate()
    {
        // Deprecato, lo faccio dentro l'Update
    }

    /// <summary>
    /// Registers a tween once; Contains is a linear scan, so a second registration of the same
    /// reference is refused with an error log and tweenGenerati is not incremented.
    /// </summary>
    public void AggiungiTween(Tween tween)
    {
        if (!listaTween.Contains(tween))
        {
            listaTween.Add(tween);
            tweenGenerati += 1;
        }
        else Debug.LogError("Passato tween che era già all'interno da listaTween");
    }

    /// <summary>
    /// Removal comes first so that the tween is already out of listaTween when its own Cancella
    /// runs; an unregistered tween only produces an error log and is not cancelled.
    /// </summary>
    public void RimuoviTween(Tween tween)
    {
        if (listaTween.Contains(tween))
        {
            listaTween.Remove(tween);
            tween.Cancella();
        }
        else Debug.LogError("Passato tween che non era all'interno di listaTween");
    }

    /// <summary>
    /// Builds a fresh list of the tweens whose stored gameObject equals the argument, so callers
    /// can pause or cancel through it while listaTween itself changes.
    /// </summary>
    public List<Tween> TweenSuGameObject(GameObject gameObject)
    {
        List<Tween> riturno = new List<Tween>();

        foreach(Tween tween in listaTween)
        {
            // The match uses the GameObject stored on the tween, which for component overloads
            // such as Colore(GameObject, Color, float) can be a child rather than the object
            // originally passed in.
            if (tween.gameObject == gameObject) riturno.Add(tween);
        }

        return riturno;
    }

    /// <summary>
    /// Waits delay seconds (stored in tempo) and then invokes metodoDaInvocare; the GameObject ties
    /// the tween to that object for lookups and cancellation.
    /// </summary>
    public static Tween DelayedCall(GameObject gameObject, Action metodoDaInvocare, float delay)
    {
        Tween tween = new Tween
        {
            gameObject = gameObject
        };
        tween.tipoTween = Tween.TipoTween.DelayedCall;
        tween.tempo = delay;
        tween.delayedCall = metodoDaInvocare;
        tween.PlayTween();

        return tween;
    }

    /// <summary>
    /// Interpolates a plain float with no target property set, so the caller reads the value
    /// through a callback such as SetOnUpdate, as CameraHitPOV does.
    /// </summary>
    public static Tween Valore(GameObject gameObject, float valoreIniziale, float valoreDaRaggiungere, float tempo)
    {
        Tween tween = new Tween
        {
            valoreFloatIniziale = valoreIniziale,
            valoreFloatDaRaggiungere = valoreDaRaggiungere,
            gameObject = gameObject
        };
        tween.tipoTween = Tween.TipoTween.ValoreFloat;
        tween.tempo = tempo;
        tween.PlayTween();
        return tween;
    }

    public static Tween Valore(GameObject gameObject, Vector3 valoreIniziale, Vector3 valoreDaRaggiungere, float tempo)
    {
        Tween tween = new Tween
        {
            gameObject = gameObject,
            valoreVector3Iniziale = valoreIniziale,
            valoreVector3DaRaggiungere = valoreDaRaggiungere
        };
        tween.tipoTween = Tween.TipoTween.ValoreVector3;
        tween.tempo = tempo;
        tween.PlayTween();
        return tween;
    }

    public static Tween Valore(GameObject gameObject, Vector2 valoreIniziale, Vector2 valoreDaRaggiungere, float tempo)
    {
        Tween tween = new Tween
        {
            gameObject = gameObject,
            valoreVector2Iniziale = valoreIniziale,
            valoreVector2DaRaggiungere = valoreDaRaggiungere
        };
        tween.tipoTween = Tween.TipoTween.ValoreVector2;
        tween.tempo = tempo;
        tween.PlayTween();
        return tween;
    }

    /// <summary>
    /// Takes both endpoints from the caller, whereas the component overloads below read the start
    /// color from the component at the moment of the call.
    /// </summary>
    public static Tween Colore(GameObject gameObject, Color coloreIniziale, Color coloreDaRaggiungere, float tempo)
    {
        Tween tween = new Tween
        {
            gameObject = gameObject,
            valoreColoreIniziale = coloreIniziale,
            valoreColoreDaRaggiungere = coloreDaRaggiungere
        };
        tween.tipoTween = Tween.TipoTween.Colore;
        tween.tempo = tempo;
        tween.PlayTween();
        return tween;
    }

    /// <summary>
    /// The start color is sampled from graphic.color at creation, so a color change made between
    /// this call and the first update is overwritten.
    /// </summary>
    public static Tween Colore(Graphic graphic, Color coloreDaRaggiungere, float tempo)
    {
        Color coloreAttuale = graphic.color;
        Tween tween = new Tween
        {
            gameObject = graphic.gameObject,
            valoreColoreIniziale = coloreAttuale,
            valoreColoreDaRaggiungere = coloreDaRaggiungere,
            elementoGrafico = new ElementoGrafico { gameObject = graphic.gameObject },
        };
        tween.tipoTween = Tween.TipoTween.Colore;
        tween.tempo = tempo;
        tween.PlayTween();
        return tween;
    }

    public static Tween Colore(SpriteRenderer spriteRenderer, Color coloreDaRaggiungere, float tempo)
    {
        Color coloreAttuale = spriteRenderer.color;
        Tween tween = new Tween
        {
            gameObject = spriteRenderer.gameObject,
            valoreColoreIniziale = coloreAttuale,
            valoreColoreDaRaggiungere = coloreDaRaggiungere,
            elementoGrafico = new ElementoGrafico { gameObject = spriteRenderer.gameObject },
        };
        tween.tipoTween = Tween.TipoTween.Colore;
        tween.tempo = tempo;
        tween.PlayTween();
        return tween;
    }

    public static Tween Colore(TextMesh textMesh, Color coloreDaRaggiungere, float tempo)
    {
        Color coloreAttuale = textMesh.color;
        Tween tween = new Tween
        {
            gameObject = textMesh.gameObject,
            valoreColoreIniziale = coloreAttuale,
            valoreColoreDaRaggiungere = coloreDaRaggiungere,
            elementoGrafico = new ElementoGrafico { gameObject = textMesh.gameObject },
        };
        tween.tipoTween = Tween.TipoTween.Colore;
        tween.tempo = tempo;
        tween.PlayTween();
        return tween;
    }

    /// <summary>
    /// Reads the start color from renderer.material.color, so the material must expose a main color
    /// property.
    /// </summary>
    public static Tween Colore(Renderer renderer, Color coloreDaRaggiungere, float tempo)
    {
        Color coloreAttuale = renderer.material.color;
        Tween tween = new Tween
        {
            gameObject = renderer.gameObject,
            valoreColoreIniziale = coloreAttuale,
            valoreColoreDaRaggiungere = coloreDaRaggiungere,
            elementoGrafico = new ElementoGrafico { gameObject = renderer.gameObject },
        };
        tween.tipoTween = Tween.TipoTween.Colore;
        tween.tempo = tempo;
        tween.PlayTween();
        return tween;
    }

    /// <summary>
    /// The tween is tied to the given GameObject for lookups, while the color comes from the
    /// Material passed in and is stored in myMaterial.
    /// </summary>
    public static Tween Colore(GameObject gameObject, Material material, Color coloreDaRaggiungere, float tempo)
    {
        Color coloreAttuale = material.color;
        Tween tween = new Tween
        {
            gameObject = gameObject,
            valoreColoreIniziale = coloreAttuale,
            valoreColoreDaRaggiungere = coloreDaRaggiungere,
            myMaterial = material,
        };
        tween.tipoTween = Tween.TipoTween.Colore;
        tween.tempo = tempo;
        tween.PlayTween();
        return tween;
    }

    /// <summary>
    /// Picks the first match in this order: Image on the object, TextMeshProUGUI on the object,
    /// TextMeshProUGUI in its children, SpriteRenderer on the object; null when none is found, so
    /// callers must check the result.
    /// </summary>
    public static Tween Colore(GameObject gameObject, Color coloreDaRaggiungere, float tempo)
    {
        Image image = gameObject.GetComponent<Image>();

        if (image != null)
        {
            Color coloreAttuale = image.color;
            Tween tween = new Tween
            {
                gameObject = image.gameObject,
                valoreColoreIniziale = coloreAttuale,
                valoreColoreDaRaggiungere = coloreDaRaggiungere,
                elementoGrafico = new ElementoGrafico { gameObject = image.gameObject },
            };
            tween.tipoTween = Tween.TipoTween.Colore;
            tween.tempo = tempo;
            tween.PlayTween();
            return tween;
        }
        else
        {
            // Reached only when the object has no Image.
            TextMeshProUGUI textMeshProUGUI = gameObject.GetComponent<TextMeshProUGUI>();
            if (textMeshProUGUI == null)
            {
                // A text found on a child becomes the tween's gameObject, so IsTweening or
                // Cancella called with the parent object will not find this tween.
                textMeshProUGUI = gameObject.GetComponentInChildren<TextMeshProUGUI>();
            }

            if (textMeshProUGUI != null)
            {
                Color coloreAttuale = textMeshProUGUI.color;
                Tween tween = new Tween
                {
                    gameObject = textMeshProUGUI.gameObject,
                    valoreColoreIniziale = coloreAttuale,
                    valoreColoreDaRaggiungere = coloreDaRaggiungere,
                    elementoGrafico = new ElementoGrafico { gameObject = textMeshProUGUI.gameObject },
                };
                tween.tipoTween = Tween.TipoTween.Colore;
                tween.tempo = tempo;
                tween.PlayTween();
                return tween;
            }
        }

        // Se non trovi né Image né TextMeshProUGUI, prova a cercare un SpriteRenderer
        SpriteRenderer spriteRenderer = gameObject.GetComponent<SpriteRenderer>();
        
        // Reached only when neither an Image nor any TextMeshProUGUI was found.
        if (spriteRenderer != null)
        {
            Color coloreAttuale = spriteRenderer.color;
            Tween tween = new Tween
            {
                gameObject = spriteRenderer.gameObject,
                valoreColoreIniziale = coloreAttuale,
                valoreColoreDaRaggiungere = coloreDaRaggiungere,
                elementoGrafico = new ElementoGrafico { gameObject = spriteRenderer.gameObject },
            };
            tween.tipoTween = Tween.TipoTween.Colore;
            tween.tempo = tempo;
            tween.PlayTween();
            return tween;
        }

        return null;
    }


    /// <summary>
    /// Fades AudioSource.volume from its current value to the target over tempo seconds; the
    /// audioSource field carries the component that the tween writes to.
    /// </summary>
    public static Tween Audio(AudioSource audioSource, float valoreDaRaggiungere, float tempo)
    {
        float coloreAttuale = audioSource.volume;
        Tween tween = new Tween
        {
            gameObject = audioSource.gameObject,
            valoreFloatIniziale = coloreAttuale,
            valoreFloatDaRaggiungere = valoreDaRaggiungere,
            audioSource = audioSource,
        };
        tween.tipoTween = Tween.TipoTween.Audio;
        tween.tempo = tempo;
        tween.PlayTween();
        return tween;
    }

    /// <summary>
    /// Cambia la proprietà alpha del CanvasGroup
    /// </summary>
    /// <param name="canvasGroup"></param>
    /// <param name="valoreDaRaggiungere"></param>
    /// <param name="tempo"></param>
    /// <returns></returns>
    public static Tween Alpha(CanvasGroup canvasGroup, float valoreDaRaggiungere, float tempo)
    {
        Tween tween = new Tween
        {
            gameObject = canvasGroup.gameObject,
            valoreFloatIniziale = canvasGroup.alpha,
            valoreFloatDaRaggiungere = valoreDaRaggiungere,
            elementoGrafico = new ElementoGrafico { gameObject = canvasGroup.gameObject },
        };
        tween.tipoTween = Tween.TipoTween.Alfa;
        tween.tempo = tempo;
        tween.PlayTween();
        return tween;
    }

    /// <summary>
    /// Graphic covers UI components such as Image and TextMeshProUGUI; only the alpha channel is
    /// tweened, starting from the current color's alpha.
    /// </summary>
    public static Tween Alpha(Graphic graphic, float valoreDaRaggiungere, float tempo)
    {
        Tween tween = new Tween
        {
            gameObject = graphic.gameObject,
            valoreFloatIniziale = graphic.color.a,
            valoreFloatDaRaggiungere = valoreDaRaggiungere,
            elementoGrafico = new ElementoGrafico { gameObject = graphic.gameObject }
        };
        tween.tipoTween = Tween.TipoTween.Alfa;
        tween.tempo = tempo;
        tween.PlayTween();
        return tween;
    }

    public static Tween Alpha(SpriteRenderer spriteRenderer, float valoreDaRaggiungere, float tempo)
    {
        Tween tween = new Tween
        {
            gameObject = spriteRenderer.gameObject,
            valoreFloatIniziale = spriteRenderer.color.a,
            valoreFloatDaRaggiungere = valoreDaRaggiungere,
            elementoGrafico = new ElementoGrafico { gameObject = spriteRenderer.gameObject }
        };
        tween.tipoTween = Tween.TipoTween.Alfa;
        tween.tempo = tempo;
        tween.PlayTween();
        return tween;
    }

    public static Tween Alpha(TextMesh textMesh, float valoreDaRaggiungere, float tempo)
    {
        Tween tween = new Tween
        {
            gameObject = textMesh.gameObject,
            valoreFloatIniziale = textMesh.color.a,
            valoreFloatDaRaggiungere = valoreDaRaggiungere,
            elementoGrafico = new ElementoGrafico { gameObject = textMesh.gameObject }
        };
        tween.tipoTween = Tween.TipoTween.Alfa;
        tween.tempo = tempo;
        tween.PlayTween();
        return tween;
    }

    /// <summary>
    /// nomeProprietaColore lets callers name the shader color property; the resolved name is stored
    /// on the tween so updates write the same property that was read.
    /// </summary>
    public static Tween Alpha(Renderer renderer, float valoreDaRaggiungere, float tempo, string nomeProprietaColore = "_Color")
    {
        // Falls back to _BaseColor when the material has no property with the requested name; for
        // example, with the default _Color on a material that lacks it, both the start alpha and
        // later writes use _BaseColor.
        string propertyName = renderer.material.HasProperty(nomeProprietaColore) ? nomeProprietaColore : "_BaseColor";
        Tween tween = new Tween
        {
            gameObject = renderer.gameObject,
            valoreFloatIniziale = renderer.material.GetColor(propertyName).a,
            valoreFloatDaRaggiungere = valoreDaRaggiungere,
            elementoGrafico = new ElementoGrafico { gameObject = renderer.gameObject },
            nomeProprietaColore = propertyName
        };
        tween.tipoTween = Tween.TipoTween.Alfa;
        tween.tempo = tempo;
        tween.PlayTween();
        return tween;
    }

    public static Tween Alpha(GameObject gameObject, Material material, float valoreDaRaggiungere, float tempo)
    {
        Tween tween = new Tween
        {
            gameObject = gameObject,
            valoreFloatIniziale = material.color.a,
            valoreFloatDaRaggiungere = valoreDaRaggiungere,
            myMaterial = material,
        };
        tween.tipoTween = Tween.TipoTween.Alfa;
        tween.tempo = tempo;
        tween.PlayTween();
        return tween;
    }

    /// <summary>
    /// Checks in order: any Graphic, then a Renderer that is not a SpriteRenderer, then a
    /// SpriteRenderer; null when none is present.
    /// </summary>
    public static Tween Alpha(GameObject gameObject, float valoreDaRaggiungere, float tempo)
    {
        Graphic graphic = gameObject.GetComponent<Graphic>();

        if (graphic != null)
        {
            float coloreAttuale = graphic.color.a;
            Tween tween = new Tween
            {
                gameObject = graphic.gameObject,
                valoreFloatIniziale = coloreAttuale,
                valoreFloatDaRaggiungere = valoreDaRaggiungere,
                elementoGrafico = new ElementoGrafico { gameObject = graphic.gameObject },
            };
            tween.tipoTween = Tween.TipoTween.Alfa;
            tween.tempo = tempo;
            tween.PlayTween();
            return tween;
        }

        Renderer renderer = gameObject.GetComponent<Renderer>();
        
        // SpriteRenderer derives from Renderer, so it is excluded here and handled below, where
        // its own color alpha is read instead of the material color.
        if (renderer != null && !(renderer is SpriteRenderer))
        {
            float coloreAttuale = renderer.material.color.a;
            Tween tween = new Tween
            {
                gameObject = renderer.gameObject,
                valoreFloatIniziale = coloreAttuale,
                valoreFloatDaRaggiungere = valoreDaRaggiungere,
                elementoGrafico = new ElementoGrafico { gameObject = renderer.gameObject },
            };
            tween.tipoTween = Tween.TipoTween.Alfa;
            tween.tempo = tempo;
            tween.PlayTween();
            return tween;
        }

        SpriteRenderer spriteRenderer = gameObject.GetComponent<SpriteRenderer>();
        
        if (spriteRenderer != null)
        {
            float coloreAttuale = spriteRenderer.color.a;
            Tween tween = new Tween
            {
                gameObject = spriteRenderer.gameObject,
                valoreFloatIniziale = coloreAttuale,
                valoreFloatDaRaggiungere = valoreDaRaggiungere,
                elementoGrafico = new ElementoGrafico { gameObject = spriteRenderer.gameObject },
            };
            tween.tipoTween = Tween.TipoTween.Alfa;
            tween.tempo = tempo;
            tween.PlayTween();
            return tween;
        }

        // Objects with none of the three component kinds get no tween, so callers must handle
        // null.
        return null;
    }

    /// <summary>
    /// Uniform target from the current localScale; for example scalaDaRaggiungere 2 goes from the
    /// current scale to (2, 2, 2), discarding any non-uniform proportions.
    /// </summary>
    public static Tween Scala(GameObject gameObject, float scalaDaRaggiungere, float tempo)
    {
        Tween tween = new Tween
        {
            gameObject = gameObject,
            valoreVector3Iniziale = gameObject.transform.localScale,
            valoreVector3DaRaggiungere = Vector3.one * scalaDaRaggiungere,
        };
        tween.tipoTween = Tween.TipoTween.Scala;
        tween.tempo = tempo;
        tween.PlayTween();
        return tween;
    }

    public static Tween Scala(GameObject gameObject, Vector3 scalaDaRaggiungere, float tempo)
    {
        Tween tween = new Tween
        {
            gameObject = gameObject,
            valoreVector3Iniziale = gameObject.transform.localScale,
            valoreVector3DaRaggiungere = scalaDaRaggiungere,
        };
        tween.tipoTween = Tween.TipoTween.Scala;
        tween.tempo = tempo;
        tween.PlayTween();
        return tween;
    }

    /// <summary>
    /// The untouched axes are copied from localScale when the call is made, so a Y or Z scale
    /// change made by another tween while this one runs is overwritten with those values.
    /// </summary>
    public static Tween ScalaX(GameObject gameObject, float scalaDaRaggiungere, float tempo)
    {
        Tween tween = new Tween
        {
            gameObject = gameObject,
            valoreVector3Iniziale = gameObject.transform.localScale,
            valoreVector3DaRaggiungere = new Vector3(scalaDaRaggiungere, gameObject.transform.localScale.y, gameObject.transform.localScale.z),
        };
        tween.tipoTween = Tween.TipoTween.Scala;
        tween.tempo = tempo;
        tween.PlayTween();
        return tween;
    }

    public static Tween ScalaY(GameObject gameObject, float scalaDaRaggiungere, float tempo)
    {
        Tween tween = new Tween
        {
            gameObject = gameObject,
            valoreVector3Iniziale = gameObject.transform.localScale,
            valoreVector3DaRaggiungere = new Vector3(gameObject.transform.localScale.x, scalaDaRaggiungere, gameObject.transform.localScale.z),
        };
        tween.tipoTween = Tween.TipoTween.Scala;
        tween.tempo = tempo;
        tween.PlayTween();
        return tween;
    }

    public static Tween ScalaZ(GameObject gameObject, float scalaDaRaggiungere, float tempo)
    {
        Tween tween = new Tween
        {
            gameObject = gameObject,
            valoreVector3Iniziale = gameObject.transform.localScale,
            valoreVector3DaRaggiungere = new Vector3(gameObject.transform.localScale.x, gameObject.transform.localScale.y, scalaDaRaggiungere),
        };
        tween.tipoTween = Tween.TipoTween.Scala;
        tween.tempo = tempo;
        tween.PlayTween();
        return tween;
    }

    /// <summary>
    /// Works in world space through transform.position; Salta, by contrast, uses local coordinates.
    /// </summary>
    public static Tween Muovi(GameObject gameObject, Vector3 posizioneDaRaggiungere, float tempo)
    {
        Tween tween = new Tween
        {
            gameObject = gameObject,
            valoreVector3Iniziale = gameObject.transform.position,
            valoreVector3DaRaggiungere = posizioneDaRaggiungere
        };
        tween.tipoTween = Tween.TipoTween.Muovi;
        tween.tempo = tempo;
        tween.PlayTween();
        return tween;
    }

    /// <summary>
    /// No start or end vectors are set; the path comes only from the Bezier curve.
    /// </summary>
    public static Tween Muovi(GameObject gameObject, CurvaBezier curvaBezierDaSeguire, float tempo)
    {
        Tween tween = new Tween
        {
            gameObject = gameObject,
            curvaBezierMovimento = curvaBezierDaSeguire
        };
        tween.tipoTween = Tween.TipoTween.Muovi;
        tween.tempo = tempo;
        tween.PlayTween();
        return tween;
    }

    /// <summary>
    /// The target holds the coordinate in x with y and z at zero, and the muoviX flag is set;
    /// MuoviY and MuoviZ follow the same pattern on their own axis.
    /// </summary>
    public static Tween MuoviX(GameObject gameObject, float coordinataDaRaggiungere, float tempo)
    {
        Tween tween = new Tween
        {
            gameObject = gameObject,
            valoreVector3Iniziale = gameObject.transform.position,
            valoreVector3DaRaggiungere = new Vector3(coordinataDaRaggiungere, 0f, 0f),
            muoviX = true,
        };
        tween.tipoTween = Tween.TipoTween.Muovi;
        tween.tempo = tempo;
        tween.PlayTween();
        return tween;
    }

    public static Tween MuoviY(GameObject gameObject, float coordinataDaRaggiungere, float tempo)
    {
        Tween tween = new Tween
        {
            gameObject = gameObject,
            valoreVector3Iniziale = gameObject.transform.position,
            valoreVector3DaRaggiungere = new Vector3(0f, coordinataDaRaggiungere, 0f),
            muoviY = true,
        };
        tween.tipoTween = Tween.TipoTween.Muovi;
        tween.tempo = tempo;
        tween.PlayTween();
        return tween;
    }

    public static Tween MuoviZ(GameObject gameObject, float coordinataDaRaggiungere, float tempo)
    {
        Tween tween = new Tween
        {
            gameObject = gameObject,
            valoreVector3Iniziale = gameObject.transform.position,
            valoreVector3DaRaggiungere = new Vector3(0f, 0f, coordinataDaRaggiungere),
            muoviZ = true,
        };
        tween.tipoTween = Tween.TipoTween.Muovi;
        tween.tempo = tempo;
        tween.PlayTween();
        return tween;
    }

    /// <summary>
    /// Euler angles are converted to a quaternion, so the tween goes from the current world
    /// rotation to the target orientation rather than through the given angle values.
    /// </summary>
    public static Tween Ruota(GameObject gameObject, Vector3 angoliDaRaggiungere, float tempo)
    {
        Tween tween = new Tween
        {
            gameObject = gameObject,
            valoreQuaternioneIniziale = gameObject.transform.rotation,
            valoreQuaternioneDaRaggiungere = Quaternion.Euler(angoliDaRaggiungere)
        };
        tween.tipoTween = Tween.TipoTween.Ruota;
        tween.tempo = tempo;
        tween.PlayTween();
        return tween;
    }

    /// <summary>
    /// The kept y and z come from eulerAngles, which Unity reports in 0..360; for example a stored
    /// -90 on y is read back as 270, which describes the same orientation.
    /// </summary>
    public static Tween RuotaX(GameObject gameObject, float angolo, float tempo)
    {
        Tween tween = new Tween
        {
            gameObject = gameObject,
            valoreQuaternioneIniziale = gameObject.transform.rotation,
            valoreQuaternioneDaRaggiungere = Quaternion.Euler(angolo, gameObject.transform.rotation.eulerAngles.y, gameObject.transform.rotation.eulerAngles.z),
        };
        tween.tipoTween = Tween.TipoTween.Ruota;
        tween.tempo = tempo;
        tween.PlayTween();
        return tween;
    }

    public static Tween RuotaY(GameObject gameObject, float angolo, float tempo)
    {
        Tween tween = new Tween
        {
            gameObject = gameObject,
            valoreQuaternioneIniziale = gameObject.transform.rotation,
            valoreQuaternioneDaRaggiungere = Quaternion.Euler(gameObject.transform.rotation.eulerAngles.x, angolo, gameObject.transform.rotation.eulerAngles.z),
        };
        tween.tipoTween = Tween.TipoTween.Ruota;
        tween.tempo = tempo;
        tween.PlayTween();
        return tween;
    }

    public static Tween RuotaZ(GameObject gameObject, float angolo, float tempo)
    {
        Tween tween = new Tween
        {
            gameObject = gameObject,
            valoreQuaternioneIniziale = gameObject.transform.rotation,
            valoreQuaternioneDaRaggiungere = Quaternion.Euler(gameObject.transform.rotation.eulerAngles.x, gameObject.transform.rotation.eulerAngles.y, angolo),
        };
        tween.tipoTween = Tween.TipoTween.Ruota;
        tween.tempo = tempo;
        tween.PlayTween();
        return tween;
    }

    public static Tween Ruota(GameObject gameObject, Quaternion rotazioneDaRaggiungere, float tempo)
    {
        Tween tween = new Tween
        {
            gameObject = gameObject,
            valoreQuaternioneIniziale = gameObject.transform.rotation,
            valoreQuaternioneDaRaggiungere = rotazioneDaRaggiungere
        };
        tween.tipoTween = Tween.TipoTween.Ruota;
        tween.tempo = tempo;
        tween.PlayTween();
        return tween;
    }

    /// <summary>
    /// The start value is Vector3.one * scalaIniziale, not the object's current scale. The default
    /// curve is 0 at t = 0, 1 at 0.1, -0.1 at 0.4, -0.5 at 0.5 and 0 at 1, so it begins and ends at
    /// zero.
    /// </summary>
    public static Tween Punch(GameObject gameObject, float scalaDaRaggiungere = 1.2f, float scalaIniziale = 1f, float tempo = 0.3f, AnimationCurve curvaAnimazione = null)
    {
        Tween tween = new Tween
        {
            gameObject = gameObject,
            valoreVector3Iniziale = Vector3.one * scalaIniziale,
            valoreVector3DaRaggiungere = Vector3.one * scalaDaRaggiungere,
            curvaAnimazione = curvaAnimazione ?? new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(0.1f, 1.0f), new Keyframe(0.4f, -0.1f), new Keyframe(0.5f, -0.5f), new Keyframe(1f, 0f)),
        };
        tween.tipoTween = Tween.TipoTween.Punch;
        tween.tempo = tempo;
        // SetFrom applies the start scale before PlayTween, so the punch begins from scalaIniziale
        // even if the object is currently scaled differently.
        tween.SetFrom(tween.valoreVector3Iniziale).PlayTween();
        return tween;
    }

    /// <summary>
    /// Starts from the current localScale rather than a fixed scale, and the target is derived from
    /// scalaDaRaggiungere and the curve as traced below.
    /// </summary>
    public static Tween Punch(GameObject gameObject, Vector3 scalaDaRaggiungere, float tempo = 0.3f, AnimationCurve curvaAnimazione = null)
    {
        // The curve sampled at t = 0.7 scales the overshoot; without a curve the factor is 1.
        float fattoreCurva = curvaAnimazione?.Evaluate(0.7f) ?? 1f;

        // The offset from one is scaled: for example scalaDaRaggiungere (1.5, 1.5, 1) with factor
        // 0.5 gives (1.25, 1.25, 1), and with factor 1 stays (1.5, 1.5, 1).
        Vector3 valoreDaRaggiungereTransform = (scalaDaRaggiungere - Vector3.one) * fattoreCurva + Vector3.one;

        // A target of exactly one (scalaDaRaggiungere of one, or a factor of 0) would produce no
        // visible punch, so a uniform 1.2 is used instead.
        if (valoreDaRaggiungereTransform == Vector3.one) valoreDaRaggiungereTransform = Vector3.one * 1.2f; // 1.2f = 20% in più, quindi è ok

        Tween tween = new Tween
        {
            gameObject = gameObject,
            valoreVector3Iniziale = gameObject.transform.localScale,
            valoreVector3DaRaggiungere = valoreDaRaggiungereTransform,
            curvaAnimazione = curvaAnimazione ?? new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(0.1f, 1.0f), new Keyframe(0.4f, -0.1f), new Keyframe(0.5f, -0.5f), new Keyframe(1f, 0f)),
        };
        tween.tipoTween = Tween.TipoTween.Punch;
        tween.tempo = tempo;
        tween.PlayTween();
        return tween;
    }

    /// <summary>
    /// Shake del gameObject metodo 1. Fornisci la magnitudine esplicitamente e il metodo determina autonomamente la quantità di vibrazioni del gameObject per adattarsi al tempo di vibrazione
    /// </summary>
    /// <param name="gameObject"></param>
    /// <param name="tempoVibrazioneTotale"></param>
    /// <param name="magnitudine"></param>
    /// <param name="posizioneLocaleIniziale"></param>
    /// <param name="modificatoreAssi"></param>
    public static void Shake(GameObject gameObject, float tempoVibrazioneTotale = 0.5f, float magnitudine = 0.5f, Vector3? posizioneLocaleIniziale = null, Vector3? modificatoreAssi = null)
    {
        // Target length of one vibration in seconds; the real length is adjusted below so that a
        // whole number of vibrations fills the total time.
        const float INTERVALLO_VIBRAZIONI = 0.18f;
        // Rounds up: for example 0.5 s gives 0.5 / 0.18 ≈ 2.78, so 3 vibrations. The total time
        // must be positive, since 0 gives 0 vibrations and the next line then divides by zero.
        int numeroVibrazioni = (int)Mathf.Ceil(tempoVibrazioneTotale / INTERVALLO_VIBRAZIONI);
        // Spreads the total evenly: 0.5 s over 3 vibrations gives about 0.167 s each, slightly
        // shorter than the 0.18 interval.
        float tempoPerVibrazione = tempoVibrazioneTotale / numeroVibrazioni;

        Shake(gameObject, numeroVibrazioni, tempoPerVibrazione, magnitudine, null, posizioneLocaleIniziale, modificatoreAssi);
    }

    /// <summary>
    /// Shake del gameObject metodo 2
    /// </summary>
    /// <param name="gameObject"></param>
    /// <param name="numeroVibrazioni"></param>
    /// <param name="tempoPerVibrazione"></param>
    /// <param name="magnitudine"></param>
    /// <param name="curvaAnimazione"></param>
    /// <param name="posizioneLocaleIniziale"></param>
    /// <param name="modificatoreAssi"></param>
    public static void Shake(GameObject gameObject, int numeroVibrazioni, float tempoPerVibrazione, float magnitudine, AnimationCurve curvaAnimazione = null, Vector3? posizioneLocaleIniziale = null, Vector3? modificatoreAssi = null)
    {
        // Without an explicit start, the object's current localPosition is the rest position for
        // the shake.
        Vector3 startPosLocale = posizioneLocaleIniziale ?? gameObject.transform.localPosition;
        // The shake runs on a new child named EffettoShake that carries a ShakeInterquadrando
        // component, created with startPosLocale through the AddChildWithComponent extension.
        Transform figlioConShake = gameObject.transform.AddChildWithComponent<ShakeInterquadrando>("EffettoShake", false, startPosLocale);
        ShakeInterquadrando shake = figlioConShake.GetComponentInChildren<ShakeInterquadrando>();
        // The Tween returned by the component is kept only in a local, so callers of this void
        // method cannot cancel it through a return value.
        Tween tweenShake = shake.Shake(numeroVibrazioni, tempoPerVibrazione, magnitudine, curvaAnimazione, modificatoreAssi);
    }

    /// <summary>
    /// Effetto per far sentire al player il colpo di Pov. È sufficiente invocare l'evento serve solo per dare un po' di vita e movimento alla camera con l'effetto shake.
    /// </summary>
    /// <param name="telecamera"></param>
    /// <param name="fovIniziale"></param>
    /// <param name="fovFinale"></param>
    /// <param name="numeroVibrazioni"></param>
    /// <param name="tempoPerVibrazione"></param>
    /// <param name="curvaAnimazione"></param>
    public static void CameraHitPOV(Camera telecamera = null, float fovIniziale = 0f, float fovFinale = 0f, int numeroVibrazioni = 4, float tempoPerVibrazione = 0.1f, AnimationCurve curvaAnimazione = null)
    {
        // With no camera passed, the POV camera from ConfigCamera2D.instance is used, so that
        // instance must exist.
        if (telecamera == null) telecamera = ConfigCamera2D.instance.cameraDelPov;
        // A value of 0 means "not given" and is replaced by the main camera's current field of
        // view, so an explicit field of view of exactly 0 cannot be requested.
        fovIniziale = fovIniziale == 0 ? ConfigCamera2D.instance.mainCamera.fieldOfView : fovIniziale;
        fovFinale = fovFinale == 0 ? ConfigCamera2D.instance.mainCamera.fieldOfView : fovFinale;

        // By this point fovFinale is zero only if the main camera's field of view is itself zero,
        // in which case the POV camera's current field of view becomes the target; the duration is
        // fixed at 0.2 s.
        Tween tween = Valore(telecamera.gameObject, fovIniziale, fovFinale == 0 ? ConfigCamera2D.instance.cameraDelPov.fieldOfView : fovFinale, 0.2f);
        // The value tween targets no property itself, so this callback writes each interpolated
        // value into the camera's fieldOfView.
        tween.SetOnUpdate((float valore) => { telecamera.fieldOfView = valore; });
        // The shake magnitude is fixed at 7.5 and runs in parallel with the field of view change
        // on the same camera object.
        Shake(telecamera.gameObject, numeroVibrazioni, tempoPerVibrazione, 7.5f, curvaAnimazione);
    }

    /// <summary>
    /// Works in local coordinates, and the z of direzioneSalto is dropped, so the jump happens only
    /// in the XY plane. The default curve is 0 at both ends and dips to -0.3 at t = 0.3.
    /// </summary>
    public static Tween Salta(GameObject gameObject, Vector3 direzioneSalto, float tempo = 0.3f, AnimationCurve curvaAnimazione = null)
    {
        Tween tween = new Tween
        {
            gameObject = gameObject,
            valoreVector3Iniziale = gameObject.transform.localPosition,
            valoreVector3DaRaggiungere = gameObject.transform.localPosition + new Vector3(direzioneSalto.x, direzioneSalto.y, 0f),
            curvaAnimazione = curvaAnimazione ?? new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(0.3f, -0.3f), new Keyframe(1f, 0f)),
            localCoordinate = true,
        };
        tween.tipoTween = Tween.TipoTween.Salto;
        tween.tempo = tempo;
        tween.PlayTween();
        return tween;
    }

    /// <summary>
    /// Pauses every registered tween whose stored gameObject matches, using the copied list from
    /// TweenSuGameObject.
    /// </summary>
    public static void Pausa(GameObject gameObject)
    {
        foreach (Tween tween in instance.TweenSuGameObject(gameObject)) Pausa(tween);
    }

    public static void Pausa(Tween tween)
    {
        // Acts only on tweens still in listaTween and not already paused, so a repeated or late
        // call does nothing.
        if (tween != null && IsTweening(tween) == true && tween.inPausa == false)
            tween.Pausa();
    }

    public static void Riprendi(GameObject gameObject)
    {
        foreach (Tween tween in instance.TweenSuGameObject(gameObject)) Riprendi(tween);
    }

    public static void Riprendi(Tween tween)
    {
        if (tween != null && IsTweening(tween) == true && tween.inPausa == true)
            tween.Riprendi();
    }

    // Ritorna vero se il gameObject sta tweenando qualcosa
    public static bool IsTweening(GameObject gameObject, Tween.TipoTween tipoTween, Tween tweenDaEscludere)
    {
        // Linear scan that returns on the first tween with both the matching type and the matching
        // object; the excluded tween is compared by reference.
        foreach (Tween tweenGenerico in LorrariaTween.instance.listaTween)
        {
            if (tweenDaEscludere != null && tweenGenerico == tweenDaEscludere) continue;
            if (tweenGenerico.tipoTween == tipoTween)
            {
                if (tweenGenerico.gameObject == gameObject)
                {
                    return true;
                }
            }
        }
        return false;
    }

    public static bool IsTweening(GameObject gameObject)
    {
        // Matches only tweens whose tipoTween is Default; every factory method in this class sets
        // a specific type, so tweens created through them are not found by this overload.
        return IsTweening(gameObject, Tween.TipoTween.Default, null);
    }

    public static bool IsTweening(GameObject gameObject, Tween.TipoTween tipoTween)
    {
        return IsTweening(gameObject, tipoTween, null);
    }

    // Ritorna vero se il tween passato è tra quelli che stanno tweenando
    public static bool IsTweening(Tween tween)
    {
        // Registration is tested by reference, so a tween that has been removed or cleared returns
        // false even if the caller still holds it.
        return LorrariaTween.instance.listaTween.Contains(tween);
    }

    /// <summary>
    /// Calls each matching tween's own Cancella directly rather than RimuoviTween, working on the
    /// copy returned by TweenSuGameObject.
    /// </summary>
    public static void Cancella(GameObject gameObject)
    {
        foreach (Tween tweenGenerico in instance.TweenSuGameObject(gameObject))
        {
            if(tweenGenerico != null) tweenGenerico.Cancella();
        }
    }

    // Ferma tutti i tween di un certo tipo su un gameObject specifico
    public static void Cancella(GameObject gameObject, Tween.TipoTween tipoTweenDaCancellare)
    {
        // Enumerates a copy because RimuoviTween removes from listaTween, which would otherwise
        // break this foreach.
        foreach (Tween tweenGenerico in new List<Tween>(instance.listaTween))
        {
            if (tweenGenerico.tipoTween == tipoTweenDaCancellare)
            {
                if (tweenGenerico.gameObject == gameObject)
                {
                    instance.RimuoviTween(tweenGenerico);
                }
            }
        }
    }

    public static void Cancella(Tween tween)
    {
        if(tween != null) instance.RimuoviTween(tween);
    }

    /// <summary>
    /// Same copy-then-remove pattern as above, across all objects, keeping only the type filter.
    /// </summary>
    public static void CancellaTutti(Tween.TipoTween tipoTween)
    {
        foreach (Tween tweenGenerico in new List<Tween>(instance.listaTween))
        {
            if (tweenGenerico.tipoTween == tipoTween)
            {
                instance.RimuoviTween(tweenGenerico);
            }
        }
    }

    public static void CancellaTutti()
    {
        // Empties the list directly, so unlike RimuoviTween it does not call Cancella on the
        // removed tweens; tweenGenerati is left unchanged.
        instance.listaTween.Clear();
    }

    /// <summary>
    /// Removes every tween of the given type on the object except tweenDaTenere, compared by
    /// reference, for example to let a new tween replace older ones of the same kind.
    /// </summary>
    public static void CancellaTranne(GameObject gameObject, Tween tweenDaTenere, Tween.TipoTween tipoTweenDaCancellare)
    {
        foreach (Tween tweenGenerico in new List<Tween>(instance.listaTween))
        {
            if (tweenGenerico != tweenDaTenere && tweenGenerico.tipoTween == tipoTweenDaCancellare)
            {
                if (tweenGenerico.gameObject == gameObject)
                {
                    instance.RimuoviTween(tweenGenerico);
                }
            }
        }
    }

    // Metodo che elimina tutti i tween sugli oggetti che finiscono con il tween di destinazione su cui sono montati
    public static void CancellaTweenCompletati()
    {
        // Candidates are gathered first and removed in a second pass, because RimuoviTween changes
        // listaTween and cannot run inside this foreach.
        List<Tween> daCancellare = new List<Tween>();
        foreach (Tween tweenGenerico in instance.listaTween)
        {
            bool isAlive = !tweenGenerico.prontoPerEssereEliminato;
            // Unity's overloaded == makes a destroyed GameObject compare equal to null, so tweens
            // whose object has been destroyed are collected along with completed ones and those
            // flagged prontoPerEssereEliminato.
            if (tweenGenerico.gameObject == null || tweenGenerico.completato || isAlive == false)
            {
                daCancellare.Add(tweenGenerico);
            }
        }
        
        // Dopo aver riempito la lista elimino i tween se ce ne sono
        foreach (Tween tweenGenerico in daCancellare)
        {
            // Each removal calls the tween's Cancella after taking it out of the list.
            instance.RimuoviTween(tweenGenerico);
        }
    }
}
