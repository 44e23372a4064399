using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// direzione is the knob's world offset from the centre. Its length is at most the distance to
/// distanzaMassima.
/// </summary>
public class Joystick : MonoBehaviour {
    public bool WASD = false;
    public Giocatore giocatore;
    [ReadOnly] public Vector2 direzione;
    public Transform distanzaMassima;
    public Transform manopola;
    public float modificatoreManopola;
    public float tempoRitorno = 0.0f;
    public bool orientatoSuAsseY = false;
    public UnityEvent eventoOnKeep;
    public UnityEvent eventoOnPress;
    public UnityEvent eventoOnRelease;
    private Tocco toccoCheHaPremuto;
    [ReadOnly] public bool premuto = false;

    private void Start() {
        // La manopola parte dal centro del joystick
        manopola.position = new Vector3(transform.position.x, transform.position.y, manopola.position.z);
    }

    private void Update() {
        // Lasciata, la manopola torna al centro in tempoRitorno secondi
        if (!premuto) {
            Vector3 centro = new Vector3(transform.position.x, transform.position.y, manopola.position.z);
            float raggio = Vector2.Distance(distanzaMassima.position, transform.position);
            // Speed is radius over tempoRitorno, e.g. radius 2 and 0.5 s give 4 units/s. With the
            // default 0 and a nonzero radius, the step is infinite and the knob snaps back at
            // once.
            manopola.position = Vector3.MoveTowards(manopola.position, centro, raggio / tempoRitorno * Time.deltaTime);
        }
        direzione = new Vector2(manopola.position.x - transform.position.x, manopola.position.y - transform.position.y);
    }

    public void OnPress(Tocco tocco) {
        // A new press replaces the tracked finger, so only the latest finger drives the knob.
        toccoCheHaPremuto = tocco;
        premuto = true;
        eventoOnPress.Invoke();
    }

    public void OnKeep(Tocco tocco) {
        // Solo il dito che ha premuto il joystick muove la manopola
        if (toccoCheHaPremuto == null || toccoCheHaPremuto.fingerId != tocco.fingerId) return;

        Vector3 centro = transform.position;
        // modificatoreManopola scales the finger offset before clamping, e.g. 0.5 means the finger
        // must travel twice the radius.
        Vector2 spostamento = new Vector2(tocco.pointOnClipPlane.x - centro.x, tocco.pointOnClipPlane.y - centro.y) * modificatoreManopola;
        // Orientato sull'asse Y la manopola si muove solo lungo l'asse Y del joystick
        if (orientatoSuAsseY) spostamento = Vector3.Project(spostamento, transform.up);
        // La manopola non va oltre la distanza massima
        float raggio = Vector2.Distance(distanzaMassima.position, centro);
        spostamento = Vector2.ClampMagnitude(spostamento, raggio);
        manopola.position = new Vector3(centro.x + spostamento.x, centro.y + spostamento.y, manopola.position.z);

        eventoOnKeep.Invoke();
    }

    public void OnRelease(Tocco tocco) {
        // Releases from other fingers are ignored.
        if (toccoCheHaPremuto != null && toccoCheHaPremuto.fingerId == tocco.fingerId) {
            toccoCheHaPremuto = null;
            premuto = false;
            eventoOnRelease.Invoke();
        }
    }
}
