/*
 * Fires one UnityEvent from up to three sources: OnEnable when onEnable is set, Start when onStart
 * is set, and ChiamaEvento for direct calls. Unity runs OnEnable before Start, so with both flags
 * set the first activation invokes the event twice, and every later re-enable invokes it again.
 */
using UnityEngine;
using UnityEngine.Events;

public class EventoTrigger : MonoBehaviour
{
    [Tooltip("Se attivo la funzione è chiamata all'awake")]
    public bool onStart = false;
    [Tooltip("Se attivo la funzione viene chiamata quando l'oggetto viene attivato. Quindi quando si preme su trigger")]
    public bool onEnable = true;

    [Tooltip("Se attivo si fa utilizzare la funzione di SendMessage di Unity")]
    public bool usaSendMessage = false;
    [EnableIf("usaSendMessage")]
    public string sendMessage;
    
    
    [Tooltip("Per questo valore devi solo aggiungere le funzioni che a che fare con l'UI, in quanto a tutto il resto ci pensa l'UiEventCaller quando c'è un'UI")]
    public UnityEvent evento = new UnityEvent();

    [SerializeField]
    [ButtonInspector("ChiamaEvento")]
    private bool inspector_bottone_17 = default;

    // Start is called before the first frame update
    void Start()
    {
        if(onStart)
            evento.Invoke();
    }

    void OnEnable(){
        if(onEnable)
            evento.Invoke();
    }

    public void ChiamaEvento(){
        evento.Invoke();
    }
}
