using CalveNor.TalviDex.Shuriken;
using UnityEngine;
using static Host.Costruttore;

namespace Host
{
    public static partial class Giochi
    {
        /// <summary>
        /// Shuriken: la telecamera del livello (ortografica, come la principale) vede la fila delle canne blu in alto (y 3.5) e
        /// quella delle rosse in basso (y -3.5), nate ogni 1.8 da fuori dello schermo a destra fino a "LimiteDx": tre canne
        /// per colore a x -1.8, 0, 1.8. Lo shuriken ("Shuriken(Clone)") nasce al centro; i muri ai lati ("wall") e le zone
        /// sopra e sotto lo schermo ("rinasci") lo fanno rinascere. I punti di mira "MiraBlu0".."MiraBlu2" stanno sotto le canne
        /// blu, "MiraRossa0".."MiraRossa2" sopra le rosse, da sinistra a destra.
        /// </summary>
        private static GameObject Shuriken()
        {
            var radice = Frames.CreatePrefab("LivelloShuriken");
            var canne = Oggetto("Canne", radice.transform);
            var coordinataBlu = Oggetto("CoordinataCanneBlu", radice.transform).transform;
            coordinataBlu.localPosition = new Vector3(0, 3.5f);
            var coordinataRosse = Oggetto("CoordinataCanneRosse", radice.transform).transform;
            coordinataRosse.localPosition = new Vector3(0, -3.5f);
            var limiteDx = Oggetto("LimiteDx", radice.transform).transform;
            limiteDx.localPosition = new Vector3(-2.7f, 0);
            for (int i = 0; i < 3; i++)
            {
                Oggetto("MiraBlu" + i, radice.transform).transform.localPosition = new Vector3(1.8f * (i - 1), 1.5f);
                Oggetto("MiraRossa" + i, radice.transform).transform.localPosition = new Vector3(1.8f * (i - 1), -1.5f);
            }
            foreach (var (nome, tag, posizione, dimensioni) in new[]
                     {
                         ("MuroSinistro", "wall", new Vector3(-3.4f, 0), new Vector2(1.2f, 12)),
                         ("MuroDestro", "wall", new Vector3(3.4f, 0), new Vector2(1.2f, 12)),
                         ("RinasciAlto", "rinasci", new Vector3(0, 6.5f), new Vector2(8, 3)),
                         ("RinasciBasso", "rinasci", new Vector3(0, -6.5f), new Vector2(8, 3)),
                     })
            {
                var muro = Oggetto(nome, radice.transform);
                muro.tag = tag;
                muro.transform.localPosition = posizione;
                var box = muro.AddComponent<BoxCollider2D>();
                box.size = dimensioni;
                box.isTrigger = tag == "rinasci";
            }
            // I modelli delle canne stanno attivi fuori dal campo: il controller ne legge i figli
            var modelli = Oggetto("Modelli", radice.transform);
            modelli.transform.localPosition = new Vector3(20, 0);
            var cpu = Oggetto("CPU", radice.transform);
            var transizione = Oggetto("TransizioneALivello", radice.transform);

            // I componenti dopo la gerarchia, come in un prefab
            var telecamera = radice.AddComponent<Camera>();
            telecamera.orthographic = true;
            telecamera.orthographicSize = 5;
            var configurazione = radice.AddComponent<ConfigurationManagerShuriken>().settings;
            configurazione.colore1Spino = "#303030";
            configurazione.colore2Spino = "#C0C0C0";
            configurazione.spawnCanneRosse = 3;
            configurazione.forzaMollaX = configurazione.forzaMollaY = 1.5f;
            configurazione.xMinimaSpawn = -1.2f;
            configurazione.xMassimaSpawn = 1.2f;
            var configurazioni = radice.AddComponent<ModalConfigManagerShuriken>();
            configurazioni.valoriConfigurazioneDB.Add(new ModalConfigManagerShuriken.ValoriConfigurazione
            {
                prefabCannaRossa = CannaBamboo(modelli.transform, Giocatore.Rosso),
                prefabCannaBlu = CannaBamboo(modelli.transform, Giocatore.Blu),
                coloreSpino = "#000000",
                coloreBordoSpino = "#FFFFFF",
            });

            var controller = radice.AddComponent<ControllerShuriken>();
            controller.punteggioPerVincere = 3;
            controller.telecamera = telecamera;
            controller.incrementoCanna = 0.7875f;
            controller.containerCanne = canne.transform;
            controller.limiteDx = limiteDx;
            controller.coordinataCanneBlu = coordinataBlu;
            controller.coordinataCanneRosse = coordinataRosse;
            controller.prefabShuriken = ShurikenLanciabile();
            controller.modalConfigManager = configurazioni;
            controller.effettiSonoriManager = new ControllerShuriken.EffettiSonori { impatto = Suono("impatto"), versoInterazione = Suono("verso") };
            var comparsa = transizione.AddComponent<Transizione>();
            Imposta(comparsa, "myGameObject", transizione);
            Imposta(comparsa, "myTransform", transizione.transform);
            controller.scriptTransizioneALivello = comparsa;

            var scriptCPU = cpu.AddComponent<ShurikenCPU>();
            scriptCPU.controller = controller;
            scriptCPU.tempoLoopCpuFacile = 3;
            scriptCPU.tempoLoopCpuDifficile = 2;
            scriptCPU.toccoVirtuale = cpu.AddComponent<ToccoVirtuale>();
            scriptCPU.toccoVirtuale.specificaTouchable = true;
            scriptCPU.toccoVirtuale.listaTouchable = new ToccoVirtuale.ListaTouchables { lista = new Touchable[0] };
            controller.scriptCPU = scriptCPU;
            controller.controlliGiocatoreCPU = cpu;
            return radice;
        }

