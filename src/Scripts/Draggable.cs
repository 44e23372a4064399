/*
 * Drags a physics body toward touch positions using spring-like forces. OnPress measures how far
 * the object lies along the touch ray, snapshots the camera pose and creates a Vincolo that keeps
 * the grab point in the object's local space plus a world-space anchor. OnKeep moves that anchor
 * along the touch ray while the touch is held, and FixedUpdate pushes each local grab point toward
 * its anchor with a clamped force. OnRelease drops the constraint and restores the saved drag once
 * none remain. Constraints are matched to touches by fingerId and kept oldest first, so the cap
 * evicts the oldest.
 */
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(Collider))]
public class Draggable : MonoBehaviour
{
    
    /// <summary>
    /// Chooses how DistanzaDallOggettoAllaCamera measures the grab distance; only CameraPlane has
    /// anchor-update code in OnKeep and force code in FixedUpdate.
    /// </summary>
    public enum Modalita{
        CameraPlane,
        TriggerCollider
    }
    
    [System.Serializable]
    public class OpzioniDistanzaMassima{
        [Tooltip("La distanza massima [m] ha priorità maggiore sulla forza massima")]
        public float distanzaMassimaVincolo = 1f;
        [Tooltip("Se attivo il calcolo della distanza tra il target e l'oggetto attaccato viene calcolata su un piano. Ciò vuol dire che la distanza lungo gli assi a piacere non viene calcolata")]
        public bool distanzaMassimaCalcolataSuUnPiano = false;
        [Tooltip("Escludi un certo asse dal calcolo per la distanza massima. Questo vole dire che Y può fare un valore qualsiasi purchè X e Z siano 0. Ciò può tornare utile nei pezzi di personaggi")]
        [EnableIf("distanzaMassimaCalcolataSuUnPiano")]
        public Asse asseDaEscluderePerIlCalcoloDellaDistanza = Asse.X_Z;
    }

    [System.Serializable]
    public class OpzioniRigidbody{
        public float drag;
        public float angularDrag;
    }
    
    [System.Serializable]
    public class Vincolo{
        public Draggable owner;
        
        public Vector3 posizione;                       //Posizione del vincolo all'interno dell'oggetto      
        public Vector3 posizioneIniziale;               //Posizione del vincolo all'interno dell'oggetto quando questo viene creato

        public Vector3 anchor;                          //Punto verso il quale viene tirato il vincolo
        
        [HideInInspector]
        public Tocco tocco = null;                      //Se per caso conosco il tocco che ha creato questo vincolo lo inserisco in questa variabile. Il tocco mi serve solo per avere informazioni pulite su che tocco a attaccato quel vincolo.
        /// <summary>
        /// Overwritten by CreaVincolo with the touch's fingerId; lookups compare this copy rather
        /// than the Tocco reference.
        /// </summary>
        public int fingerIdTocco = -1;
        public Transform transform;                     //Quando definisco la posizione del vincolo posso definire la posizione del punto d'attacco in base la posizione di un altro oggetto

        /// <summary>
        /// Built in OnPress through the starting anchor with the camera's forward as normal; OnKeep
        /// raycasts the touch ray against it when usaPianoOrthographic is set.
        /// </summary>
        public Plane pianoOrthographic;                 //Se la telecamera è orthographic per calcolare la posizione del vincolo uso un piano infinito

        public void SetPosizione(Vector3 posizione){
            this.posizione = posizione;
            posizioneIniziale = posizione;
        }
    }
    
    /// <summary>
    /// Ordered oldest first: CreaVincolo appends, and eviction removes the constraint found through
    /// index 0.
    /// </summary>
    public List<Vincolo> listaVincoli = new List<Vincolo>();

    [Tooltip("Dimensione dell'oggetto. Grande vuol dire più pesante")]
    public Dimensioni dimensione = Dimensioni.Piccolo;

