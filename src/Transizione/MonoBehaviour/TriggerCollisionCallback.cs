using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Gestisce collisioni e trigger, bidimensionali e tridimensionali e ne esegue gli eventi.
/// </summary>
public partial class TriggerCollisionCallback : MonoBehaviour
{
    /// <summary>
    /// Serializable so Unity saves these groups with the component and shows them in the inspector.
    /// </summary>
    [Serializable]
    public class EventiTrigger3D
    {
        public UnityEventTrigger eventoTriggerEnter;
        public UnityEventTrigger eventoTriggerStay;
        public UnityEventTrigger eventoTriggerExit;

    }

    [Serializable]
    public class EventiTrigger2D
    {
        public UnityEventTrigger2D eventoTriggerEnter2D;
        public UnityEventTrigger2D eventoTriggerStay2D;
        public UnityEventTrigger2D eventoTriggerExit2D;
    }

    [Serializable]
    public class EventiCollisione3D
    {
        public UnityEventCollisione eventoCollisionEnter;
        public UnityEventCollisione eventoCollisionStay;
        public UnityEventCollisione eventoCollisionExit;
    }

    [Serializable]
    public class EventiCollisione2D
    {
        public UnityEventCollisione2D eventoCollisionEnter2D;
        public UnityEventCollisione2D eventoCollisionStay2D;
        public UnityEventCollisione2D eventoCollisionExit2D;
    }

    [Serializable]
    public class TagDaComparare
    {
        [Reordable]
        public List<string> listaTag;

        /// <summary>
        /// The string names the method below, so rename both together.
        /// </summary>
        [ButtonInspector("AggiungiElemento")]
        [SerializeField] private bool inspector_bottone_49;

        private void AggiungiElemento()
        {
            // Appends a placeholder entry meant to be edited. Until then, it matches only a tag
            // literally named so.
            listaTag.Add("Nome_del_Tag");
        }
    }

    /// <summary>
    /// Only handlers of the selected mode fire. The others do nothing beyond an optional debug
    /// line, even when Unity calls them.
    /// </summary>
    public enum Dimensioni
    {
        TreDimensioni3D,
        Bidimensionale2D
    }    

    [Header("Parametri comuni")]
    public Dimensioni dimensione;     
    [Tooltip("Visualizza debug.Log nella Console.")] public bool debugLog;

    [HeaderStackable("Parametri per Collisione 3D")]
    [Space(10)]
    [SerializeField] bool inspector_header_31;
    [ToggleSinistra] public bool usaSogliaImpatto = false;
    /// <summary>
    /// Read only by the 3D and 2D collision paths. Trigger events never use it.
    /// </summary>
    [Indent, EnableIf("usaSogliaImpatto")] public float sogliaImpatto = 0;

    [HeaderStackable("Parametri per Collisione e Trigger")]
    [Space(10)]
    [SerializeField] bool inspector_header_38;
    /// <summary>
    /// Tag filtering applies to both triggers and collisions, in both modes.
    /// </summary>
    [ToggleSinistra] public bool usaTag = false;
    [Indent] [EnableIf("usaTag")] public TagDaComparare compareTag;

    [HeaderStackable("Eventi per Triggers",true)]
    [Space(10)]
    [SerializeField] bool inspector_header_54;
    /// <summary>
    /// The strings Is3D and Is2D name the private methods below. Both event groups stay serialized
    /// whatever the mode.
    /// </summary>
    [EnableIf("Is3D")] public EventiTrigger3D eventiTrigger3D;
    [EnableIf("Is3D")] public EventiCollisione3D eventiCollisione3D;
    [EnableIf("Is2D")] public EventiTrigger2D eventiTrigger2D;
    [EnableIf("Is2D")] public EventiCollisione2D eventiCollisione2D;

    #region Condizioni booleane per Enable If
    /// <summary>
    /// Shared by the EnableIf attributes and by every handler, so changing the enum also changes
    /// which events can fire.
    /// </summary>
    private bool Is3D() => dimensione == Dimensioni.TreDimensioni3D;       

    private bool Is2D() => dimensione == Dimensioni.Bidimensionale2D;       
    #endregion

    #region UnityEventi
    //EVENTI TRIGGER 3D
    private void OnTriggerEnter(Collider collisore)
    {
        // Each Unity physics message maps to one helper, with its own event field and a label used
        // only in debug output.
        Trigger(collisore, eventiTrigger3D.eventoTriggerEnter, "OnTriggerEnter");
    }
    private void OnTriggerStay(Collider collisore)
    {
        Trigger(collisore, eventiTrigger3D.eventoTriggerStay, "OnTriggerStay");
    }
    private void OnTriggerExit(Collider collisore)
    {
        Trigger(collisore, eventiTrigger3D.eventoTriggerExit, "OnTriggerExit");
    }

