/*
 * Asset created from the Unity Create menu that stores, for one game, the scene object or prefab,
 * the player count, the localization key and texts, the icon, background and tutorial video link,
 * and two premium flags; it holds only data and has no methods.
 */
using System;
using UnityEngine;

/// <summary>
/// Un gioco del menu: cosa attivare quando viene scelto e come mostrarlo (nome, icona, video tutorial, premium).
/// </summary>
[CreateAssetMenu]
public class Gioco : ScriptableObject
{
    /// <summary>
    /// Each of the three nested classes wraps one string and is marked Serializable so Unity stores
    /// and shows it as a nested field of the asset.
    /// </summary>
    [Serializable]
    public class Parole
    {
        public string titolo;
    }

    [Serializable]
    public class ParolaTradotta
    {
        public string parola;
    }

    [Serializable]
    public class Video
    {
        public string videoUrl;
    }

    [Header("Scena")]
    [Tooltip("Oggetto della scena da attivare quando si gioca (se non c'è un prefab)")]
    public GameObject scenaDaAttivare;
    [Tooltip("Se impostato viene istanziato al posto di attivare scenaDaAttivare")]
    public GameObject prefabScena;

    [Tooltip("Quanti giocatori servono per giocarlo")]
    public int numeroGiocatori = 2;

    [Header("Testi")]
    [Tooltip("Chiave del gioco per la localizzazione e il tracking")]
    public string chiaveLokalizzazione;
    public Parole parole = new Parole();
    public ParolaTradotta tradGiocoNome = new ParolaTradotta();

    [Header("Grafica")]
    public Sprite iconaGioco;
    public Sprite imgSfondo;
    public Video VideoTutorial = new Video();

    [Header("Premium")]
    [Tooltip("Il gioco è premium: si sblocca con l'acquisto")]
    public SettingValue<bool> premium = new SettingValue<bool>();
    [Tooltip("Il gioco premium viene bloccato finché non si supera la soglia di accensioni")]
    public SettingValue<bool> Advance = new SettingValue<bool>();
}