    [Space(10)]
    [Tooltip("Modalità di raggio. CameraPlane vuol dire che i raggi partono dalla telecamera, mentre TriggerCollider vuol dire che i raggi partono dal collider dell'oggetto")]
    [Header("Modalità di Funzionamento")]
    public Modalita modalita = Modalita.CameraPlane;

    [Indent]
    [EnableIf("modalita", Modalita.TriggerCollider)]
    public LayerMask layerMaskCollider;
    [Indent]
    [EnableIf("modalita", Modalita.TriggerCollider)]
    [Tooltip("Distanza in world unit dal punto più vicino del collider nella direzione del raggio di cui bisogna partire per iniziare a lanciare il raggio in avanti")]
    public float distanzaRaycast = 0.1f;

    [SpaceStackable(10, order = 71)]
    [SerializeField]
    [EnableIf("modalita", Modalita.TriggerCollider)]
    private bool inspector_spaceAttribute_71 = default;
    [Tooltip("Se attivo la distanza tra il vincolo e l'oggetto viene limitata")]
    public bool limitaDistanzaMassimaVincolo = false;
    [EnableIf("limitaDistanzaMassimaVincolo")]
    public OpzioniDistanzaMassima opzioniDistanzaMassima = new OpzioniDistanzaMassima();

    [SpaceStackable(10, order = 35)]
    [SerializeField]
    [EnableIf("modalita", Modalita.TriggerCollider)]
    private bool inspector_spaceAttribute_35 = default;
    [Tooltip("Il centro di massa è calcolato rispetto al center of mass definito nel rigidbody. Altrimenti è semplicemente calcolato utilizzando il centro del collider. Per semplificità suggerisco di calcolare il center of mass rispetto al center definito nel collider")]
    public bool centerOfMass = false;

    [Indent]
    [EnableIf("modalita", Modalita.CameraPlane)]
    [Tooltip("Se attivo il centro dell'oggetto viene calcolato utilizzando l'offset del drag")]
    public bool usaOffset = false;

    /// <summary>
    /// CreaVincolo treats 0 as no limit; with 1, a second finger releases the first.
    /// </summary>
    [Tooltip("Quanti vincoli può avere un oggetto al massimo")]
    [Range(1, 3)]
    public int vincoliMassimiSuOggetto = 1;
    [Tooltip("Più questo valore è alto e maggiore sarà la velocità di recupero, con riferimento in CameraPlane. Non è utilizzato in TriggerCollider")]
    public float potenza = 3000;
    [Tooltip("La forza massima che subirà ogni tocco ad ogni frame")]
    public float forzaMassimaPerVincolo = 10;
    /// <summary>
    /// When set, ApplicaOpzioniRigidbody makes the 3D body kinematic while grabbed and
    /// non-kinematic on restore, and FixedUpdate adds no 3D force to a kinematic body.
    /// </summary>
    [Tooltip("Se attivo l'oggetto diventa kinematic quando viene preso")]
    public bool ignoraKinematic = false;

    [Tooltip("Se è apena iniziato il drag questo è il drag assegnato all'oggetto")]
    public OpzioniRigidbody opzioniRigidbodyPreso = new OpzioniRigidbody();
    
    [Space(10)]
    [Header("Orthographic")]
    [EnableIf("modalita", Modalita.CameraPlane)]
    [Tooltip("Se attivo l'acquisizione di un oggetto Orthographic non utilizza un piano infinito ma piano che punta dove punta la telecamera in corrispondenza del punto dove ha iniziato il drag")]
    public bool usaPianoOrthographic = false;
    
    [Tooltip("Per ora funziona solo con la modalità TriggerCollider. Quando un oggetto cade appena tocca una superficie molto spesso il mesh collider può dare problemi nel calcolo della posizione. Se questa flag è attivata ogni volta che il raggio colpisce qualcosa di diverso dalla maschera allora il dragging interrompe dragging all'oggetto")]
    public bool bloccaRaycastSuCertiLayerMask = false;
    [Indent]
    [Tooltip("Queste sono le maschere che vanno a influenzare lo stop del raycast se la flag bloccaRaycastSuCertiLayerMask è vera")]
    [EnableIf("bloccaRaycastSuCertiLayerMask")]
    public LayerMask layerMaskBloccaRaycast;

