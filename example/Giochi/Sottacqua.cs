using System.Collections.Generic;
using CalveNor.TalviDex.Sottacqua;
using UnityEditor.Events;
using UnityEngine;
using static Host.Costruttore;

namespace Host
{
    public static partial class Giochi
    {
        /// <summary>
        /// Sottacqua: la "Telecamera" che scorre a destra col suo "BordoSinistro", "PesceRosso" (sotto) e "PesceBlu" (sopra)
        /// al centro, i joystick "JoystickRosso" (in basso) e "JoystickBlu" (in alto) coi punti "Nord", "NordEst", "Est",
        /// "SudEst", "Sud" (per esempio "EstRosso") dove portare il dito, e i blocchi da istanziare: coralli (tag "Corallo"),
        /// piranha che fanno su e giù (tag "Pirana") e i checkpoint nel varco (tag "Checkpoint") che la CPU segue.
        /// </summary>
        private static GameObject Sottacqua()
        {
            var radice = Frames.CreatePrefab("Sottacqua");
            GameObject Punto(string nome, Transform padre, float x, float y, string tag = null)
            {
                var punto = Oggetto(nome, padre);
                punto.transform.localPosition = new Vector3(x, y, 0);
                punto.tag = tag;
                return punto;
            }
            var telecamera = Oggetto("Telecamera", radice.transform);
            var controlli = Canvas("Controlli", radice.transform);

            // I componenti dopo la gerarchia, come in un prefab
            var controller = radice.AddComponent<ControllerSottacqua>();
            // Un round solo: il pesce rimasto indietro o senza vita perde la partita
            controller.punteggioPerVincere = 1;
            controller.vitaMassima = 3;
            controller.distanzaBlocchi = 7;
            controller.numeroBlocchiConsecutiviDaCreare = 3;
            controller.secondiPerDifficoltaMassima = 60;
            controller.intervalloVelocitaCamera = new Vector2(0.6f, 2.5f);
            controller.curvaVelocitaCamera = AnimationCurve.Linear(0, 0, 1, 1);
            (controller.frequenzaControlloCPUEasy, controller.frequenzaControlloCPUMedium, controller.frequenzaControlloCPUHard) = (1.5f, 4f, 10f);
            controller.containerCamera = telecamera.transform;
            controller.posizioneBordoSinistro = Punto("BordoSinistro", telecamera.transform, -4.5f, 0).transform;
            controller.shakerCamera = Oggetto("Scuotitore", telecamera.transform).AddComponent<Shaker>();
            controller.shakerCamera.usaVolumi = false;
            controller.shakerCamera.listaOneShot = new List<OneShotShake>();
            controller.containerBlocchi = Oggetto("Blocchi", radice.transform).transform;
            controller.spawnerBlocchi = new Vector3(6, 0, 0);
            // Facili: un corallo dall'alto o dal basso; medi: un piranha che attraversa il passaggio; difficili: due coralli e il varco stretto
            controller.prefabBlocchiFacili = new[] { Blocco("CoralloAlto", (0, 1.5f, 4f)), Blocco("CoralloBasso", (0, -1.5f, 4f)) };
            controller.prefabBlocchiMedi = new[] { Blocco("Pirana", (0, 3.5f, 2f)) };
            controller.prefabBlocchiDifficili = new[] { Blocco("Varco", (0, 2.2f, 3f), (0, -2.2f, 3f)) };
            controller.pesceRosso = Pesce(Giocatore.Rosso, -1f, -750, Color.red);
            controller.pesceBlu = Pesce(Giocatore.Blu, 1f, 750, Color.blue);
            return radice;

            // Un blocco coi suoi coralli (x, y, altezza): il varco libero ha tre checkpoint; il blocco "Pirana" ha un
            // piranha che fa su e giù tra -2.5 e 2.5
            GameObject Blocco(string nome, params (float x, float y, float altezza)[] coralli)
            {
                var blocco = Frames.CreatePrefab("Blocco" + nome);
                foreach (var (x, y, altezza) in coralli)
                    Punto("Corallo", blocco.transform, x, y, "Corallo").AddComponent<BoxCollider2D>().size = new Vector2(1, altezza);
                float varco = coralli.Length == 2 ? 0 : coralli[0].y > 0 ? -1.8f : 1.8f;
                foreach (var x in new[] { -2f, 0, 2f }) Punto("Checkpoint", blocco.transform, x, varco, "Checkpoint");
                if (nome != "Pirana") return blocco;
                var pirana = Punto("Pirana", blocco.transform, 2, -2.5f, "Pirana");
                pirana.AddComponent<CircleCollider2D>().radius = 0.4f;
                var muovi = pirana.AddComponent<Muovi>();
                muovi.isLocale = true;
                muovi.vettoreMovimento = new Vector3(0, 5, 0);
                muovi.velocita = 0.4f;
                muovi.curva = new AnimationCurve(new Keyframe(0, 0), new Keyframe(0.5f, 1), new Keyframe(1, 0));
                muovi.eventiAnimazione = new EventoAnimazione[0];
                return blocco;
            }

            PesceSottacqua Pesce(Giocatore giocatore, float y, float yJoystick, Color colore)
            {
                var oggetto = Punto("Pesce" + giocatore, radice.transform, 0, y);
                var corpo = Oggetto("Corpo", oggetto.transform);
                var coda = Oggetto("Coda", corpo.transform);
                var joystick = Joystick<JoystickMobile>("Joystick" + giocatore, controlli, yJoystick);
                foreach (var (verso, x, yVerso) in new[] { ("Nord", 0, 1), ("NordEst", 1, 1), ("Est", 1, 0), ("SudEst", 1, -1), ("Sud", 0, -1) })
                    ((RectTransform)OggettoUI(verso + giocatore, joystick.transform).transform).anchoredPosition = new Vector2(x * 150, yVerso * 150);

                var rigid = oggetto.AddComponent<Rigidbody2D>();
                rigid.gravityScale = 0;
                rigid.drag = 2;
                oggetto.AddComponent<CircleCollider2D>().radius = 0.3f;
                var pesce = oggetto.AddComponent<PesceSottacqua>();
                pesce.giocatore = giocatore;
                pesce.controller = controller;
                pesce.rigidbodyPesce = rigid;
                pesce.pesce = corpo.transform;
                pesce.spriteCorpo = corpo.AddComponent<SpriteRenderer>();
                pesce.spriteCorpo.color = colore;
                pesce.pendoloCorpo = corpo.AddComponent<Pendolo>();
                pesce.pendoloCoda = coda.AddComponent<Pendolo>();
                pesce.pendoloCorpo.eventiAnimazione = pesce.pendoloCoda.eventiAnimazione = new EventoAnimazione[0];
                pesce.intervalloVelocitaPendolo = new Vector2(1, 4);
                pesce.velocitaRotazione = 8;
                pesce.velocitaAccelerazione = 25;
                pesce.velocitaMassima = 3.5f;
                pesce.durataInvicibilitaDanno = 1;
                pesce.velocitaLampeggia = 8;
                pesce.coloreLampeggia = Color.white;
                pesce.dannoPirana = pesce.dannoCorallo = 1;
                pesce.potenzaSbalzo = 3;
                pesce.distanzaMassimaCheckpoint = 2.5f;
                pesce.checkpointSenzaMeta = Punto("CheckpointSenzaMeta" + giocatore, telecamera.transform, 1.5f, 0).transform;
                pesce.suonoBolla = new[] { Suono("bolla") };
                pesce.suonoMorso = new[] { Suono("morso") };
                pesce.suonoDannoCorallo = new[] { Suono("dannoCorallo") };
                joystick.eventoOnKeep = new UnityEventVector2();
                UnityEventTools.AddPersistentListener(joystick.eventoOnKeep, pesce.Muovi);
                return pesce;
            }
        }
    }
}
