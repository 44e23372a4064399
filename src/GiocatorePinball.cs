using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace CalveNor.TalviDex.Pinball {
    /// <summary>
    /// Il pannello di un giocatore del pinball (J1 il Rosso con id 1, J2 il Blu): il suo pulsante alza il braccio finché
    /// è tenuto; al rilascio il braccio si abbassa e il giocatore è in gioco. I suoi punti sono quelli del livello.
    /// </summary>
    public class GiocatorePinball : MonoBehaviour, IPointerDownHandler, IPointerUpHandler {
        public int id;
        public ControllerPinball controllerLivello;
        // La pallina del pannello, riportata sopra la pallina del tavolo a ogni punto
        public RectTransform pallina;
        public Sprite spriteNormale, spritePremuto;
        // Il pulsante è stato rilasciato (il controller lo consuma)
        [ReadOnly] public bool pulsanteGiocatore;
        [ReadOnly] public bool pulsantePremutoGiocatore;
        [ReadOnly] public bool inGame;

        Giocatore Colore => id == 1 ? Giocatore.Rosso : Giocatore.Blu;

        public int punti {
            get => controllerLivello.GetPunteggioGiocatore(Colore);
            set => controllerLivello.AumentaPunteggioGiocatore(Colore, value - punti);
        }

        public void OnPointerDown(PointerEventData eventData) {
            pulsantePremutoGiocatore = true;
            GetComponent<Image>().sprite = spritePremuto;
        }

        public void OnPointerUp(PointerEventData eventData) {
            pulsantePremutoGiocatore = false;
            pulsanteGiocatore = true;
            ResettaSprite();
        }

        // Un punto al giocatore: il suo pannello lampeggia fino alla prossima pallina
        public void Punto() {
            punti++;
            LeanTween.alpha((RectTransform)transform, 0.3f, 0.25f).setLoopPingPong();
        }

        public void StopFlash() {
            LeanTween.cancel(gameObject);
            var immagine = GetComponent<Image>();
            immagine.color = new Color(immagine.color.r, immagine.color.g, immagine.color.b, 1);
        }

        public void ResettaSprite() {
            GetComponent<Image>().sprite = spriteNormale;
        }
    }
}