    [SpaceStackable(10, order = 45)]
    [SerializeField]
    [EnableIf("modalita", Modalita.CameraPlane)]
    private bool inspector_spaceAttribute_45 = default;
    [Tooltip("Telecamera usata per il Drag")]
    public Camera telecamera;

    [SpaceStackable(10, order = 72)]
    [SerializeField]
    [EnableIf("modalita", Modalita.CameraPlane)]
    private bool inspector_spaceAttribute_72 = default;
    [Tooltip("Modificatore della forza per il lancio. 1 vuol dire la forza calcolata, mentre 0.5 vuol dire metà della forza calcolata")]
    public float modificatorePotenzaThrow = 1;
    [Tooltip("https://docs.unity3d.com/ScriptReference/ForceMode.html")]
    [EnableIf("modalita", Modalita.CameraPlane)]
    public ForceMode tipoForza = ForceMode.Impulse;
    [Tooltip("https://docs.unity3d.com/ScriptReference/ForceMode2D.html")]
    [EnableIf("Is2D")]
    public ForceMode2D tipoForza2D = ForceMode2D.Impulse;

    [Space(10)]
    [SerializeField]
    [ButtonInspector("ChiamaAzioneDopoFilmati")]
    private bool inspector_bottone_87 = default;

    [Space(10)]
    [Tooltip("Evento quando si estrae l'oggetto, quando si inizia il dragging")]
    [Header("Eventi")]
    public EventoTocco eventoOnBeginDrag = new EventoTocco();

    [Tooltip("Evento quando si lascia andare l'oggetto")]
    public EventoTocco eventoOnEndDrag = new EventoTocco();





    OpzioniRigidbody opzioniRigidbodyIniziali;      //Drag e Angular Drag iniziale di quando viene acquistato l'oggetto

    Rigidbody myRigid;
    Rigidbody2D myRigid2D;
    private Transform myTransform;                  //La trasform dello script. Inserita qui per velocizzare il get component
    [HideInInspector]
    public Touchable touchable;                     //Riferimento allo script. Inserita qui per velocizzare il get component

    private float distanzaDallOggetto;                              //Calcolo della distanza dalla telecamera quando inizio a tenere l'oggetto
    private float distanzaDallOggettoNonProiettatoSulNearClipPlane;    //Calcolo della distanza dalla telecamera quando inizio a tenere l'oggetto
    private float nearClipPlane;

    //Variabili per muovere l'oggetto in base al movimento della telecamera
    private Transform telecameraTransform;
    private Quaternion rotazioneTelecamera;
    private Vector3 posizioneTelecamera;
    private Quaternion rotazioneTelecameraFramePrecedente;
    private Vector3 posizioneTelecameraFramePrecedente;
    private bool telecameraMossa = false;



