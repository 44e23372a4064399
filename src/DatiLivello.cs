using UnityEngine;

/// <summary>
/// Sta sulla scena di un gioco che resta nel menu (attivata invece che istanziata): quando viene riattivata
/// registra il livello per il tracking e lo prepara per la nuova partita.
/// </summary>
public class DatiLivello : MonoBehaviour
{
    /// <summary>
    /// Runs each time the game is reactivated from the menu. The level number is tracked under the
    /// selected game's localization key before the level is set up again.
    /// </summary>
    public void RegisterAndSetupLevel()
    {
        AppSetting.Local.TrackingLevelNumber(Controller.Instance.giocoSelezionato.chiaveLokalizzazione);

        // La prima attivazione passa da Start; le successive ripartono da qui con CPU e difficoltà appena scelte
        var livello = GetComponentInChildren<ControllerLivello>(true);
        if (livello != null && livello.inizializzato) livello.Start();
    }
}
