using System;

/// <summary>
/// Cosa fa il tasto indietro: un comportamento impostato da un menu, oppure quello di base (nessuno impostato)
/// </summary>
public static class SimpleBackController
{
    private static Action comportamentoBack;

    public static void SetDefaultBehaviourBack()
    {
        // Null means no menu has set a behaviour, so the default one applies.
        comportamentoBack = null;
    }
}
