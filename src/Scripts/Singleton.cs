using UnityEngine;

/// <summary>
/// Classe base per gli script di cui esiste un'unica istanza in scena: l'istanza si registra in Awake.
/// Se nessuna istanza è presente Instance restituisce null.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T istanza;

    /// <summary>
    /// L'istanza registrata (o quella presente in scena se non si è ancora registrata).
    /// </summary>
    public static T Instance
    {
        get
        {
            if (!istanza) istanza = FindObjectOfType<T>();
            return istanza;
        }
    }

    public static T instance => Instance;

    public virtual void Awake()
    {
        istanza = this as T;
    }
}
