using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Host
{
    /// <summary>
    /// I passi di un giocatore: solo input del dispositivo, su oggetti trovati per nome.
    ///   tap NOME | press NOME | release | hold NOME SECONDI | drag NOME NOME2 | key TASTO | wait SECONDI | type CAMPO TESTO
    ///   | background SECONDI (l'app va in background e torna)
    /// Su un oggetto del mondo il dito va al suo punto sullo schermo; su un oggetto UI l'EventSystem riceve gli eventi del puntatore.
    /// </summary>
    public static class Passi
    {
        private static GameObject premuto;

        public static void Esegui(string[] passi)
        {
            for (int i = 0; i < passi.Length; i++)
            {
                string passo = passi[i];
                switch (passo)
                {
                    case "tap": Tap(Trova(passi[++i])); break;
                    case "press": Premi(Trova(passi[++i])); break;
                    case "release": Rilascia(); break;
                    case "hold":
                        Premi(Trova(passi[++i]));
                        Frames.Run(Numero(passi[++i]));
                        Rilascia();
                        break;
                    case "drag": Trascina(Trova(passi[++i]), Trova(passi[++i])); break;
                    case "key":
                        var tasto = Enum.Parse<KeyCode>(passi[++i], true);
                        Input.SetKey(tasto, true);
                        Frames.Step();
                        Input.SetKey(tasto, false);
                        Frames.Step();
                        break;
                    case "wait": Frames.Run(Numero(passi[++i])); break;
                    case "type": Scrivi(Trova(passi[++i]), passi[++i]); break;
                    case "background":
                        Frames.Pause(true);
                        Frames.Run(Numero(passi[++i]));
                        Frames.Pause(false);
                        Frames.Step();
                        break;
                    default: throw new ArgumentException("Passo sconosciuto: " + passo);
                }
            }
        }

        public static void Tap(GameObject oggetto)
        {
            Premi(oggetto);
            Frames.Step();
            Rilascia();
        }

        /// <summary>
        /// Tocca il campo di testo e ci scrive con la tastiera del telefono
        /// </summary>
        public static void Scrivi(GameObject campo, string testo)
        {
            Tap(campo);
            campo.GetComponent<TMPro.TMP_InputField>().text = testo;
            Frames.Step();
        }

        public static void Premi(GameObject oggetto)
        {
            premuto = oggetto;
            if (IsUI(oggetto)) EventSystem.current.SimulatePointer(oggetto, "down");
            else Input.SetTouch(0, PuntoSchermo(oggetto), TouchPhase.Began);
            Frames.Step();
        }

        public static void Rilascia()
        {
            if (premuto != null && IsUI(premuto)) EventSystem.current.SimulatePointer(premuto, "up");
            else Input.SetTouch(0, premuto != null ? PuntoSchermo(premuto) : Vector2.zero, TouchPhase.Ended);
            premuto = null;
            Frames.Step();
            Frames.Step();
        }

        public static void Trascina(GameObject da, GameObject a)
        {
            const int passiTrascinamento = 10;
            Premi(da);
            Vector2 inizio = PuntoSchermo(da), fine = PuntoSchermo(a);
            for (int k = 1; k <= passiTrascinamento; k++)
            {
                var punto = Vector2.Lerp(inizio, fine, k / (float)passiTrascinamento);
                if (IsUI(da)) EventSystem.current.SimulatePointer(da, "drag", punto);
                else Input.SetTouch(0, punto, TouchPhase.Moved);
                Frames.Step();
            }
            if (IsUI(da)) EventSystem.current.SimulatePointer(da, "up", fine);
            else Input.SetTouch(0, fine, TouchPhase.Ended);
            premuto = null;
            Frames.Step();
            Frames.Step();
        }

        /// <summary>
        /// L'oggetto attivo con quel nome (o con quel percorso, "Padre/Figlio")
        /// </summary>
        public static GameObject Trova(string nome)
        {
            var oggetto = GameObject.Find(nome)
                ?? UnityEngine.Object.FindObjectsOfType<Transform>().Select(t => t.gameObject)
                    .FirstOrDefault(g => g.activeInHierarchy && string.Equals(g.name, nome, StringComparison.OrdinalIgnoreCase));
            if (oggetto == null) throw new ArgumentException("Oggetto non trovato: " + nome);
            return oggetto;
        }

        private static bool IsUI(GameObject oggetto) => oggetto.transform is RectTransform;

        private static Vector2 PuntoSchermo(GameObject oggetto) => EventSystem.ScreenPointOf(oggetto);

        private static float Numero(string testo) => float.Parse(testo, CultureInfo.InvariantCulture);
    }
}
