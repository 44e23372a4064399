using System;

/// <summary>
/// Lo stato degli acquisti dell'utente: premium solo dopo aver pagato (all'avvio nulla è pagato).
/// Chi deve aggiornarsi quando lo stato cambia si registra con AddHandler.
/// </summary>
public class PurchaseController
{
    public static PurchaseController Instance { get; } = new PurchaseController();

    /// <summary>
    /// L'acquisto dell'app è quello che toglie la pubblicità ("noAds"): premium quando il Controller l'ha ricevuto
    /// (removeAds è impostato solo dalla risposta dello store)
    /// </summary>
    public bool isPremium => Controller.Instance != null && Controller.Instance.removeAds;

    private event Action cambioStato;

    private PurchaseController()
    {
    }

    /// <summary>
    /// Handlers are added to the single shared instance; adding the same handler twice makes it run
    /// twice.
    /// </summary>
    public static void AddHandler(Action handler)
    {
        Instance.cambioStato += handler;
    }
}
