using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Text.Json.Serialization;
using SKUnityToolkit.SerializableDictionary.Runtime;
using UnityEngine;

/// <summary>
/// Impostazioni dell'app (pubblicità, audio, acquisti) lette una volta dal file AppSetting.json spedito insieme al codice,
/// più i dati del profilo corrente (sessioni, numeri di tracking dei livelli).
/// </summary>
public static class AppSetting
{
    /// <summary>
    /// Read from AppContext.BaseDirectory on first access to Instance; if the file is missing,
    /// File.ReadAllText throws there.
    /// </summary>
    public const string NOME_FILE = "AppSetting.json";
    private const string CHIAVE_PRIMA_INSTALLAZIONE = "first_installation_time";
    private const string CHIAVE_PROFILO = "profilo_corrente";
    /// <summary>
    /// IncludeFields is needed because the profile data are public fields; without it they would
    /// not be written or read.
    /// </summary>
    private static readonly JsonSerializerOptions OPZIONI_PROFILO = new JsonSerializerOptions { IncludeFields = true };

    private static Impostazioni impostazioni;
    private static Profilo profiloCorrente;

    /// <summary>
    /// Le impostazioni del file (caricate alla prima richiesta)
    /// </summary>
    public static Impostazioni Instance
    {
        get
        {
            // Loaded lazily without a lock. If loading throws, nothing is stored, so the next
            // access tries again.
            if (impostazioni == null) impostazioni = Carica();
            return impostazioni;
        }
    }

    public static Impostazioni.Locali Local => Instance.Local;

    /// <summary>
    /// Il profilo dell'utente che sta giocando: resta nei PlayerPrefs tra un avvio e l'altro, letto una volta ad avvio
    /// (e questo avvio vi si conta come una sessione in più per il prossimo)
    /// </summary>
    public static Profilo CurrentUser
    {
        get
        {
            if (profiloCorrente == null)
            {
                // Runs once per launch. A fresh install starts from a new Profilo with default
                // values.
                profiloCorrente = PlayerPrefs.HasKey(CHIAVE_PROFILO) ? JsonSerializer.Deserialize<Profilo>(PlayerPrefs.GetString(CHIAVE_PROFILO), OPZIONI_PROFILO) : new Profilo();
                // Saving right away stores this launch as one more previous session for the next
                // launch.
                SalvaProfilo();
            }
            return profiloCorrente;
        }
    }

