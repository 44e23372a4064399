/*
 * Asset describing one game shown in the more-games list and the cross promotion: title, bundle
 * ID, video and thumbnail, store links, a player-prefs key and device requirements. Its button
 * methods record that the user is not interested or open the store page. ControllaSeRequisitiOK
 * tells whether the current device meets the RAM and graphics-API requirements.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Video;

[CreateAssetMenu]
public class GiocoMoreGames : ScriptableObject {

    [Tooltip("Il nome del gioco da mostrare nella box del gioco sul more games")]
    public string titoloGioco;
    [Tooltip("Il bundle id del gioco del gioco. Come si trova il bundle di un gioco? Se il gioco è sullo " +
        "store entriamo in Google Play / App store, selezioniamo il gioco ed in basso a sinistra ci verrà so" +
        "tperta un'url.\nAd esempio di KillMe https://play.google.com/store/apps/details?id=com.examplestudio.kill" +
        "me -> il bundle sarà ciò che è dopo 'id=' cioè 'com.examplestudio.killme'")]
    public string bundleId;

    [Space] public VideoClip videoClip;
    [EnableIf("VideoClipNonImpostato")]
    public string urlVideoClip;
    public Texture thumbnail;

    [Space]
    [Tooltip("Link per android. Ad esempio per il gioco kinghtam il link sulla play store è https://play.googl" +
        "e.com/store/apps/details?id=com.examplestudio.knightam -> coincide col bundle id")]
    public string linkAndroid;
    [Tooltip("Link per ios. Il link sull'App Store di KnightAM è https://apps.apple.com/in/app/knight-am/id00" +
        "00000000 -> viene preso ciò che è dopo 'id'")]
    public string linkIOS;

    [Space]
    [Tooltip("Inserisci qui la chiave che andremo a controllare sui player prefs")]
    public string chiavePlayerPrefs;

    public enum TipoCrossPromotion { Standard, PromuoviQuattroPlayers }

    [Header("Cross promotion")]
    [Tooltip("In quale cross promotion compare il gioco: quella standard o quella dei giochi a quattro giocatori")]
    public TipoCrossPromotion tipo;
    [Tooltip("Il video del gioco, mostrato dalla cross promotion attraverso renderTextureVideo")]
    public VideoStreaming video;
    public RenderTexture renderTextureVideo;

    [Header("Secondo requisiti")]
    public int ramMinima = 0;
    public UnityEngine.Rendering.GraphicsDeviceType[] apiEscluse;
    
    [SerializeField, ButtonInspector("inspector_bottone_41")]
    private bool inspector_bottone_41;

    /// <summary>
    /// Returns true when no clip is assigned; the EnableIf attribute on urlVideoClip refers to it
    /// by name.
    /// </summary>
    private bool VideoClipNonImpostato() {
        return videoClip == null;
    }

    /// <summary>
    /// L'utente non è interessato al gioco: lo si ricorda nei player prefs
    /// </summary>
    public void BottoneNonMiInteressa() {
        // Stores 1 under the asset's key and saves at once, so the choice persists even if the app
        // closes right after.
        PlayerPrefs.SetInt(chiavePlayerPrefs, 1);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Apre la pagina del gioco sullo store della piattaforma
    /// </summary>
    public void BottoneGuardaAppPremuto() {
        // On iOS, linkIOS holds only the numeric App Store ID and is appended to a fixed URL. On
        // every other platform, linkAndroid is opened as a full URL.
        if (Application.platform == RuntimePlatform.IPhonePlayer)
            Application.OpenURL("https://apps.apple.com/app/id" + linkIOS);
        else
            Application.OpenURL(linkAndroid);
    }

    public bool ControllaSeRequisitiOK() {
        // SystemInfo.systemMemorySize is in megabytes, and the default of 0 accepts any device.
        // For example, ramMinima 2048 passes on a 3072 MB device, but listing the current graphics
        // API in apiEscluse fails the check whatever the RAM.
        bool controlloRamOK = SystemInfo.systemMemorySize >= ramMinima;
        bool controlloAPI = !apiEscluse.Contains(SystemInfo.graphicsDeviceType);

        return controlloRamOK && controlloAPI;
    }
}