    //EVENTI COLLISION 3D
    private void OnCollisionEnter(Collision collisione)
    {
        Collisione(collisione, eventiCollisione3D.eventoCollisionEnter, "OnCollisionEnter");
    }
    private void OnCollisionStay(Collision collisione)
    {
        Collisione(collisione, eventiCollisione3D.eventoCollisionStay, "OnCollisionStay");
    }
    private void OnCollisionExit(Collision collisione)
    {
        Collisione(collisione, eventiCollisione3D.eventoCollisionExit, "OnCollisionExit");
    }

    //EVENTI TRIGGER 2D
    private void OnTriggerEnter2D(Collider2D collisore)
    {
        Trigger2D(collisore, eventiTrigger2D.eventoTriggerEnter2D, "OnTriggerEnter2D");
    }
    private void OnTriggerStay2D(Collider2D collisore)
    {
        Trigger2D(collisore, eventiTrigger2D.eventoTriggerStay2D, "OnTriggerStay2D");
    }
    private void OnTriggerExit2D(Collider2D collisore)
    {
        Trigger2D(collisore, eventiTrigger2D.eventoTriggerExit2D, "OnTriggerExit2D");
    }

    //EVENTI COLLISION 2D
    private void OnCollisionEnter2D(Collision2D collisione)
    {
        Collisione2D(collisione, eventiCollisione2D.eventoCollisionEnter2D, "OnCollisionEnter2D");
    }
    private void OnCollisionStay2D(Collision2D collisione)
    {
        Collisione2D(collisione, eventiCollisione2D.eventoCollisionStay2D, "OnCollisionStay2D");
    }
    private void OnCollisionExit2D(Collision2D collisione)
    {
        Collisione2D(collisione, eventiCollisione2D.eventoCollisionExit2D, "OnCollisionExit2D");
    }
    #endregion

    #region Eventi interni

    /// <summary>
    /// Fa scattare gli eventi a seconda delle impostazioni, se il tag dell'oggetto è fra quelli di comparazione e 
    /// la velocità è maggiore di soglia impatto.
    /// </summary>
    /// <param name="collisione"></param>
    /// <param name="evento"></param>
    /// <param name="messaggioDebug"></param>
    private void Collisione(Collision collisione, UnityEventCollisione evento, string messaggioDebug)
    {
        bool condizioniOk = false;
        bool is3D = Is3D();
        // The test is strict greater-than. With sogliaImpatto 2, a relative velocity of (1.5, 2,
        // 0) has magnitude 2.5 and passes, while exactly 2 fails. When usaSogliaImpatto is off,
        // every hit counts regardless of speed.
        bool impatto = (usaSogliaImpatto)? collisione.relativeVelocity.magnitude > sogliaImpatto : true;            
        // Exact, case-sensitive string match against the other object's tag. With usaTag on and an
        // empty list, nothing passes.
        bool controllaTag = (usaTag)? compareTag.listaTag.Contains(collisione.gameObject.tag) : true;

        // Every check is evaluated before this test, so the debug line reports all failing
        // conditions at once, not just the first.
        if (is3D && impatto && controllaTag)
            condizioniOk = true;
        else if (debugLog)
            DebugPrint($"TriggerCollisioneCallback (3D) non invoca " +
                $"{messaggioDebug} su {collisione.gameObject.name}: " +
                $"Is3D:{is3D}" +
                $", impatto:{impatto}" +
                $", controllaTag:{controllaTag}");           

        // A null event is skipped without a log line, so a silent handler may mean an unassigned
        // event rather than a failed check.
        if (condizioniOk && evento != null)
        {
            evento.Invoke(collisione);
            // Listeners run before the success line is logged, so their own log output appears
            // first.
            if (debugLog)
                DebugPrint($"{messaggioDebug}: {collisione.transform} {collisione.gameObject.name} {collisione.gameObject.tag}");
        }
    }

    /// <summary>
    /// Fa scattare gli eventi 2D a seconda delle impostazioni, se il tag dell'oggetto è fra quelli di comparazione e 
    /// la velocità è maggiore di soglia.
    /// </summary>
    /// <param name="collisione"></param>
    /// <param name="evento"></param>
    /// <param name="messaggioDebug"></param>
    private void Collisione2D(Collision2D collisione, UnityEventCollisione2D evento, string messaggioDebug)
    {
        bool condizioniOk = false;
        bool is2D = Is2D();
        // The same threshold as in 3D, applied to Collision2D.relativeVelocity, so one value
        // serves both modes.
        bool impatto = (usaSogliaImpatto)? collisione.relativeVelocity.magnitude > sogliaImpatto : true;            
        bool controllaTag = (usaTag)? compareTag.listaTag.Contains(collisione.gameObject.tag) : true;

        if (is2D && impatto && controllaTag)
            condizioniOk = true;
        else if(debugLog)
            DebugPrint($"TriggerCollisioneCallback (2D) non invoca " +
                $"{messaggioDebug} su {collisione.gameObject.name}: " +
                $"Is2D:{is2D}" +
                $", impatto:{impatto}" +
                $", controllaTag:{controllaTag}");           

        if (condizioniOk && evento != null)
        {
            evento.Invoke(collisione);
            if (debugLog)
                DebugPrint($"{messaggioDebug}: {collisione.transform} {collisione.gameObject.name} {collisione.gameObject.tag}");
        }
    }

