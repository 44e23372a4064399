using UnityEngine;

/// <summary>
/// Come Singleton, ma se in scena non c'è nessuna istanza la crea su un nuovo GameObject al primo accesso.
/// </summary>
public class SingletonIstanziabile<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T istanza;

    public static T Instance
    {
        get
        {
            if (!istanza) istanza = FindObjectOfType<T>();
            if (!istanza) istanza = new GameObject(typeof(T).Name).AddComponent<T>();
            return istanza;
        }
    }

    public static T instance => Instance;

    public virtual void Awake()
    {
        istanza = this as T;
    }
}
