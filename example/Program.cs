using System;
using System.Globalization;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Host
{
    /// <summary>
    /// L'host: fa la parte di Unity. Registra le scene (costruite in codice), carica la prima, fa girare i frame
    /// e passa al gioco l'input dei passi dati sulla riga di comando.
    ///   dotnet run --project example                      avvia l'app
    ///   dotnet run --project example -- GIOCO [passi...]   poi gioca i passi (vedi Passi)
    /// </summary>
    public static class Programma
    {
        public static int Main(string[] args)
        {
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
            Avvia();
            Console.WriteLine($"Frame: {Time.frameCount}, tempo: {Time.time:0.00} s, scena: {SceneManager.GetActiveScene().name}");
            if (args.Length > 0)
            {
                Passi.Esegui(args[1..]);
                Console.WriteLine($"Frame: {Time.frameCount}, tempo: {Time.time:0.00} s");
            }
            return 0;
        }

        /// <summary>
        /// Registra le scene e carica la prima ("Loader"), come Unity all'avvio, poi fa girare i frame del caricamento.
        /// </summary>
        public static void Avvia()
        {
            Scene.Registra();
            SceneManager.LoadScene(Scene.Loader);
            Frames.Run(1f);
        }
    }
}
