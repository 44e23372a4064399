/*
 * Downloads a text value from urlValoreDaScaricare through a newly created NetworkManager when the
 * scene starts, when the component is enabled, or from the inspector button. The result goes to
 * the success event, and the failure event is set up as the backup.
 */
using UnityEngine;

public class ScaricaValoreInternet : MonoBehaviour
{
    [Tooltip("@P qui default scarica anche in chiaro " + U.ALIAS_CONTENUTI_CHIARI_SU_INTERNET)]
    public string urlValoreDaScaricare;
    [Tooltip("Scarica appena la scena parte")]
    public bool onStart;
    [Tooltip("Scarica appena il componente viene abilitato")]
    public bool onEnable;
    public UnityEventStringa callbackSuccesso;
    public UnityEventStringa callbackFallimento;
    [ButtonInspector(nameof(ScaricaValore))][SerializeField]
    private bool inspector_bottone_14;
    private NetworkManager networkManager;

    private void Start()
    {
        if(onStart == true)
        {
            ScaricaValore();
        }
    }

    private void OnEnable()
    {
        if(onEnable == true)
        {
            ScaricaValore();
        }
    }

    public void ScaricaValore()
    {
        // Each call creates a new manager instance and overwrites the stored reference.
        networkManager = NetworkManager.CreaIstanzaNuova();
        networkManager.Initialize(callbackSuccesso);
        // An empty backup button name on the failure event is filled with a default label before
        // the backup is configured.
        if(string.IsNullOrEmpty(callbackFallimento.NomePulsanteBackup) == true)
        {
            callbackFallimento.NomePulsanteBackup = "Riprova";
        }
        networkManager.SetBackup(ConfigurazioneBackupWebView.tornaAllaHomeLocale, callbackFallimento);
        networkManager.EsecuzioneAsichronaFileTXT(urlValoreDaScaricare);
    }
}
