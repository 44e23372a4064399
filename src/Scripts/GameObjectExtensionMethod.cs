using UnityEngine;

public static class GameObjectExtensionMethod
{
    /// <summary>
    /// Ritorna il componente del GameObject, aggiungendolo se non è presente.
    /// </summary>
    public static T GetOrAddComponent<T>(this GameObject oggetto) where T : Component
    {
        T componente = oggetto.GetComponent<T>();
        if (componente == null) componente = oggetto.AddComponent<T>();
        return componente;
    }

    /// <summary>
    /// Ritorna il componente del GameObject del Transform, aggiungendolo se non è presente.
    /// </summary>
    public static T GetOrAddComponent<T>(this Transform oggetto) where T : Component
    {
        return oggetto.gameObject.GetOrAddComponent<T>();
    }

    /// <summary>
    /// Crea un figlio con il nome e il componente indicati e lo mette nella posizione locale data.
    /// </summary>
    public static Transform AddChildWithComponent<T>(this Transform genitore, string nome, bool worldPositionStays, Vector3 posizioneLocale) where T : Component
    {
        GameObject figlio = new GameObject(nome);
        figlio.AddComponent<T>();
        figlio.transform.SetParent(genitore, worldPositionStays);
        figlio.transform.localPosition = posizioneLocale;
        return figlio.transform;
    }
}