    /// <summary>
    /// Salva il profilo come lo troverà il prossimo avvio: con questa sessione tra le precedenti
    /// </summary>
    private static void SalvaProfilo()
    {
        // The count goes up only in the saved JSON and is then restored. In memory it stays the
        // count before this launch; stored it is one more (3 in memory, 4 saved). Later saves,
        // such as from TrackingLevelNumber, rewrite the same 4 rather than adding again.
        var sessioni = profiloCorrente.Local.PreviousSessionCountOnEnterGame;
        sessioni.value++;
        PlayerPrefs.SetString(CHIAVE_PROFILO, JsonSerializer.Serialize(profiloCorrente, OPZIONI_PROFILO));
        sessioni.value--;
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Il profilo mostrato dall'interfaccia: è quello dell'utente corrente
    /// </summary>
    public static Profilo CurrentUI => CurrentUser;

    /// <summary>
    /// Vero se le impostazioni sono attive e il valore richiesto è vero
    /// </summary>
    public static bool IsEnabled(bool valore)
    {
        // When Enabled is false, every flag checked here reads as false whatever its own value.
        return Instance.Enabled && valore;
    }

    private static Impostazioni Carica()
    {
        var percorso = Path.Combine(AppContext.BaseDirectory, NOME_FILE);
        // Enums are read as their names, and fields as well as properties are filled.
        var opzioni = new JsonSerializerOptions { IncludeFields = true };
        opzioni.Converters.Add(new JsonStringEnumConverter());
        return JsonSerializer.Deserialize<Impostazioni>(File.ReadAllText(percorso), opzioni);
    }

    [Serializable]
    public class Impostazioni
    {
        public bool Enabled;
        public Locali Local = new Locali();

        /// <summary>
        /// Il momento della prima accensione dell'app su questo dispositivo (salvato la prima volta che viene chiesto)
        /// </summary>
        public DateTime FirstInstallationTime
        {
            get
            {
                if (!PlayerPrefs.HasKey(CHIAVE_PRIMA_INSTALLAZIONE))
                {
                    // Written only the first time, as UTC ticks. Later calls parse the stored
                    // text, so a non-numeric value would make long.Parse throw.
                    PlayerPrefs.SetString(CHIAVE_PRIMA_INSTALLAZIONE, DateTime.UtcNow.Ticks.ToString());
                    PlayerPrefs.Save();
                }
                return new DateTime(long.Parse(PlayerPrefs.GetString(CHIAVE_PRIMA_INSTALLAZIONE)), DateTimeKind.Utc);
            }
        }

        [Serializable]
        public class Locali
        {
            public ImpostazioniAds Ads = new ImpostazioniAds();
            public ImpostazioniAudio Audio = new ImpostazioniAudio();
            public ImpostazioniAcquisti Purchases = new ImpostazioniAcquisti();
            public ImpostazioniVoti Rating = new ImpostazioniVoti();
            public ImpostazioniSuggerimenti Suggestions = new ImpostazioniSuggerimenti();
            public ImpostazioniMoreGames MoreGames = new ImpostazioniMoreGames();
            public ImpostazioniTracking Tracking = new ImpostazioniTracking();

            /// <summary>
            /// Il numero di tracking del livello: il primo livello giocato è 1, il successivo nuovo 2 e così via
            /// </summary>
            public int TrackingLevelNumber(string chiaveLivello)
            {
                var mappa = CurrentUI.Local.TrackingLevelNumberMap;
                // The map is created on first use when the stored value is null.
                if (mappa.value == null) mappa.value = new SerializableDictionaryStringInt();

                if (!mappa.value.TryGetValue(chiaveLivello, out var numero))
                {
                    // Numbers are Count + 1, so they run 1, 2, 3… in first-play order while no
                    // entry is removed. With three levels stored, a new key gets 4. The profile is
                    // saved at once so the number survives a restart.
                    numero = mappa.value.Count + 1;
                    mappa.value[chiaveLivello] = numero;
                    SalvaProfilo();
                }
                return numero;
            }
        }

        [Serializable]
        public class ImpostazioniAds
        {
            public SettingValue<bool> MaxEnabled = new SettingValue<bool>();
            public SettingValue<bool> Banner = new SettingValue<bool>();
            public SettingValue<bool> BannerShowOnResolveGame = new SettingValue<bool>();
            public SettingValue<bool> Interstitial = new SettingValue<bool>();
            /// <summary>
            /// Starts as an empty list, so no network is enabled unless the file lists one.
            /// </summary>
            public SettingValue<List<AdsNetwork>> EnabledAdsNetworks = new SettingValue<List<AdsNetwork>>(new List<AdsNetwork>());
            public SettingValue<bool> HouseAdInterstitial = new SettingValue<bool>();
            public SettingValue<bool> ShowLoadingAdEnabled = new SettingValue<bool>();
            public SettingValue<bool> CommonShowOnQueue = new SettingValue<bool>();
            public SettingValue<string> InterstitialPosizionamentoAdAppStart = new SettingValue<string>();
            public SettingValue<float> AggregatorInterstitialFetchIn = new SettingValue<float>();
            public SettingValue<float> AggregatorInterstitialShowTimeout = new SettingValue<float>();
            public SettingValue<float> AggregatorInterstitialHideTimeout = new SettingValue<float>();
            public SettingValue<bool> AggregatorInterstitialShowed = new SettingValue<bool>();
            public SettingValue<float> AggregatorOttInterstitialHideTimeout = new SettingValue<float>();
            public SettingValue<bool> AggregatorOttInterstitialShowed = new SettingValue<bool>();
        }

        [Serializable]
        public class ImpostazioniAudio
        {
            /// <summary>
            /// Volumes default to full (1) when the file omits them.
            /// </summary>
            public SettingValue<float> MasterVolume = new SettingValue<float>(1f);
            public SettingValue<float> SfxVolume = new SettingValue<float>(1f);
            public SettingValue<float> MusicVolume = new SettingValue<float>(1f);
        }

        [Serializable]
        public class ImpostazioniAcquisti
        {
            public SettingValue<int> PremiumGamesThreshold = new SettingValue<int>();
        }

        [Serializable]
        public class ImpostazioniVoti
        {
            /// <summary>
            /// L'indirizzo del server che raccoglie i voti dati all'app (RatingManager.SendRate)
            /// </summary>
            public SettingValue<string> Server = new SettingValue<string>();
        }

        [Serializable]
        public class ImpostazioniSuggerimenti
        {
            /// <summary>
            /// L'indirizzo del server che raccoglie i suggerimenti scritti dai giocatori (Manager.CreaInput)
            /// </summary>
            public SettingValue<string> Server = new SettingValue<string>();
        }

        [Serializable]
        public class ImpostazioniMoreGames
        {
            /// <summary>
            /// L'indirizzo del server dello studio: le immagini e i video dei suoi giochi, i contatori dei download
            /// </summary>
            public SettingValue<string> Server = new SettingValue<string>();
        }

        [Serializable]
        public class ImpostazioniTracking
        {
            /// <summary>
            /// L'indirizzo del server logstash che riceve gli eventi di tracking (SharedLogstashTracking)
            /// </summary>
            public SettingValue<string> Logstash = new SettingValue<string>();
        }
    }

    /// <summary>
    /// I dati del profilo di chi gioca
    /// </summary>
    public class Profilo
    {
        public DatiProfilo Local = new DatiProfilo();

        public class DatiProfilo
        {
            public SettingValue<int> PreviousSessionCountOnEnterGame = new SettingValue<int>();
            public SettingValue<SerializableDictionaryStringInt> TrackingLevelNumberMap = new SettingValue<SerializableDictionaryStringInt>();
        }
    }
}
