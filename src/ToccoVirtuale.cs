/*
 * Simulates touch input for Touchable objects by invoking the UnityEvents of every entry in
 * listaTouchable. Update turns the left mouse button into Press and Release. In debug mode it also
 * reads the Horizontal and Vertical axes and a chosen key. Taps and double taps run as coroutines
 * that wait before firing and share the isTapping flag, so a pending tap is dropped if a double
 * tap has set that flag by the time its wait ends. The list is either filled from the scene or
 * kept as set in the inspector.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class ToccoVirtuale : MonoBehaviour
{
    [HeaderStackable("- Opzioni Touchable Virtuale:"), SerializeField]
    private bool inspector_header_12;
    [Tooltip("La specifica serve a cercare gli oggetti Touchable della scena soltanto quando voglio quando cliccano i bottoni; se abbiamo bisogno di averli aggiornati ad ogni tocco lo Switch case diventaperò necessario")]
    public bool specificaTouchable;
    [EnableIf("specificaTouchable")]
    public ListaTouchables listaTouchable;
    [HeaderStackable("- Ricerca Touchables:"), EnableIf("specificaTouchable"), SerializeField]
    private bool inspector_header_17;
    [Tooltip("Utile a cercare i Touchables che stiamo utilizzando evitando i singoli clicks - nel caso in cui case-sensitive abbia impostato una variabile bool a TRUE"), EnableIf("specificaTouchable")]
    public bool cercaTouchablesAdOgniTocco;
    [Space, HeaderStackable("- Input Legacy:"), SerializeField]
    private bool inspector_header_14;
    public bool debug;
    public KeyCode tastoAssociato;
    public float velocitaSpostamento;
    [Tooltip("Se true, consideriamo anche gli assi orizzontali (ed in questo caso utilizziamo anche l'asse X): altrimenti lo utilizziamo soltanto in verticale")]
    public bool usaPianoOrizzontale;
    [ButtonInspector("Press"), SerializeField]
    private bool inspector_bottone_34;
    [ButtonInspector("Release"), SerializeField]
    private bool inspector_bottone_35;
    [ButtonInspector("Cancel"), SerializeField]
    private bool inspector_bottone_36;
    [ButtonInspector("Tap"), SerializeField]
    private bool inspector_bottone_37;
    [ButtonInspector("DoubleTap"), SerializeField]
    private bool inspector_bottone_84;
    [SpaceStackable, SerializeField]
    private bool inspector_spaceAttribute_33;
    private Vector2 direzione;
    private bool haPremuto;

    /// <summary>
    /// Tap, DoubleTap and their coroutines append a Tocco here; the code shown only ever appends to
    /// it.
    /// </summary>
    [SerializeField]
    public List<Tocco> listaTocchiCreati;
    /// <summary>
    /// Shared by the tap and double-tap paths. It is true during a double tap or its cooldown, and
    /// while true it suppresses single taps.
    /// </summary>
    bool isTapping;

    void Start()
    {
        // Senza una lista specificata i Touchable sono tutti quelli della scena
        if (specificaTouchable == false) PrendiTouchables();
    }

    public void PrendiTouchables()
	{
        Touchable[] to = new Touchable[FindObjectsOfType(typeof(Touchable)).Length];

        // A scene with no Touchable still gives an empty array, so the Length checks in the other
        // methods keep working.
        to = to.Length > 0 ? FindObjectsOfType<Touchable>() : new Touchable[0];

        // Replaces the whole list, discarding any entries set in the inspector.
        listaTouchable.lista = to;
    }

    public void SetPosizione(Vector3 posizione)
    {
        Debug.Log("La mia posizione è: " + posizione);
    }

    void Update()
    {
        if (debug)
        {
            if (cercaTouchablesAdOgniTocco == true) PrendiTouchables();
            direzione.x = Input.GetAxis("Horizontal");
            direzione.y = Input.GetAxis("Vertical");
            // With usaPianoOrizzontale the axes are sent as a Vector3 on the XZ plane, with the
            // vertical axis going into Z. For example, (1,1) becomes (1,0,1). Otherwise the raw
            // Vector2 is sent.
            if (direzione != Vector2.zero && !usaPianoOrizzontale) SendMessage("Movimento", direzione);
            else if (direzione != Vector2.zero) SendMessage("Movimento", new Vector3(direzione.x, 0f, direzione.y));
            if (Input.GetKeyDown(tastoAssociato))
            {
                Touchable appoggioTouch = new Touchable();
                appoggioTouch.posizioneTocco = Input.mousePosition;
                listaTouchable.AggiungiTouchable();
                if (listaTouchable.lista.Length == 0)
                {
                    if (haPremuto == false) { Press(); haPremuto = true; }
                    else
                    {
                        if (!isTapping) StartCoroutine(TapCoroutine());
                        else StartCoroutine(DoubleTapCoroutine());
                    }
                }
            }
            if (Input.GetKeyUp(tastoAssociato))
            {
                Release();
                haPremuto = false;
            }
        }

        // Mouse input runs regardless of debug. It can refresh the list from the scene just before
        // pressing, so newly spawned Touchables are included.
        if (Input.GetMouseButtonDown(0))
        {
            if (cercaTouchablesAdOgniTocco == true) PrendiTouchables();
            Press();
        }

        if (Input.GetMouseButtonUp(0))
        {
            Release();
        }
    }

    /// <summary>
    /// Marks every listed Touchable active and pressing, copies the current mouse position into it
    /// and invokes its OnPress.
    /// </summary>
    public void Press()
	{
        Touchable appoggioTouch = new Touchable();
        appoggioTouch.posizioneTocco = Input.mousePosition;

        if (listaTouchable.lista.Length > 0)
        {
            foreach (Touchable touchable in listaTouchable.lista)
            {
                touchable.isActive = true;
                touchable.isPressing = true;
                touchable.posizioneTocco = appoggioTouch.posizioneTocco;
                touchable.OnPress.Invoke();
            }
        }
    }

    /// <summary>
    /// Clearing isActive here is what later stops TapCoroutine from invoking OnTap on that
    /// Touchable.
    /// </summary>
    public void Release()
	{
        if (listaTouchable.lista.Length > 0)
        {
            foreach (Touchable touchable in listaTouchable.lista)
            {
                touchable.isActive = false;
                touchable.isPressing = false;
                touchable.OnRelease.Invoke();
            }
        }
    }

    public void Cancel()
	{
        if (listaTouchable.lista.Length > 0)
        {
            foreach (Touchable touchable in listaTouchable.lista)
            {
                touchable.OnCountinuosClick.Invoke();
            }
        }
    }

    /// <summary>
    /// Ignored while isTapping is set, so no tap starts during a double tap or its cooldown.
    /// </summary>
    public void Tap()
	{
        if (!isTapping)
            StartCoroutine(TapCoroutine());
    }

    /// <summary>
    /// Unlike DoubleTapCoroutine, this fires OnDoubleTap immediately. It then holds isTapping for
    /// 0.30 s, which cancels any tap still waiting.
    /// </summary>
    public void DoubleTap()
	{
        isTapping = true;

        Debug.Log("OnDoubleTap");

        listaTocchiCreati.Add(new Tocco(0.05f, true));

        if (listaTouchable.lista.Length > 0)
        {
            foreach (Touchable touchable in listaTouchable.lista)
            {
                touchable.OnDoubleTap.Invoke();
            }
        }

        StartCoroutine(ResetTapping(0.30f));
    }

    private IEnumerator ResetTapping(float ritardo)
    {
        yield return new WaitForSeconds(ritardo);
        isTapping = false;
    }

    /// <summary>
    /// Waits 0.30 s before acting. If a double tap sets isTapping during that window, this
    /// coroutine quits without firing.
    /// </summary>
    IEnumerator TapCoroutine()
	{
        Touchable app = new Touchable();

        listaTocchiCreati.Add(new Tocco(0.30f));

        yield return new WaitForSeconds(0.30f);

        if (isTapping) yield break;

        app.cliccato = true;

        if (listaTouchable.lista.Length > 0)
        {
            foreach (Touchable touchable in listaTouchable.lista)
            {
                app.posizioneTocco = Input.mousePosition;
                app.AddCliccato(touchable);

                // Only Touchables still active, meaning not released since their last Press,
                // receive OnTap.
                if (touchable.isActive)
                    touchable.OnTap.Invoke();
            }
        }

        isTapping = false;
    }

    /// <summary>
    /// Sets isTapping at once so any waiting tap is dropped. After 0.20 s it appends one entry
    /// through AggiungiTouchable, then invokes OnDoubleTap on each Touchable and copies the mouse
    /// position and clicked state into it.
    /// </summary>
    IEnumerator DoubleTapCoroutine()
	{
        Touchable app = new Touchable();

        Debug.Log("OnDoubleTap");
        isTapping = true;

        listaTocchiCreati.Add(new Tocco(0.05f));

        yield return new WaitForSeconds(0.20f);

        app.cliccato = true;

        listaTouchable.AggiungiTouchable();

        if (listaTouchable.lista.Length > 0)
        {
            foreach (Touchable touchable in listaTouchable.lista)
            {
                app.posizioneTocco = Input.mousePosition;
                app.AddCliccato(touchable);
                touchable.OnDoubleTap.Invoke();

                app.posizioneTocco = Input.mousePosition;
                touchable.posizioneTocco = app.posizioneTocco;
                touchable.cliccato = app.cliccato;
            }
        }

        app.cliccato = false;
        // Clearing the flag re-enables single taps once the double tap has been delivered.
        this.isTapping = false;
    }

    [System.Serializable]
    public class ListaTouchables
	{
        [Reordable]
        public Touchable[] lista;
        [ButtonInspector("AggiungiTouchable"), SerializeField]
        private bool inspector_bottone_30;

        /// <summary>
        /// Grows the array by one: it copies the entries into a List, appends a new Touchable and
        /// converts back, keeping the existing order. For example, three entries become four.
        /// </summary>
        public void AggiungiTouchable()
        {
            int lenghtArray = lista.Length; lenghtArray += 1;

            Debug.Log("Ho aggiunto: " + lenghtArray);

            var listaAppoggio = new List<Touchable>(lista);

            listaAppoggio.Add(new Touchable());
            
            lista = listaAppoggio.ToArray();
        }
    }

    private void OnDrawGizmos()
    {

    }
}
