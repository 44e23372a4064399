using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Funzioni per gli script che lavorano anche nell'editor. Senza editor: si è sempre in esecuzione, non si salva mai nulla.
/// </summary>
public static class EditorFunzioni
{
    public static bool IsPlaying()
    {
        return Application.isPlaying;
    }

    public static bool StiSalvando()
    {
        return false;
    }

    public static bool ApplicationIdle()
    {
        return false;
    }

    /// <summary>
    /// La scena esiste ed è caricata.
    /// </summary>
    public static bool ScenaValida(Scene scena)
    {
        return scena.IsValid() && scena.isLoaded;
    }

    /// <summary>
    /// Attiva o disattiva il GameObject solo se non è già nello stato richiesto.
    /// </summary>
    public static void SetActiveSmart(GameObject oggetto, bool attivo, Object chiamante)
    {
        if (oggetto.activeSelf != attivo) oggetto.SetActive(attivo);
    }

    /// <summary>
    /// Il percorso del GameObject nella gerarchia, es. "Canvas/Pannello/Bottone".
    /// </summary>
    public static string GetPath(this GameObject oggetto)
    {
        string percorso = oggetto.name;
        Transform genitore = oggetto.transform.parent;
        while (genitore != null)
        {
            percorso = genitore.name + "/" + percorso;
            genitore = genitore.parent;
        }
        return percorso;
    }
}
