using UnityEngine;

/// <summary>
/// Le curve dei tween delle transform: RubberBand va al valore e torna indietro come un elastico (la curva Pulse)
/// </summary>
public enum Ease { RubberBand = (int)TipoCurvaAnimazione.Pulse }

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

    /// <summary>
    /// Porta la scala locale della transform a scala in tempo secondi, con la curva dell'ease.
    /// </summary>
    public static Tween localScaleTo(this Transform trans, float scala, float tempo, Ease ease)
    {
        return LorrariaTween.Scala(trans.gameObject, scala, tempo).SetCurvaAnimazione((TipoCurvaAnimazione)ease);
    }

    /// <summary>
    /// Porta la posizione locale della transform a posizione in tempo secondi, con la curva dell'ease.
    /// </summary>
    public static Tween localPositionTo(this Transform trans, Vector3 posizione, float tempo, Ease ease)
    {
        return LorrariaTween.Muovi(trans.gameObject, posizione, tempo).SetLocalCoordinate().SetCurvaAnimazione((TipoCurvaAnimazione)ease);
    }
}
