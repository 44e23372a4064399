using UnityEngine;

public static class TransformExtensionMethod
{
    /// <summary>
    /// Attiva o disattiva tutti i figli del Transform.
    /// </summary>
    public static void ActivateChildren(this Transform trans, bool attiva)
    {
        for (int i = 0; i < trans.childCount; i++)
        {
            trans.GetChild(i).gameObject.SetActive(attiva);
        }
    }

    /// <summary>
    /// Ritorna la posizione del Transform: locale se richiesto, altrimenti globale.
    /// </summary>
    public static Vector3 Posizione(this Transform trans, bool locale)
    {
        return locale ? trans.localPosition : trans.position;
    }

    /// <summary>
    /// Imposta la posizione del Transform: locale se richiesto, altrimenti globale.
    /// </summary>
    public static void Posizione(this Transform trans, bool locale, Vector3 posizione)
    {
        if (locale)
        {
            trans.localPosition = posizione;
        }
        else
        {
            trans.position = posizione;
        }
    }
}