    bool IsTriggerColliderMode() => modalita == Modalita.TriggerCollider;
    bool IsCameraPlaneMode() => modalita == Modalita.CameraPlane;
    /// <summary>
    /// True when a Rigidbody2D exists and either it is non-kinematic or a non-kinematic 3D
    /// Rigidbody sits beside it; with only a kinematic 2D body both Is2D and Is3D are false, so no
    /// drag or force is applied.
    /// </summary>
    bool Is2D() => (myRigid != null && myRigid.isKinematic == false && myRigid2D != null) || (myRigid2D != null && myRigid2D.isKinematic == false);
    /// <summary>
    /// With both bodies and a non-kinematic 3D one, Is3D and Is2D are both true;
    /// ApplicaOpzioniRigidbody and FixedUpdate test Is3D first and treat the object as 3D, while
    /// OnPress and OnKeep test Is2D first.
    /// </summary>
    bool Is3D() => myRigid != null && (myRigid.isKinematic == false || myRigid2D == null);
    public int numeroVincoli => listaVincoli.Count;
    // Start is called before the first frame update
    void Start()
    {
        touchable = GetComponent<Touchable>();
        myRigid = GetComponent<Rigidbody>();
        myRigid2D = GetComponent<Rigidbody2D>();
        myTransform = GetComponent<Transform>();

        //Salvo drag e angular drag iniziali per ripristinarli quando l'oggetto viene lasciato
        opzioniRigidbodyIniziali = new OpzioniRigidbody();
        // When both bodies exist, the 3D drag values are the ones saved and later restored.
        if(myRigid != null){
            opzioniRigidbodyIniziali.drag = myRigid.drag;
            opzioniRigidbodyIniziali.angularDrag = myRigid.angularDrag;
        }
        else if(myRigid2D != null){
            opzioniRigidbodyIniziali.drag = myRigid2D.drag;
            opzioniRigidbodyIniziali.angularDrag = myRigid2D.angularDrag;
        }

        // A camera is required: without one assigned and no camera tagged MainCamera, reading its
        // transform throws.
        if(telecamera == null)
            telecamera = Camera.main;

        telecameraTransform = telecamera.transform;
    }
    
    public Vincolo CreaVincolo(Tocco tocco){
        // Eviction fires no eventoOnEndDrag and leaves the grabbed drag in place, because the new
        // constraint reapplies it anyway.
        if(numeroVincoli >= vincoliMassimiSuOggetto && vincoliMassimiSuOggetto != 0){            //Se per caso il numero di vincoli massimi è già stato raggiunto allora rilascio il primo
            DistruggiVincolo(listaVincoli[0].tocco);
        }

        Vincolo vincolo = new Vincolo();
        vincolo.owner = this;
        vincolo.tocco = tocco;
        vincolo.fingerIdTocco = tocco.fingerId;
        vincolo.transform = myTransform;

        listaVincoli.Add(vincolo);

        // Listeners run before the grabbed drag is applied, so they still see the previous
        // rigidbody values.
        eventoOnBeginDrag.Invoke(tocco);

        ApplicaOpzioniRigidbody(opzioniRigidbodyPreso);

        return vincolo;
    }
    
    /// <summary>
    /// Removes only the first constraint with the touch's fingerId and does nothing when none
    /// matches; it fires no event and restores no drag.
    /// </summary>
    public void DistruggiVincolo(Tocco tocco){
        Vincolo vincolo = TrovaVincoloConToccoAssociato(tocco);
        
        if(vincolo != null)
            listaVincoli.Remove(vincolo);
    }

    /// <summary>
    /// Clears the list without firing eventoOnEndDrag or restoring the initial drag, unlike
    /// OnRelease.
    /// </summary>
    public void DistruggiTuttiVincoli(){
        while(numeroVincoli > 0){            //Tolgo tutti i vincoli
            listaVincoli.RemoveAt(0);
        }
    }
    
    /// <summary>
    /// Linear search that returns the first match or null; the local count hides the numeroVincoli
    /// property.
    /// </summary>
    Vincolo TrovaVincoloConToccoAssociato(Tocco tocco){
        Vincolo vincoloT = null;
        int numeroVincoli = listaVincoli.Count;
        for(int i = 0; i < numeroVincoli; i++){
            if(listaVincoli[i].fingerIdTocco == tocco.fingerId){
                vincoloT = listaVincoli[i];
                break;
            }
        }

        return vincoloT;
    }
    
    void ApplicaOpzioniRigidbody(OpzioniRigidbody opzioniRigidbody){
        //Setta drag e angular drag
        if(Is3D()){
            myRigid.drag = opzioniRigidbody.drag;
            myRigid.angularDrag = opzioniRigidbody.angularDrag;

            // Reference comparison: passing the same opzioniRigidbodyPreso instance turns
            // kinematic on, while any other set, such as the initial one, turns it off.
            if(ignoraKinematic)
                myRigid.isKinematic = opzioniRigidbody == opzioniRigidbodyPreso;
        }
        else if(Is2D()){
            myRigid2D.drag = opzioniRigidbody.drag;
            myRigid2D.angularDrag = opzioniRigidbody.angularDrag;
        }
    }

