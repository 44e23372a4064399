using System;
using System.Collections;
using System.Reflection;
using CalveNor.Shared.Models;
using CalveNor.TalviDex.Model;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

// Il mondo di Unity (oggetti, tempo, input) è uno solo: i test non girano in parallelo.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// Base dei test: un mondo vuoto, con PlayerPrefs in una cartella temporanea.
    /// </summary>
    public abstract class Mondo : IDisposable
    {
        protected Mondo()
        {
            // Each test gets its own folder, so saved prefs never carry over between tests.
            Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "talvidex-test-" + Guid.NewGuid().ToString("N"));
            // Le impostazioni dell'app si rileggono dal file: il Controller ne cambia alcune (l'attesa dell'interstitial) durante un test
            typeof(AppSetting).GetField("impostazioni", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            NuovoAvvio();
        }

        /// <summary>
        /// Un nuovo avvio dell'app sugli stessi PlayerPrefs: il mondo si svuota e i progressi si ricaricano dal disco
        /// </summary>
        protected static void NuovoAvvio()
        {
            // The static caches are cleared so that the next request reloads the user, highscores
            // and level progress from disk.
            Frames.Reset();
            foreach (var (tipo, campo) in new[] { (typeof(GameUser), "gameUserByStorageId"), (typeof(TemporalHighscores), "temporalHighscoresByStorageId") })
                ((IDictionary)tipo.GetField(campo, BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).Clear();
            typeof(CalveNor.TalviDex.TapMatch.Levels.Model.LevelProgress).GetField("levelProgressesByLevelNumber", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            // Registers the scenes again on the emptied world.
            Host.Scene.Registra();
            DimenticaIModelli();
        }

        /// <summary>
        /// Come un nuovo avvio dell'app: l'utente, la valutazione e il profilo si ricaricano dai PlayerPrefs alla prima richiesta
        /// </summary>
        protected static void DimenticaIModelli()
        {
            typeof(CalveNor.Shared.Models.SKUT).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            typeof(CalveNor.TalviDex.Models.RateApp).GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            typeof(AppSetting).GetField("profiloCorrente", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        }

        public void Dispose()
        {
            // The world is reset first, then the whole folder is removed recursively.
            Frames.Reset();
            if (Directory.Exists(Application.persistentDataPath)) Directory.Delete(Application.persistentDataPath, true);
        }
    }
}
