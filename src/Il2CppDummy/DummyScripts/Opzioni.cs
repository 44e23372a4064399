using UnityEngine;

/// <summary>
/// Base di un gruppo di opzioni (audio, grafica): i suoi campi si salvano nei PlayerPrefs sotto la sua chiave e da lì si ricaricano.
/// </summary>
[System.Serializable]
public class Opzioni
{
    protected string _keyPlayerPrefs;

    public void Salva()
    {
        PlayerPrefs.SetString(_keyPlayerPrefs, JsonUtility.ToJson(this, false));
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Riprende i valori salvati; se non ce ne sono (prima accensione) restano quelli impostati
    /// </summary>
    public void Carica()
    {
        if (PlayerPrefs.HasKey(_keyPlayerPrefs)) JsonUtility.FromJsonOverwrite(PlayerPrefs.GetString(_keyPlayerPrefs), this);
    }
}
