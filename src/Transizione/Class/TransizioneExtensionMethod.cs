using System;
using UnityEngine;

public static class TransizioneExtensionMethod
{       
    /// <summary>
    /// Aggiunge un componente di transizione al GameObject e lo rende visibile (in alpha).
    /// Se il componente aveva bisogno di attivazione/disattivazione dell'oggetto per gestire l'animazione, 
    /// al termine la disattiva di nuovo.
    /// </summary>
    public static void Appari(this GameObject proprietario, Action callbackAppari = null)
    {
        var transizione = proprietario.GetOrAddComponent<Transizione>();
        transizione.Appari(callbackAppari);    
    }

    /// <summary>
    /// Aggiunge un componente di transizione al Transform e lo rende visibile (in alpha).
    /// Se il componente aveva bisogno di attivazione/disattivazione dell'oggetto per gestire l'animazione, 
    /// al termine la disattiva di nuovo.
    /// </summary>
    public static void Appari(this Transform proprietario, Action callbackAppari = null)
    {
        // Forwards to the GameObject overload so both receivers share one code path.
        Appari(proprietario.gameObject, callbackAppari);      
    }

    /// <summary>
    /// Il componente di transizione viene aggiunto se non è presente sul GameObject.
    /// Lo rende invisibile (in alpha).
    /// Al termine disabilita l'oggetto sul comando disattiva è true.
    /// </summary>
    public static void Scompari(this GameObject proprietario, bool disattiva = true, Action callbackScompari = null)
    {
        var transizione = proprietario.GetOrAddComponent<Transizione>();
        // On a GameObject with no arguments, this overload is chosen because the Action overload
        // needs its callback. disattiva then defaults to true.
        transizione.Scompari( disattiva, callbackScompari);
    }

    /// <summary>
    /// Il componente di transizione viene aggiunto se non è presente sul GameObject.
    /// Lo rende invisibile (in alpha).
    /// Al termine disabilita l'oggetto.
    /// </summary>
    public static void Scompari(this GameObject proprietario, Action callbackScompari)
    {
        var transizione = proprietario.GetOrAddComponent<Transizione>();
        // Passing only a callback picks this overload, so the object is always deactivated at the
        // end. Use the bool overload to keep it active.
        transizione.Scompari(true, callbackScompari);      
    }

    /// <summary>
    /// Il componente di transizione viene aggiunto se non è presente sul Transform.
    /// Lo rende invisibile (in alpha).
    /// Al termine disabilita l'oggetto sul comando disattiva è true.
    /// </summary>
    public static void Scompari(this Transform proprietario, bool disattiva = true, Action callbackScompari = null)
    {
        // GetOrAddComponent is called on the Transform itself here, not on its gameObject as
        // Appari does.
        var transizione = proprietario.GetOrAddComponent<Transizione>();
        transizione.Scompari( disattiva, callbackScompari);      
    }

    /// <summary>
    /// Il componente di transizione viene aggiunto se non è presente sul Transform.
    /// Lo rende invisibile (in alpha).
    /// Al termine disabilita l'oggetto.
    /// </summary>
    public static void Scompari(this Transform proprietario, Action callbackScompari = null)
    {
        var transizione = proprietario.GetOrAddComponent<Transizione>();
        transizione.Scompari( true, callbackScompari);        
    }
}