    //Quando un tocco prende un oggetto questo evento viene chiamato
    public void OnPress(Tocco tocco){

        //Informazioni sull'oggetto attaccato
        distanzaDallOggetto = DistanzaDallOggettoAllaCamera(tocco, usaPianoOrthographic);              //Calcolo della distanza dalla telecamera quando inizio a tenere l'oggetto
        // Evaluates to nearClipPlane / distanzaDallOggetto, for example near 0.3 and distance 3
        // give 0.1; a distance of 0 yields infinity.
        distanzaDallOggettoNonProiettatoSulNearClipPlane = 1/((1f/telecamera.GetComponent<Camera>().nearClipPlane)/(1f/distanzaDallOggetto));
        nearClipPlane = telecamera.GetComponent<Camera>().nearClipPlane;

        // The camera pose is captured before the constraint exists, so OnKeep compares later poses
        // against the pose at press time.
        telecameraMossa = false;
        telecameraTransform = telecamera.transform;
        rotazioneTelecamera = telecameraTransform.rotation;
        posizioneTelecamera = telecameraTransform.position;
        rotazioneTelecameraFramePrecedente = telecameraTransform.rotation;
        posizioneTelecameraFramePrecedente = telecameraTransform.position;

        //Inizializzo il vincolo
        Vincolo vincolo = CreaVincolo(tocco);


        //Punto d'attacco dell'oggetto utilizzato per i vincoli
        Vector3 puntoDAttacco;
        // 2D keeps the object's own z, so the anchor moves only in x and y.
        if(Is2D()){
            puntoDAttacco = new Vector3(tocco.pointOnClipPlane.x, tocco.pointOnClipPlane.y, myTransform.position.z);
        }
        else{
            // The point sits distanzaDallOggetto along the touch ray, for example origin (0,0,0),
            // direction (0,0,2) and distance 5 give (0,0,5); in CameraPlane that distance is
            // measured to the pivot, so the point need not lie on the surface.
            puntoDAttacco = tocco.pointOnClipPlane + tocco.direzioneRaggia.normalized * distanzaDallOggetto;
        }

        //Posizione del vincolo all'interno dell'oggetto
        vincolo.SetPosizione(Quaternion.Inverse(myTransform.rotation) * (puntoDAttacco - myTransform.position));

        // The anchor starts at the grab point, so the first pull is zero.
        vincolo.anchor = puntoDAttacco;

        
        //Piano di movimento del cubo in caso di telecamera ortografica
        vincolo.pianoOrthographic = new Plane(telecamera.transform.forward, vincolo.anchor);
    }
    

    /// <summary>
    /// CameraPlane measures from the touch point, or its projection onto the camera plane, to the
    /// pivot; TriggerCollider uses the hit distance on this object's own collider and falls back to
    /// the pivot distance on a miss.
    /// </summary>
    float DistanzaDallOggettoAllaCamera(Tocco tocco, bool usaPianoOrthographic = false){
        float distanza = 0;

        switch(modalita){
            case Modalita.CameraPlane:
                if(usaPianoOrthographic == false)
                    distanza = (tocco.pointOnClipPlane - myTransform.position).magnitude;
                else
                    distanza = (PuntoProiettatoSulPianoDellaCamera(tocco.pointOnClipPlane) - myTransform.position).magnitude;
                break;
                
            case Modalita.TriggerCollider:
                Collider col = GetComponent<Collider>();
                
                // The collider always exists because of RequireComponent; Ray normalises its
                // direction, so hit.distance is in world units.
                if(col.Raycast(new Ray(tocco.pointOnClipPlane, tocco.direzioneRaggia), out RaycastHit hit, Mathf.Infinity))
                    distanza = hit.distance;
                else
                    distanza = (tocco.pointOnClipPlane - myTransform.position).magnitude;
                break;
        }


        return distanza;
    }


