using System;

/// <summary>
/// Lo stato degli acquisti dell'utente: premium solo dopo aver pagato (all'avvio nulla è pagato).
/// Chi deve aggiornarsi quando lo stato cambia si registra con AddHandler.
/// </summary>
public class PurchaseController
{
    public static PurchaseController Instance { get; } = new PurchaseController();

    public bool isPremium { get; private set; }

    private event Action cambioStato;

    private PurchaseController()
    {
    }

    public static void AddHandler(Action handler)
    {
        Instance.cambioStato += handler;
    }
}
