using System;
using UnityEngine;

public class ValutaApp : Singleton<ValutaApp>
{
    [System.Serializable]
    public class ParametriMail
    {
        public string mail;
        public string oggetto;
        public string messaggio;
    }

    [Header("Memorizzare nei player prefs se è stato richiesto di valutare?")]
    [Tooltip("Link al sito dello store, come https://apps.apple.com/it/app/nome-app/id0000000000?l=en")] public string linkAppStoreIOS;
    [Tooltip("Link al sito dello store, come https://play.google.com/store/apps/details?id=com.CybeBex.TuaApp")] public string linkPlayStoreAndroid;
    [Tooltip("Destinario e testo per le mail di richiesta di miglioramento.")] public ParametriMail parametriMail;
    [Tooltip("Numero di accensioni dopo le quali mostrare la richiesta di valutazione.")][Header("Mostra primo di richiesta dopo")] public int accensioniNecessarie = 13;
    [Tooltip("Oppure trascorsi questi giorni.")] public int giorniNecessari = 30;
    [Tooltip("Si apre questa finestra per richiedere la valutazione.")][Header("Prompt di richiesta")] public GameObject finestraValutazione;

    [Space(10)]
    [ButtonInspector("CancellaSalvataggio")]
    [SerializeField] private bool inspector_bottone_54;


    [SerializeField][ButtonInspector("CancellaSalvataggio")] private bool inspector_bottone_s54;
    private void CancellaSalvataggio()
    {
        PlayerPrefs.DeleteKey("accensioni");
        PlayerPrefs.DeleteKey("dataPrimoAccesso");
        PlayerPrefs.DeleteKey("promptMostratoInQuestaSessione");
        PlayerPrefs.DeleteKey("valutazioneRichiesta");
    }

    internal bool shouldShow => !PlayerPrefs.HasKey("valutazioneRichiesta") && !promptMostratoInQuestaSessione;

    private int accensioni;
    private long dataPrimoAccesso;
    private bool promptMostratoInQuestaSessione;

    void Start()
    {
        accensioni = PlayerPrefs.GetInt("accensioni", 0);
        dataPrimoAccesso = (long)PlayerPrefs.GetFloat("dataPrimoAccesso", 0);
        accensioni += 1;
        PlayerPrefs.SetInt("accensioni", accensioni);
        PlayerPrefs.DeleteKey("promptMostratoInQuestaSessione");

        if (dataPrimoAccesso == 0)
        {
            dataPrimoAccesso = Convert.ToInt64((DateTime.Now.Subtract(new DateTime(1970, 1, 1)).TotalSeconds));
            PlayerPrefs.SetFloat("dataPrimoAccesso", dataPrimoAccesso);
        }

    }

    private void ApriMarket()
    {
#if UNITY_IOS
        Application.OpenURL(linkAppStoreIOS);
#elif UNITY_ANDROID
        Application.OpenURL(linkPlayStoreAndroid);
#endif
    }

    public bool ChiediValutazione()
    {
        int accensioni = PlayerPrefs.GetInt("accensioni", 0);
        long dataPrimoAccesso = (long)PlayerPrefs.GetFloat("dataPrimoAccesso", 0);
        int giorniTrascorsi = (int)((DateTime.Now.Subtract(DateTime.UnixEpoch).TotalDays) - ((double)dataPrimoAccesso / 86400.0) % DateTime.Now.Ticks);

        bool promptMostratoInQuestaSessione = PlayerPrefs.GetInt("promptMostratoInQuestaSessione", 0) == 1 ? true : false;
        bool valutazioneRichiesta = PlayerPrefs.GetInt("valutazioneRichiesta", 0) == 1 ? true : false;

        if (promptMostratoInQuestaSessione == false && valutazioneRichiesta == false && (accensioni >= accensioniNecessarie || giorniTrascorsi >= giorniNecessari))
        {
            MostraPrompt();
            return true;
        }
        return false;

    }

    public void ValutaYes()
    {
        ApriMarket();
        PlayerPrefs.SetInt("valutazioneRichiesta", 1);
    }

    public void ValutaNo()
    {
        PlayerPrefs.SetInt("valutazioneRichiesta", 1);
    }
    public void ValutaDopo()
    {
        PlayerPrefs.SetInt("accensioni", 0);
    }

    public void SpedisciMail()
    {
#if UNITY_IOS

        Application.OpenURL($"mailto:{parametriMail.mail}?subject={Uri.EscapeDataString(parametriMail.oggetto ?? string.Empty)}&body={Uri.EscapeDataString(parametriMail.messaggio ?? string.Empty)}");
#elif UNITY_ANDROID

        var escapedSubject = Uri.EscapeDataString(parametriMail.oggetto);
        var escapedBody = Uri.EscapeDataString(parametriMail.messaggio);
        Application.OpenURL("mailto:" + parametriMail.mail + "?subject=" + escapedSubject + "&body=" + escapedBody);
#endif
    }

    private void MostraPrompt()
    {
        promptMostratoInQuestaSessione = true;
        PlayerPrefs.SetInt("promptMostratoInQuestaSessione", 1);
        finestraValutazione.SetActive(true);
    }
}
