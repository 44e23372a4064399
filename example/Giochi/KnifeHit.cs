/*
 * Builds the KnifeHit prefab: a kinematic trunk with four knives already stuck in it, a
 * KnifeHitController, red and blue knife models with their spawn path and UI markers, and a
 * KnifeHitBot with two sensors. The controller's knife-series fields are non-public instance
 * fields, so they are read by reflection and then filled through Imposta. Helpers in this file
 * build a knife with its collider toward the thrower, place a point on the vertical axis, build a
 * CPU sensor, turn speed-duration pairs into a Rotator and capitalise a name. The model holder is
 * deactivated last, after both models are configured.
 */
using System.Collections.Generic;
using System.Reflection;
using CalveNor.TalviDex.KnifeHit;
using UnityEngine;
using static Host.Costruttore;

namespace Host
{
    public static partial class Giochi
    {
        /// <summary>
        /// KnifeHit: il tronco ("Tronco", raggio 1) gira al centro con i coltelli già piantati ("Knife0".."Knife3");
        /// un tocco nella metà in basso ("ToccoRosso") lancia il coltello rosso, in quella in alto ("ToccoBlu") il blu.
        /// Un coltello è lungo 1.4 e ha l'origine nella punta del tronco: piantato, sta al centro e il collider sporge.
        /// I sensori della CPU ("Sinistra", "Destra") guardano i coltelli che arrivano accanto al punto d'impatto del Blu.
        /// </summary>
        private static GameObject KnifeHit()
        {
            var radice = Frames.CreatePrefab("KnifeHit");
            var tronco = Oggetto("Tronco", radice.transform, typeof(Rigidbody2D));
            tronco.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
            var legno = Oggetto("Legno", tronco.transform, typeof(SpriteRenderer));
            var legnoDopo = Oggetto("LegnoDopo", radice.transform);
            var modelli = Oggetto("Modelli", radice.transform);
            var cpu = Oggetto("CPU", radice.transform);
            // These anchors are set in world position: y -4 for the red bottom half, 4 for the
            // blue top half.
            Oggetto("ToccoRosso", radice.transform).transform.position = new Vector3(0, -4, 0);
            Oggetto("ToccoBlu", radice.transform).transform.position = new Vector3(0, 4, 0);

            var collider = tronco.AddComponent<CircleCollider2D>();
            collider.radius = 1;
            collider.isTrigger = true;
            var trunk = tronco.AddComponent<Trunk>();
            Imposta(trunk, "trunk", OggettoUI("TroncoUI", radice.transform).transform);
            Imposta(trunk, "wood", legno.transform);
            Imposta(trunk, "nextWood", legnoDopo.transform);
            Imposta(trunk, "cam", Oggetto("Inquadratura", radice.transform).transform);
            var piantati = new GameObject[4];
            var segnaposto = new GameObject[4];
            for (int i = 0; i < 4; i++)
            {
                // Side -1 puts each stuck knife's collider from local y -2.0 to -0.6, crossing the
                // trunk edge at radius 1; the rotation 45 + 90i places the four at 45, 135, 225
                // and 315 degrees.
                piantati[i] = Coltello("Knife" + i, tronco.transform, -1);
                piantati[i].transform.rotation = Quaternion.Euler(0, 0, 45 + 90 * i);
                segnaposto[i] = Oggetto("Segnaposto" + i, legnoDopo.transform, typeof(SpriteRenderer));
            }

            var controller = radice.AddComponent<KnifeHitController>();
            controller.punteggioPerVincere = 3;
            controller.throwCount = 3;
            controller.respawnCooldown = 0.2f;
            controller.resetCooldown = 1f;
            controller.easyRotation = Rotazione((90, 3), (-120, 2));
            controller.mediumRotation = Rotazione((150, 3), (-180, 2));
            controller.hardRotation = Rotazione((220, 2), (-260, 2), (180, 1.5f));
            Imposta(controller, "spawnTime", 0.3f);
            Imposta(controller, "flyTime", 0.25f);
            Imposta(controller, "defaultKnives", piantati);
            Imposta(controller, "placeholderKnives", segnaposto);
            // Each tuple holds a field name, the first round's string and the string for the next
            // round; each series then ends with "0,1,2,3".
            var serie = new[] { ("knivesEasy", "0", "0,2"), ("knivesMedium", "0,2", "0,1,3"), ("knivesHard", "0,1,2", "0,1,2,3"), ("knivesPVP", "0,2", "1,3") };
            foreach (var (campo, primo, altri) in serie)
            {
                // GetField with Instance and NonPublic finds only non-public instance fields; a
                // wrong name returns null and GetValue then throws. The changes below reach the
                // controller only if the series type is a class, since a struct would come back as
                // a boxed copy.
                var scelta = typeof(KnifeHitController).GetField(campo, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(controller);
                Imposta(scelta, "firstRound", primo);
                Imposta(scelta, "rounds", new[] { altri, "0,1,2,3" });
                Imposta(scelta, "treeKnives", new List<Sprite> { Immagine("coltello"), Immagine("coltelloDorato") });
            }
            // Side -1 is Red at the bottom and 1 is Blue at the top; it sets the collider side and
            // scales each path point's y: pre-spawn ±7, spawn ±2.4, destination ±1.9.
            foreach (var (nome, lato) in new[] { ("red", -1), ("blue", 1) })
            {
                var modello = Coltello(nome == "red" ? "KnifeRed" : "KnifeBlue", modelli.transform, lato);
                modello.AddComponent<Animator>();
                modello.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
                Imposta(modello.AddComponent<Knife>(), "boxCollider", modello.GetComponent<BoxCollider2D>());
                Imposta(modello.GetComponent<Knife>(), "color", lato < 0 ? Giocatore.Rosso : Giocatore.Blu);
                // Controller fields are named from the prefix, e.g. "red" gives redKnife,
                // redKnifePreSpawnPoint, redKnifeSpawnPoint and redKnifeDestinyPoint.
                Imposta(controller, nome + "Knife", modello);
                Imposta(controller, nome + "KnifePreSpawnPoint", Punto(nome + "PreSpawn", radice, lato * 7f));
                var spawn = Punto(nome + "Spawn", radice, lato * 2.4f);
                var effetto = spawn.gameObject.AddComponent<KnifeSpawnEffect>();
                Imposta(effetto, "effect", Oggetto("Effetto", spawn, typeof(ParticleSystem)).GetComponent<ParticleSystem>());
                Imposta(effetto, "duration", 0.3f);
                Imposta(controller, nome + "KnifeSpawnPoint", spawn);
                Imposta(controller, nome + "KnifeDestinyPoint", Punto(nome + "Destiny", radice, lato * 1.9f));
                var interfaccia = Oggetto(nome + "UI", radice.transform);
                // Maiuscola builds the suffix, so "red" gives redDots, acceptReds and missReds;
                // each field gets three markers.
                foreach (var campo in new[] { nome + "Dots", "accept" + Maiuscola(nome) + "s", "miss" + Maiuscola(nome) + "s" })
                {
                    var segni = new GameObject[3];
                    for (int i = 0; i < 3; i++) segni[i] = Oggetto(campo + i, interfaccia.transform);
                    Imposta(controller, campo, segni);
                }
                foreach (var campo in new[] { nome + "ScoreEffect", nome + "MissEffect" })
                    Imposta(controller, campo, Oggetto(campo, interfaccia.transform, typeof(ParticleSystem)).GetComponent<ParticleSystem>());
                var contenitore = Oggetto(nome + "Container", interfaccia.transform).AddComponent<KnifeContainer>();
                Imposta(contenitore, "openTime", 0.4f);
                // Each side's container starts inactive; the shared knives container below is set
                // the same way.
                contenitore.gameObject.SetActive(false);
                Imposta(controller, nome + "Container", contenitore);
            }
            var coltelli = Oggetto("KnivesContainer", radice.transform).AddComponent<KnifeContainer>();
            Imposta(coltelli, "openTime", 0.4f);
            coltelli.gameObject.SetActive(false);
            Imposta(controller, "knivesContainer", coltelli);
            controller.trunkFullEffect = Oggetto("TrunkFull", radice.transform, typeof(ParticleSystem)).GetComponent<ParticleSystem>();
            controller.throwSound = Suono("lancio");
            controller.scoreSound = Suono("piantato");
            controller.missSound = Suono("rotto");
            controller.trunkFlySound = Suono("arrivo");

            var bot = cpu.AddComponent<KnifeHitBot>();
            bot.delayAtSpeed100 = 0.6f;
            bot.delayAtSpeed260 = 0.3f;
            bot.left = Sensore("Sinistra", cpu, -0.55f);
            bot.right = Sensore("Destra", cpu, 0.55f);
            Imposta(controller, "bot", bot);
            // Deactivating the holder hides both models, only after all their components and
            // references are in place.
            modelli.SetActive(false);
            return radice;
        }

        /// <summary>
        /// Un coltello con l'origine nella punta del tronco: il collider sta dal lato del lanciatore (lato -1 in basso, 1 in alto)
        /// </summary>
        private static GameObject Coltello(string nome, Transform padre, int lato)
        {
            var coltello = Oggetto(nome, padre, typeof(SpriteRenderer));
            var collider = coltello.AddComponent<BoxCollider2D>();
            collider.size = new Vector2(0.2f, 1.4f);
            // With length 1.4 and offset lato * 1.3 the box spans local y 0.6 to 2.0 for side 1,
            // or -2.0 to -0.6 for side -1, so it never covers the origin.
            collider.offset = new Vector2(0, lato * 1.3f);
            collider.isTrigger = true;
            return coltello;
        }

        /// <summary>
        /// Sets world position rather than local, so the point lands at x 0 and height y wherever
        /// the parent sits.
        /// </summary>
        private static Transform Punto(string nome, GameObject radice, float y)
        {
            var punto = Oggetto(nome, radice.transform).transform;
            punto.position = new Vector3(0, y, 0);
            return punto;
        }

        /// <summary>
        /// Each sensor box is 0.5 by 0.8 at world (x, 1.5); with x ±0.55 the two span x -0.8 to
        /// -0.3 and 0.3 to 0.8, leaving a 0.6 gap around x 0 and reaching up to y 1.9, Blue's
        /// destination.
        /// </summary>
        private static KnifeHitCollider Sensore(string nome, GameObject cpu, float x)
        {
            var sensore = Oggetto(nome, cpu.transform);
            sensore.transform.position = new Vector3(x, 1.5f, 0);
            var collider = sensore.AddComponent<BoxCollider2D>();
            collider.size = new Vector2(0.5f, 0.8f);
            collider.isTrigger = true;
            return sensore.AddComponent<KnifeHitCollider>();
        }

        /// <summary>
        /// Phases keep the given order, each pair becoming one RotatorInfo, and every Rotator gets
        /// a 0.5 transition; e.g. easy is 90 for 3, then -120 for 2.
        /// </summary>
        private static Rotator Rotazione(params (float velocita, float durata)[] fasi)
        {
            var rotator = new Rotator { rotator = new List<RotatorInfo>(), transitionDuration = 0.5f };
            foreach (var (velocita, durata) in fasi) rotator.rotator.Add(new RotatorInfo { speed = velocita, duration = durata });
            return rotator;
        }

        /// <summary>
        /// Uppercases only the first character; an empty string would throw on testo[0].
        /// </summary>
        private static string Maiuscola(string testo) => char.ToUpper(testo[0]) + testo.Substring(1);
    }
}
