using UnityEngine;

/// <summary>
/// Mostra il tutorial di un modo di gioco la prima volta che serve e ricorda (PlayerPrefs) quelli già mostrati.
/// Se in scena non c'è nessun TutorialHandler non viene mostrato nessun tutorial.
/// </summary>
public class TutorialHandler : Singleton<TutorialHandler>
{
    public enum Mode
    {
        Standard
    }

    [Tooltip("Il pannello del tutorial mostrato la prima volta che si entra in un gioco")]
    public GameObject tutorialStandard;

    /// <summary>
    /// The enum name is part of the key, so renaming a Mode makes its saved flag read as not yet
    /// shown.
    /// </summary>
    private static string Chiave(Mode mode) => "tutorial_handled_" + mode;

    public bool IsHandled(Mode mode)
    {
        return PlayerPrefs.GetInt(Chiave(mode), 0) == 1;
    }

    /// <summary>
    /// Mostra il tutorial del modo se non è ancora stato mostrato; vero se lo ha mostrato ora
    /// </summary>
    public static bool TryHandleCurrent(Mode mode)
    {
        if (!Instance || Instance.IsHandled(mode)) return false;

        // Every mode shows tutorialStandard. A missing panel still marks the mode as handled.
        if (Instance.tutorialStandard != null) Instance.tutorialStandard.SetActive(true);
        PlayerPrefs.SetInt(Chiave(mode), 1);
        // Saved right away, so a kill after showing does not repeat the tutorial.
        PlayerPrefs.Save();
        return true;
    }
}