        /// <summary>
        /// Lo shuriken: un corpo senza gravità con il collider, il tocco, la scia, lo sprite (un RectTransform, come l'inspector
        /// lo dimensiona) e l'ombra
        /// </summary>
        private static GameObject ShurikenLanciabile()
        {
            var radice = Frames.CreatePrefab("Shuriken", typeof(Rigidbody2D), typeof(CircleCollider2D), typeof(AudioSource), typeof(TrailRenderer));
            var sprite = OggettoUI("Sprite", radice.transform, typeof(SpriteRenderer));
            ((RectTransform)sprite.transform).sizeDelta = new Vector2(0.7f, 0.7f);
            var ombra = Oggetto("Ombra", radice.transform, typeof(SpriteRenderer));

            radice.GetComponent<Rigidbody2D>().gravityScale = 0;
            radice.GetComponent<CircleCollider2D>().radius = 0.35f;
            var shuriken = radice.AddComponent<CalveNor.TalviDex.Shuriken.Shuriken>();
            shuriken.myRigid = radice.GetComponent<Rigidbody2D>();
            shuriken.audioSource = radice.GetComponent<AudioSource>();
            shuriken.trail = radice.GetComponent<TrailRenderer>();
            shuriken.scriptTouchable = radice.AddComponent<Touchable>();
            shuriken.sprite = sprite.transform;
            shuriken.spriteNormale = sprite.GetComponent<SpriteRenderer>();
            shuriken.ombra = ombra.transform;
            shuriken.ombraNormale = ombra.GetComponent<SpriteRenderer>();
            shuriken.suonoPreso = Suono("verso");
            shuriken.velocitaRotazione = 360;
            shuriken.velocitaMinima = 8;
            shuriken.velocitaMassima = 14;
            return radice;
        }

        /// <summary>
        /// Una canna: la parte tagliabile, che cade, con dentro la parte tagliente, il trigger che sente lo shuriken
        /// </summary>
        private static GameObject CannaBamboo(Transform modelli, Giocatore colore)
        {
            var radice = Oggetto(colore == Giocatore.Rosso ? "CannaRossa" : "CannaBlu", modelli, typeof(SpriteRenderer));
            var tagliabile = Oggetto("ParteTagliabile", radice.transform, typeof(ParteTagliabile));
            var tagliente = Oggetto("ParteTagliente", tagliabile.transform, typeof(ParteTagliente));
            var trigger = tagliente.AddComponent<BoxCollider2D>();
            trigger.size = new Vector2(0.4f, 1.2f);
            trigger.isTrigger = true;
            radice.AddComponent<CalveNor.TalviDex.Shuriken.CannaBamboo>().coloreCanna = colore;
            return radice;
        }
    }
}
