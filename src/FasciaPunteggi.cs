using TMPro;
using UnityEngine;

public class FasciaPunteggi : MonoBehaviour {
    public Controller controller;
    public TMP_Text scrittaPuntiRosso;
    public TMP_Text scrittaPuntiBlu;
    public GameObject immagineGiocatoreRosso;
    public GameObject immagineGiocatoreBlu;

    public void Punto(Giocatore giocatore) {
        // mostra i punteggi tenuti dal controller e l'immagine del giocatore che ha fatto punto
        scrittaPuntiRosso.text = controller.redWinsCount.ToString();
        scrittaPuntiBlu.text = controller.blueWinsCount.ToString();
        // Exactly one image is shown. A value other than Rosso or Blu hides both.
        immagineGiocatoreRosso.SetActive(giocatore == Giocatore.Rosso);
        immagineGiocatoreBlu.SetActive(giocatore == Giocatore.Blu);
    }
}
