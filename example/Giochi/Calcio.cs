/*
 * Builds the football prefab. It sets up a walled field with two goal triggers, a heavy ball, two
 * teams of three players, the match timer texts and two joysticks. The ControllerCalcio is added
 * after the teams, and the loop then links each team, goal and joystick to it by index. Each
 * joystick's keep and release events get persistent listeners that point to its team's
 * JoystickOnKeep and JoystickOnRelease. Squadra and Calciatore are local functions that build each
 * team and its players in that team's half.
 */
using CalveNor.TalviDex.Calcio;
using TMPro;
using UnityEditor.Events;
using UnityEngine;
using static Host.Costruttore;

namespace Host
{
    public static partial class Giochi
    {
        /// <summary>
        /// Calcio: il campo 16x10 con i muri, la "Palla" al centro, la squadra Rossa a sinistra e la Blu a destra (portiere,
        /// difensore e attaccante: "RossoAttaccante", "BluPortiere"...), le porte ("PortaRossa" a sinistra, "PortaBlu" a
        /// destra), i secondi della partita e i joystick delle squadre ("JoystickRosso" a sinistra, "JoystickBlu" a destra,
        /// alla stessa altezza: trascinare l'uno verso l'altro fa correre la squadra verso la porta avversaria).
        /// </summary>
        private static GameObject Calcio()
        {
            var radice = Frames.CreatePrefab("Calcio");
            // Creates a named child at (x, y) with z 0; Rettangolo and Calciatore both build on
            // it.
            GameObject Corpo(string nome, Transform padre, float x, float y)
            {
                var oggetto = Oggetto(nome, padre);
                oggetto.transform.localPosition = new Vector3(x, y, 0);
                return oggetto;
            }
            BoxCollider2D Rettangolo(string nome, Transform padre, float x, float y, float larghezza, float altezza)
            {
                var box = Corpo(nome, padre, x, y).AddComponent<BoxCollider2D>();
                box.size = new Vector2(larghezza, altezza);
                return box;
            }
            var campo = Oggetto("Campo", radice.transform).transform;
            // The top and bottom walls are 1 thick at y ±5.5, so their inner faces sit at ±5 and
            // leave a field 10 tall.
            foreach (var y in new[] { -5.5f, 5.5f }) Rettangolo("Muro", campo, 0, y, 18, 1);
            // The side walls have their centres at y ±3.75 and are 3.5 tall, so each covers 2 to
            // 5.5. This leaves a 4-unit opening between -2 and 2, matching the goals of height 4
            // at x ±9. Their inner faces at x ±8 give the width of 16.
            foreach (var x in new[] { -8.5f, 8.5f })
                foreach (var y in new[] { -3.75f, 3.75f }) Rettangolo("Muro", campo, x, y, 1, 3.5f);
            // Entries pair by index with squadre in the loop below.
            var porte = new[] { Rettangolo("PortaRossa", campo, -9, 0, 1, 4), Rettangolo("PortaBlu", campo, 9, 0, 1, 4) };

            var palla = Corpo("Palla", radice.transform, 0, 0);
            palla.tag = "Palla";
            palla.AddComponent<CircleCollider2D>().radius = 0.5f;
            var corpoPalla = palla.AddComponent<Rigidbody2D>();
            corpoPalla.gravityScale = 0;
            corpoPalla.mass = 1000; // il calcio d'inizio (un impulso a caso fino a 50) la muove appena
            // The drag of 0.2 makes the ball slow down on its own.
            corpoPalla.drag = 0.2f;
            var pallone = palla.AddComponent<PalloneCalcio>();
            pallone.mesh = Oggetto("MeshPalla", palla.transform).transform;
            pallone.ombra = Oggetto("OmbraPalla", palla.transform).transform;
            pallone.velocitaRotazione = 60;
            pallone.suonoImpatto = new[] { Suono("impatto") };
            pallone.suonoPalo = Suono("palo");

            // Index 0 is the Blu team on the right (lato 1) and index 1 is the Rosso team on the
            // left; both loops below rely on this order.
            var squadre = new[] { Squadra(Giocatore.Blu, 1), Squadra(Giocatore.Rosso, -1) };
            var secondi = Corpo("Secondi", radice.transform, 0, 4.5f);
            var tempo = Oggetto("Tempo", radice.transform);
            var supplementare = Oggetto("Supplementare", radice.transform);
            // Extra time is hidden at the start.
            supplementare.SetActive(false);
            var colori = secondi.AddComponent<TextColor>();
            colori.red = Color.red;
            colori.green = Color.green;
            var controlli = Canvas("Controlli", radice.transform);
            // Both joysticks sit at height 0. Blu is 350 to the right and Rosso is 350 to the
            // left, each on its own team's side.
            var joystickBlu = Joystick<JoystickMobile>("JoystickBlu", controlli, 0, 350);
            var joystickRosso = Joystick<JoystickMobile>("JoystickRosso", controlli, 0, -350);

            // Il controller per ultimo: i giocatori prendono la posizione iniziale prima che la partita li rimetta al loro posto
            var calcio = Oggetto("Partita", radice.transform).AddComponent<ControllerCalcio>();
            // The match lasts 30, set through tempoMatch below.
            calcio.palla = palla.transform;
            calcio.scrittaSecondi = secondi.AddComponent<TextMeshPro>();
            calcio.squadre = squadre;
            calcio.tempoMatch = 30;
            calcio.tempoMobileFoot = tempo;
            calcio.supplementareMobileFoot = supplementare;
            calcio.suonoFischio = Suono("fischio");
            calcio.suonoOvazione = Suono("ovazione");
            calcio.suonoTriploFischio = Suono("triploFischio");
            pallone.controller = calcio;
            for (int i = 0; i < 2; i++)
            {
                squadre[i].controller = calcio;
                var porta = porte[i].gameObject.AddComponent<PortaCalcio>();
                // The goals are made triggers, so the ball enters them instead of bouncing off.
                porte[i].isTrigger = true;
                porta.controller = calcio;
                porta.giocatore = squadre[i].giocatore;
                var joystick = i == 0 ? joystickBlu : joystickRosso;
                // New events are created before the listeners are added, so each joystick starts
                // with only its own team's handlers.
                joystick.eventoOnKeep = new UnityEventVector2();
                joystick.eventoOnRelease = new UnityEngine.Events.UnityEvent();
                // UnityEventTools comes from UnityEditor, so this builder works only in the
                // editor. The listener is stored in the event's persistent list and stays part of
                // the prefab.
                UnityEventTools.AddPersistentListener(joystick.eventoOnKeep, squadre[i].JoystickOnKeep);
                UnityEventTools.AddPersistentListener(joystick.eventoOnRelease, squadre[i].JoystickOnRelease);
            }
            // The local functions below the return are still in scope; they are used above it.
            return radice;

            // Una squadra: in porta, in difesa (in basso) e in attacco (davanti alla palla), nella metà campo del lato (-1 sinistra, 1 destra)
            SquadraCalcio Squadra(Giocatore giocatore, int lato)
            {
                // Gives the three players with x scaled by lato: for red (-1) the goalkeeper
                // stands at -7, the defender at -4.5 lower down at y -2.5, and the attacker at
                // -2.3.
                var squadra = Oggetto("Squadra" + giocatore, radice.transform).AddComponent<SquadraCalcio>();
                squadra.giocatore = giocatore;
                squadra.giocatoriSquadra = new[]
                {
                    Calciatore(squadra, GiocatoreCalcio.Ruolo.Portiere, 7 * lato, 0),
                    Calciatore(squadra, GiocatoreCalcio.Ruolo.Difensore, 4.5f * lato, -2.5f),
                    Calciatore(squadra, GiocatoreCalcio.Ruolo.Attaccante, 2.3f * lato, 0),
                };
                return squadra;
            }

            GiocatoreCalcio Calciatore(SquadraCalcio squadra, GiocatoreCalcio.Ruolo ruolo, float x, float y)
            {
                // The enum names are joined, so red's attacker becomes "RossoAttaccante".
                var oggetto = Corpo(squadra.giocatore.ToString() + ruolo, squadra.transform, x, y);
                // Only the goalkeeper is tagged.
                if (ruolo == GiocatoreCalcio.Ruolo.Portiere) oggetto.tag = "Portiere";
                var box = oggetto.AddComponent<BoxCollider2D>();
                // Each player is a 3 x 1.5 trigger on a kinematic body, so it is moved by code and
                // not pushed by the physics.
                box.size = new Vector2(3, 1.5f);
                box.isTrigger = true;
                oggetto.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
                var calciatore = oggetto.AddComponent<GiocatoreCalcio>();
                calciatore.ruolo = ruolo;
                calciatore.squadra = squadra;
                calciatore.velocitaCorsa = 10;
                calciatore.lerpRotazione = 10;
                calciatore.velocitaMassima = 6;
                calciatore.coloreRosso = Color.red;
                calciatore.coloreBlu = Color.blue;
                calciatore.mesh = Oggetto("Mesh", oggetto.transform).transform;
                calciatore.ombra = Oggetto("Ombra", oggetto.transform).transform;
                calciatore.animazione = calciatore.mesh.gameObject.AddComponent<Animation>();
                // The Animation gets three empty clips registered by name. The idle and run fields
                // then receive separate new clips that carry the matching names.
                foreach (var clip in new[] { "PlayerIdle", "PlayerDx", "PlayerSx" })
                    calciatore.animazione.AddClip(new AnimationClip { name = clip }, clip);
                calciatore.animazioneIdle = new AnimationClip { name = "PlayerIdle" };
                calciatore.animazioneCorsa = new AnimationClip { name = "PlayerDx" };
                calciatore.maglietta = Oggetto("Maglietta", calciatore.mesh).AddComponent<SpriteRenderer>();
                calciatore.scarpaDX = Oggetto("ScarpaDX", calciatore.mesh).AddComponent<SpriteRenderer>();
                calciatore.scarpaSX = Oggetto("ScarpaSX", calciatore.mesh).AddComponent<SpriteRenderer>();
                return calciatore;
            }
        }
    }
}
