using UnityEngine;
using UnityEngine.Events;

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
    }

    private void Update() {
        direzione = new Vector2(manopola.position.x - transform.position.x, manopola.position.y - transform.position.y);
    }

    public void OnPress(Tocco tocco) {
        toccoCheHaPremuto = tocco;
        premuto = true;
    }

    public void OnKeep(Tocco tocco) {
    }

    public void OnRelease(Tocco tocco) {
        if (toccoCheHaPremuto != null && toccoCheHaPremuto.fingerId == tocco.fingerId) {
            toccoCheHaPremuto = null;
            premuto = false;
        }
    }
}
