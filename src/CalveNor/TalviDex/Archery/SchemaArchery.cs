using UnityEngine;

namespace CalveNor.TalviDex.Archery
{
    /// <summary>
    /// Lo schema di un giocatore: il touchable del pannello dei suoi controlli (legacyTouchable, a cui l'arco torna dopo
    /// il tiro) e il cambio di scena quando la sua freccia colpisce il suo bersaglio: un punto al suo giocatore
    /// </summary>
    public class SchemaArchery : MonoBehaviour
    {
        public Touchable legacyTouchable;

        public void CambiaScena()
        {
            var sistema = SistemaBase.singletonSistemaArchery;
            // Once the match is won, further hits add no points.
            if (sistema.vinto) return;
            sistema.AumentaPunteggioGiocatore(legacyTouchable.giocatore, 1, true, null, 1f);
        }
    }
}