    /// <summary>
    /// Fa scattare gli eventi a seconda delle impostazioni, se il tag dell'oggetto è fra quelli di comparazione.
    /// </summary>
    /// <param name="collider"></param>
    /// <param name="evento"></param>
    /// <param name="messaggioDebug"></param>
    private void Trigger(Collider collider, UnityEventTrigger evento, string messaggioDebug)
    {
        bool condizioniOk = false;
        bool is3D = Is3D();
        // Triggers ignore the impact threshold: only the mode and the tag decide.
        bool controllaTag = (usaTag)? compareTag.listaTag.Contains(collider.gameObject.tag) : true;

        if (is3D && controllaTag)
            condizioniOk = true;
        else if (debugLog)
            DebugPrint($"TriggerCollisioneCallback (3D) non invoca " +
                $"{messaggioDebug} su {collider.gameObject.name}: " +
                $"Is3D:{is3D}" +
                $", controllaTag:{controllaTag}");           

        if (condizioniOk && evento != null)
        {
            evento.Invoke(collider);
            if (debugLog)
                DebugPrint($"{messaggioDebug}: {collider.transform} {collider.gameObject.name} {collider.gameObject.tag}");
        }
    }

    /// <summary>
    /// Fa scattare gli eventi 2D a seconda delle impostazioni, se il tag dell'oggetto è fra quelli di comparazione.
    /// </summary>
    /// <param name="collider"></param>
    /// <param name="evento"></param>
    /// <param name="messaggioDebug"></param>
    private void Trigger2D(Collider2D collider, UnityEventTrigger2D evento, string messaggioDebug)
    {
        bool condizioniOk = false;
        bool is2D = Is2D();
        bool controllaTag = (usaTag)? compareTag.listaTag.Contains(collider.gameObject.tag) : true;

        if (is2D && controllaTag)
            condizioniOk = true;
        else if (debugLog)
            DebugPrint($"TriggerCollisioneCallback (2D) non invoca " +
                $"{messaggioDebug} su {collider.gameObject.name}:" +
                $" Is2D:{is2D}" +
                $", controllaTag:{controllaTag}" );           

        if (condizioniOk && evento != null)
        {
            evento.Invoke(collider);
            if (debugLog)
                DebugPrint($"{messaggioDebug}: {collider.transform} {collider.gameObject.name} {collider.gameObject.tag}");
        }
    }


    /// <summary>
    /// Log della console di debug.
    /// </summary>
    /// <param name="log"></param>
    public void DebugPrint(object log)
    {
        Debug.Log(log);
    }

    /// <summary>
    /// Ripristina i parametri iniziali all'atto della prima inizializzazione. 
    /// </summary>
    void Reset()// Reimposta i valori di default quando il componente viene creato
    {
        // Unity calls Reset when the component is added or reset from the inspector. The event
        // groups and the tag list keep their contents.
        dimensione = Dimensioni.TreDimensioni3D; 
        debugLog = false;  
        usaSogliaImpatto = false;
        sogliaImpatto = 0;
        usaTag = false;
    }
    #endregion

    // Documentazione Unity
    /*
    Collider.OnCollisionEnter: OnCollisionEnter is called when this collider/rigidbody has begun touching another rigidbody/collider.
    Collider.OnCollisionExit: OnCollisionExit is called when this collider/rigidbody has stopped touching another rigidbody/collider.
    Collider.OnCollisionStay: OnCollisionStay is called once per frame for every collider/rigidbody that is touching rigidbody/collider.
    Collider.OnTriggerEnter: OnTriggerEnter is called when the Collider other enters the trigger.
    Collider.OnTriggerExit: OnTriggerExit is called when the Collider other has stopped touching the trigger.
    Collider.OnTriggerStay: OnTriggerStay is called once per physics update for every Collider other that is touching the trigger.

    Collider2D.OnCollisionEnter2D: OnCollisionEnter2D is called when this collider2D/rigibody2D has begun touching another rigidbody2D/collider2D.
    Collider2D.OnCollisionExit2D: OnCollisionExit2D is called when this collider2D/rigibody2D has stopped touching another rigidbody2D/collider2D.
    Collider2D.OnCollisionStay2D: OnCollisionStay2D is called once per frame for every collider2D/rigibody2D that is touching rigidbody2D/collider2D. This message is not sent for objects marked as trigger.
    Collider2D.OnTriggerEnter2D: OnTriggerEnter2D is called when the Collider2D other enters the trigger (2D physics only).
    Collider2D.OnTriggerExit2D: OnTriggerExit2D is called when the Collider2D other has stopped touching the trigger (2D physics only).
    Collider2D.OnTriggerStay2D: OnTriggerStay2D is called once per physics update for every Collider2D other that is touching the trigger (2D physics only).
     */
}
