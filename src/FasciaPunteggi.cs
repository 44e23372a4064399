using TMPro;
using UnityEngine;

public class FasciaPunteggi : MonoBehaviour {
    public Controller controller;
    public TMP_Text scrittaPuntiRosso;
    public TMP_Text scrittaPuntiBlu;
    public GameObject immagineGiocatoreRosso;
    public GameObject immagineGiocatoreBlu;

    public void Punto(Giocatore giocatore) {
    }
}