    Vector3 PuntoProiettatoSulPianoDellaCamera(Vector3 puntoDaProiettare){
        // Drops the component of the offset along the camera's forward, which gives the point on
        // the plane through the camera perpendicular to its view; with the camera at the origin
        // facing +z, (1,2,5) becomes (1,2,0).
        return puntoDaProiettare - Vector3.Project(puntoDaProiettare - telecameraTransform.position, telecameraTransform.forward);
    }



    //Quando un tocco tiene premuto un oggetto questo evento viene chiamato
    public void OnKeep(Tocco tocco){
        
        //Ottengo il vincolo associato a questo tocco
        Vincolo vincolo = TrovaVincoloConToccoAssociato(tocco);

        // Touches without a constraint on this object are ignored.
        if(vincolo == null)
            return;


        // && binds tighter than ||, so this reads as (not yet moved and rotated) or moved more
        // than 0.0001; once set, the flag stays true until the next OnPress.
        if(telecameraMossa == false && Mathf.Approximately(Quaternion.Angle(telecameraTransform.rotation, rotazioneTelecameraFramePrecedente), 0) == false
        || Vector3.Distance(telecameraTransform.position, posizioneTelecameraFramePrecedente) > 0.0001){
            telecameraMossa = true;
        }


        // In TriggerCollider mode the anchor stays at the press point.
        if(modalita == Modalita.CameraPlane){
            Vector3 anchor;

            if(Is2D()){
                anchor = new Vector3(tocco.pointOnClipPlane.x, tocco.pointOnClipPlane.y, myTransform.position.z);
            }
            else if(usaPianoOrthographic && vincolo.pianoOrthographic.Raycast(new Ray(tocco.pointOnClipPlane, tocco.direzioneRaggia), out float distanzaPiano)){
                anchor = tocco.pointOnClipPlane + tocco.direzioneRaggia.normalized * distanzaPiano;
            }
            else{
                // Keeps the anchor at the press-time distance from the touch point, so it moves on
                // a sphere around that point.
                anchor = tocco.pointOnClipPlane + tocco.direzioneRaggia.normalized * distanzaDallOggetto;
            }

            vincolo.anchor = anchor;
        }
    }

    //Quando un tocco lascia un oggetto questo evento viene chiamato
    public void OnRelease(Tocco tocco){
        DistruggiVincolo(tocco);

        // Fires even when this finger had no constraint here.
        eventoOnEndDrag.Invoke(tocco);

        // Drag is restored only when the last finger lets go.
        if(numeroVincoli == 0)
            ApplicaOpzioniRigidbody(opzioniRigidbodyIniziali);
    }

    void FixedUpdate(){
        switch(modalita){
            case Modalita.CameraPlane:

                // The count is cached; the loop does not change the list.
                int lunghezza = listaVincoli.Count;
                for(int j = 0; j < lunghezza; j++){
                    Vincolo vincolo = listaVincoli[j];

                    //Punto del vincolo sull'oggetto in coordinate mondo
                    Vector3 puntoVincolo = myTransform.position + myTransform.rotation * vincolo.posizione;
                    // Spring force proportional to the gap, then clamped: a 0.5 m gap with potenza
                    // 3000 and fixedDeltaTime 0.02 gives 30, which is cut to
                    // forzaMassimaPerVincolo 10.
                    Vector3 forza = Vector3.ClampMagnitude((vincolo.anchor - puntoVincolo) * potenza * Time.fixedDeltaTime, forzaMassimaPerVincolo);

                    // Always uses ForceMode.Force at the world grab point, so an off-centre grab
                    // also produces torque.
                    if(Is3D() && myRigid != null && myRigid.isKinematic == false)
                        myRigid.AddForceAtPosition(forza, puntoVincolo, ForceMode.Force);
                    else if(Is2D())
                        myRigid2D.AddForceAtPosition(forza, puntoVincolo, ForceMode2D.Force);
                }
                break;
        }
    }
}
