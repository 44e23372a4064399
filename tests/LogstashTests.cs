/*
 * Checks the tracking events the game sends to a stub HTTP server that listens on the port and
 * path of the Tracking.Logstash setting and answers "ok". Each test starts that server, plays
 * through Programma, and then polls the received request bodies. It parses each body as JSON and
 * keeps only the events whose level_name is the game played here, so traffic from other test
 * processes on the same port is ignored. Fields are read back as text, and the tests check them
 * for a CPU match, for quitting a game, and for a relaunch on the same saved data.
 */
using System;
using System.Linq;
using System.Text.Json;
using Host;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Il tracking verso il server logstash: il server è stubs/LocalServer, avviato sulla porta dell'impostazione
    /// Tracking.Logstash; gli eventi di una partita arrivano come JSON coi campi che il codice mette. Anche le app di altri
    /// processi di test mandano i loro eventi a quella porta: si guardano solo quelli del gioco giocato qui
    /// </summary>
    public class LogstashTests : Mondo
    {
        private static LocalServer.Server AvviaServer()
        {
            // The port and route both come from the one URL the app posts to, so the stub receives
            // exactly the app's tracking calls.
            var indirizzo = new Uri(AppSetting.Local.Tracking.Logstash.value);
            return new LocalServer.Server(indirizzo.Port).Route(indirizzo.AbsolutePath, _ => "ok").Avvia();
        }

        // I frame girano finché arriva l'evento di quel gioco con l'azione data (al più 10 s): gli eventi ricevuti del gioco
        private static JsonElement[] EventiFino(LocalServer.Server server, string azione, string gioco)
        {
            JsonElement[] eventi = null;
            Frames.RunUntil(() =>
            {
                // Every received body is parsed again on each frame, under the list's lock, and a
                // body that is not valid JSON would make JsonDocument.Parse throw. Matched events
                // accumulate, so the array returned for "level_finished" also holds the earlier
                // "level_begin" of the same game.
                lock (server.Ricevute) eventi = server.Ricevute.Select(r => JsonDocument.Parse(r.Corpo).RootElement)
                    .Where(e => e.TryGetProperty("level_name", out var nome) && nome.GetString() == gioco).ToArray();
                // Returning true ends the frame loop early. If the action never arrives within 10
                // s, eventi holds what matched last, and the callers' First then throws.
                return eventi.Any(e => Campo(e, "action") == azione);
            }, 10f);
            return eventi;
        }

        /// <summary>
        /// JsonElement.ToString gives a string's value and a number's raw text, so session_count
        /// compares equal to "2" whether it was sent as a string or as a number.
        /// </summary>
        private static string Campo(JsonElement evento, string nome) => evento.GetProperty(nome).ToString();

        [Fact]
        public void UnaPartitaControLaCpuMandaInizioEFineCoiLoroCampi()
        {
            using var server = AvviaServer();
            Programma.Avvia();
            Programma.ScegliGioco("WhackAMole", Difficolta.Difficile);

            var eventi = EventiFino(server, "level_finished", "whackamole");

            var inizio = eventi.First(e => Campo(e, "action") == "level_begin");
            var fine = eventi.First(e => Campo(e, "action") == "level_finished");
            foreach (var evento in new[] { inizio, fine })
            {
                Assert.Equal(("cpu", "Difficile", "whackamole"), (Campo(evento, "play_type"), Campo(evento, "difficulty"), Campo(evento, "last_started_level")));
                Assert.True(evento.GetProperty("level_number").GetInt32() > 0);
                Assert.Equal(Application.identifier, Campo(evento, "app"));
            }
            Assert.True(inizio.GetProperty("menu_time").GetSingle() > 0);
            // GetSingle throws if the field is not numeric, so these checks also require menu_time
            // and play_time to be sent as numbers.
            Assert.True(fine.GetProperty("play_time").GetSingle() > 1);
        }

        [Fact]
        public void UscireDalGiocoLoDaPerAbbandonatoUnaVoltaSola()
        {
            using var server = AvviaServer();
            Programma.Avvia();
            Programma.ScegliGioco("Tris", null);
            Frames.Run(2f);
            // Esci is tapped twice, and the assertions below require exactly one level_quit, so
            // the second tap must not report the quit again.
            Passi.Tap(Passi.Trova("Esci"));
            Passi.Tap(Passi.Trova("Esci"));

            var eventi = EventiFino(server, "level_quit", "tris");

            var uscite = eventi.Where(e => Campo(e, "action") == "level_quit").ToArray();
            Assert.Single(uscite);
            Assert.Equal("2p", Campo(uscite[0], "play_type"));
            Assert.DoesNotContain(eventi, e => Campo(e, "action") == "level_finished");
        }

        [Fact]
        public void IlSecondoAvvioContaDueSessioniEIGiochiGiaGiocatiTengonoIlLoroNumero()
        {
            using var server = AvviaServer();
            Programma.Avvia();
            Programma.ScegliGioco("Tris", null);
            // Waiting for Tris's level_begin makes sure that first game is recorded before the
            // relaunch.
            EventiFino(server, "level_begin", "tris");
            NuovoAvvio();
            // After the clear, only events sent after the second launch are examined.
            lock (server.Ricevute) server.Ricevute.Clear();
            Programma.Avvia();
            Programma.ScegliGioco("WhackAMole", null);

            var inizio = EventiFino(server, "level_begin", "whackamole").First(e => Campo(e, "action") == "level_begin");
            // WhackAMole is the second game ever started on these saved preferences, so its
            // level_number must be 2 even across the relaunch.
            Assert.Equal(2, inizio.GetProperty("level_number").GetInt32());
            lock (server.Ricevute) Assert.Contains(server.Ricevute.Select(r => JsonDocument.Parse(r.Corpo).RootElement),
                e => Campo(e, "action") == "start_session" && Campo(e, "session_count") == "2");
        }
    }
}
