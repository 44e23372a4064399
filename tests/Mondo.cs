using System;
using System.IO;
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
            Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "talvidex-test-" + Guid.NewGuid().ToString("N"));
            Frames.Reset();
            Host.Scene.Registra();
        }

        public void Dispose()
        {
            Frames.Reset();
            if (Directory.Exists(Application.persistentDataPath)) Directory.Delete(Application.persistentDataPath, true);
        }
    }
}
