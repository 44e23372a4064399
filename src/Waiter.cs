using System;

/// <summary>
/// Attende un certo numero di secondi e poi esegue ciò che gli si passa con Then
/// </summary>
public class Waiter
{
    private readonly float secondi;

    private Waiter(float secondi)
    {
        this.secondi = secondi;
    }

    public static Waiter Run(float secondi)
    {
        return new Waiter(secondi);
    }

    public void Then(Action azione)
    {
        // Nothing is scheduled until Then is called. After that, LeanTween runs azione once
        // secondi have passed.
        LeanTween.delayedCall(secondi, azione);
    }
}
