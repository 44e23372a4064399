using UnityEngine;

/// <summary>
/// Le animazioni d'entrata che TemUI può usare per un pannello
/// </summary>
public enum Opzione
{
    one,
    two
}

/// <summary>
/// Animazioni dell'interfaccia
/// </summary>
public static class TemUI
{
    /// <summary>
    /// Fa comparire il pannello ingrandendolo da zero: l'opzione one lo fa crescere in modo lineare,
    /// l'opzione two con un piccolo rimbalzo finale.
    /// </summary>
    public static void AnimateOption(GameObject pannello, Opzione opzione, float durata)
    {
        pannello.SetActive(true);
        // Any running tween is cancelled first, so a repeated call restarts from zero scale
        // instead of competing with the old tween.
        LeanTween.cancel(pannello);
        pannello.transform.localScale = Vector3.zero;
        var tween = LeanTween.scale(pannello, Vector3.one, durata);
        if (opzione == Opzione.two) tween.setEase(LeanTweenType.easeOutBack);
    }
}
