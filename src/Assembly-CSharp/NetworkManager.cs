using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// Il gestore delle richieste di rete di chi scarica contenuti (video, valori da internet)
/// </summary>
public class NetworkManager : MonoBehaviour
{
    private const string CHIAVE_DEVICE_ID = "device_id";

    private UnityEventStringa callbackSuccesso;
    private UnityEventStringa callbackFallimento;
    private Coroutine richiestaText;

    /// <summary>
    /// Il numero di questa installazione, dato a caso la prima volta che viene chiesto e tenuto nei PlayerPrefs
    /// </summary>
    public int device_id
    {
        get
        {
            if (!PlayerPrefs.HasKey(CHIAVE_DEVICE_ID))
            {
                PlayerPrefs.SetInt(CHIAVE_DEVICE_ID, Guid.NewGuid().GetHashCode() & int.MaxValue);
                PlayerPrefs.Save();
            }
            return PlayerPrefs.GetInt(CHIAVE_DEVICE_ID);
        }
    }

    /// <summary>
    /// Un gestore nuovo, su un oggetto tutto suo
    /// </summary>
    public static NetworkManager CreaIstanzaNuova()
    {
        return new GameObject(nameof(NetworkManager)).AddComponent<NetworkManager>();
    }

    /// <summary>
    /// Chi riceve il testo scaricato
    /// </summary>
    public void Initialize(UnityEventStringa callbackSuccesso)
    {
        this.callbackSuccesso = callbackSuccesso;
    }

    /// <summary>
    /// Chi riceve l'errore quando lo scaricamento fallisce (la configurazione è quella della pagina web di riserva)
    /// </summary>
    public void SetBackup(ConfigurazioneBackupWebView configurazione, UnityEventStringa callbackFallimento)
    {
        this.callbackFallimento = callbackFallimento;
    }

    /// <summary>
    /// Scarica il file di testo all'indirizzo e lo passa al callback di successo, o l'errore a quello di fallimento
    /// </summary>
    public void EsecuzioneAsichronaFileTXT(string url)
    {
        Start_UriRichiestaString_Text(url, UntiyWebRequestText.RequestType.GET, testo => callbackSuccesso?.Invoke(testo),
            errore => callbackFallimento?.Invoke(errore));
    }

    /// <summary>
    /// Ferma la richiesta di testo in corso
    /// </summary>
    public void ResetUnityWebRequestText()
    {
        if (richiestaText != null) StopCoroutine(richiestaText);
        richiestaText = null;
    }

    /// <summary>
    /// Manda la richiesta all'indirizzo e passa il testo della risposta al callback; senza risposta lo dice il log
    /// </summary>
    public void Start_UriRichiestaString_Text(string url, UntiyWebRequestText.RequestType tipo, Action<string> callback,
        Action<string> callbackErrore = null)
    {
        ResetUnityWebRequestText();
        richiestaText = StartCoroutine(Richiesta());

        IEnumerator Richiesta()
        {
            UnityWebRequest richiesta = UnityWebRequest.Get(url);
            yield return richiesta.SendWebRequest();
            richiestaText = null;
            if (richiesta.result == UnityWebRequest.Result.Success)
                callback?.Invoke(richiesta.downloadHandler.text);
            else
            {
                Debug.Log("[NetworkManager] " + url + ": " + richiesta.error);
                callbackErrore?.Invoke(richiesta.error);
            }
        }
    }
}

/// <summary>
/// Le richieste di testo del NetworkManager
/// </summary>
public class UntiyWebRequestText
{
    public enum RequestType { GET }
}

/// <summary>
/// Che cosa fa la pagina web di riserva quando un contenuto non si scarica
/// </summary>
public enum ConfigurazioneBackupWebView { tornaAllaHomeLocale }
