/*
 * Builds the frog pond prefab: six lily pads, eight fly spawn points at the midpoints of
 * neighbouring pads, an insects holder, fly and dragonfly templates, and two touch areas.
 * Components are added after the hierarchy. The controller gets difficulty ranges, spawn limits, a
 * per-difficulty CPU threshold and pools built from the two templates. Then the local function
 * Rana creates each frog, links it to its pad, hide point and touch area, and binds the area's
 * press to the frog's jump. Pads and insects use separate layers 8 and 9, which the frogs receive
 * as masks.
 */
using CalveNor.TalviDex.Rane;
using UnityEditor.Events;
using UnityEngine;
using static Host.Costruttore;

namespace Host
{
    public static partial class Giochi
    {
        /// <summary>
        /// Rane: lo stagno con le ninfee "Ninfea0" (in basso, di "RanaRossa") e "Ninfea1" (in alto, di "RanaBlu"), "Ninfea2".."Ninfea5"
        /// ai vertici di un rettangolo in mezzo; le mosche (e qualche libellula) compaiono a metà strada tra due ninfee vicine
        /// ("PosizioneMosca0".."PosizioneMosca7"); "ToccoRosso" e "ToccoBlu" sono le due metà dello schermo che fanno saltare le rane.
        /// </summary>
        private static GameObject Rane()
        {
            // The masks derived from these layers are 1 << 8 = 256 for pads and 1 << 9 = 512 for
            // insects.
            const int LayerNinfee = 8, LayerInsetti = 9;
            var radice = Frames.CreatePrefab("Rane");
            // This local Punto hides the imported one and always parents the point to the root.
            Transform Punto(string nome, float x, float y)
            {
                var punto = Oggetto(nome, radice.transform).transform;
                punto.localPosition = new Vector3(x, y, 0);
                return punto;
            }
            // Index 0 is the red frog's pad at the bottom and 1 is the blue frog's at the top;
            // 2..5 are the corners of the rectangle x ±1.2, y ±1.
            var posizioniNinfee = new[] { new Vector2(0, -3), new Vector2(0, 3), new Vector2(-1.2f, -1), new Vector2(1.2f, -1), new Vector2(-1.2f, 1), new Vector2(1.2f, 1) };
            var ninfee = new Transform[6];
            for (int i = 0; i < 6; i++) ninfee[i] = Punto("Ninfea" + i, posizioniNinfee[i].x, posizioniNinfee[i].y);
            // Pad pairs that get a fly point between them: the bottom pad to 2 and 3, the
            // rectangle's four sides, and 4 and 5 to the top pad. There are no diagonals. For
            // example, (0,2) gives ((0 - 1.2)/2, (-3 - 1)/2) = (-0.6, -2).
            var lati = new[] { (0, 2), (0, 3), (2, 3), (2, 4), (3, 5), (4, 5), (4, 1), (5, 1) };
            var posizioniMosca = new Transform[lati.Length];
            for (int i = 0; i < lati.Length; i++)
            {
                var centro = (posizioniNinfee[lati[i].Item1] + posizioniNinfee[lati[i].Item2]) / 2;
                posizioniMosca[i] = Punto("PosizioneMosca" + i, centro.x, centro.y);
            }
            var insetti = Oggetto("Insetti", radice.transform);
            var mosca = Oggetto("Mosca", radice.transform);
            var libellula = Oggetto("Libellula", radice.transform);
            var toccoRosso = Punto("ToccoRosso", 0, -2.5f);
            var toccoBlu = Punto("ToccoBlu", 0, 2.5f);

            // I componenti dopo la gerarchia, come in un prefab
            foreach (var ninfea in ninfee)
            {
                ninfea.gameObject.layer = LayerNinfee;
                ninfea.gameObject.AddComponent<SpriteRenderer>().sprite = Immagine("Ninfea");
                var collider = ninfea.gameObject.AddComponent<CircleCollider2D>();
                collider.isTrigger = true;
                collider.radius = 0.6f;
            }
            // Each insect's sprite is loaded by the object's own name, "Mosca" or "Libellula".
            foreach (var insetto in new[] { mosca, libellula })
            {
                insetto.layer = LayerInsetti;
                insetto.AddComponent<SpriteRenderer>().sprite = Immagine(insetto.name);
                var collider = insetto.AddComponent<CircleCollider2D>();
                collider.isTrigger = true;
                collider.radius = 0.3f;
            }
            var controller = radice.AddComponent<ControllerRane>();
            controller.punteggioPerVincere = 3;
            controller.intervalloDifficoltaEasy = new Vector2(0f, 0.3f);
            controller.intervalloDifficoltaMedium = new Vector2(0.3f, 0.7f);
            controller.intervalloDifficoltaHard = new Vector2(0.7f, 1f);
            controller.differenzaDiPunteggioPerEstremiDifficolta = 2;
            controller.sogliaSpawnMinima = 1f;
            controller.sogliaSpawnMassima = 2f;
            controller.moscheMassimeContemporaneamente = 3;
            // The CPU threshold falls as difficulty rises: 2 on easy, 1 on medium and 0.3 on hard.
            controller.valoreSogliaCPU = new ValoreDifficolta();
            Imposta(controller.valoreSogliaCPU, "valoreEasy", 2f);
            Imposta(controller.valoreSogliaCPU, "valoreMedium", 1f);
            Imposta(controller.valoreSogliaCPU, "valoreHard", 0.3f);
            controller.posizioniSpawnMosca = posizioniMosca;
            controller.poolMosche = Pool(insetti, "PoolMosche", mosca);
            controller.poolLibellule = Pool(insetti, "PoolLibellule", libellula);
            // The templates are deactivated only after they have been passed to the pools.
            mosca.SetActive(false);
            libellula.SetActive(false);
            // Only the blue frog is stored in the controller; the red one stays reachable through
            // the scene. The blue frog is turned 180° because it sits at the top, facing the other
            // player.
            Rana(Giocatore.Rosso, ninfee[0], new Vector2(2.2f, -4.4f), toccoRosso);
            controller.ranaBlu = Rana(Giocatore.Blu, ninfee[1], new Vector2(-2.2f, 4.4f), toccoBlu);
            controller.ranaBlu.transform.localRotation = Quaternion.Euler(0, 0, 180);
            return radice;

            // A local function, callable above despite being declared after the return. It places
            // the frog on its pad, with its mouth 0.3 units forward in local space.
            Rana Rana(Giocatore giocatore, Transform ninfea, Vector2 nascosta, Transform tocco)
            {
                var oggetto = Oggetto("Rana" + (giocatore == Giocatore.Rosso ? "Rossa" : "Blu"), radice.transform);
                oggetto.transform.localPosition = ninfea.localPosition;
                var corpo = Oggetto("Corpo", oggetto.transform);
                var bocca = Oggetto("Bocca", oggetto.transform);
                bocca.transform.localPosition = new Vector3(0, 0.3f, 0);
                var splash = Oggetto("Splash", oggetto.transform);

                var rana = oggetto.AddComponent<Rana>();
                rana.giocatore = giocatore;
                rana.controller = controller;
                rana.coloreRosso = Color.red;
                rana.coloreBlu = Color.blue;
                rana.layerMaskNinfee = 1 << LayerNinfee;
                rana.layerMaskInsetti = 1 << LayerInsetti;
                rana.distanzaMassimaSalto = 2.6f;
                rana.velocitaSalto = 6f;
                rana.raggioRana = 0.35f;
                rana.curvaSalto = AnimationCurve.Linear(0, 0, 1, 1);
                var collider = oggetto.AddComponent<CircleCollider2D>();
                collider.isTrigger = true;
                // The collider radius is kept equal to raggioRana (0.35).
                collider.radius = rana.raggioRana;
                rana.myCollider = collider;
                oggetto.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
                rana.scriptRotazione = oggetto.AddComponent<Rotazione>();
                rana.scriptRotazione.velocita = 90f;
                // An empty array, so the rotation has no animation events.
                rana.scriptRotazione.eventiAnimazione = new EventoAnimazione[0];
                Imposta(rana.scriptRotazione, "asseRotazione", Asse.Z);
                rana.posizioneBocca = bocca.transform;
                rana.posizioneNinfeaSpawn = ninfea;
                // The hide point name comes from the enum name, e.g. "NascostaRosso"; red hides at
                // (2.2, -4.4) and blue at (-2.2, 4.4).
                rana.posizioneNascostaSpawn = Punto("Nascosta" + giocatore, nascosta.x, nascosta.y);
                rana.animator = oggetto.AddComponent<Animator>();
                rana.splashAcqua = splash.AddComponent<ParticleSystem>();
                rana.suoni = new[] { Suono("salto") };
                rana.suonoSplash = new[] { Suono("splash") };
                rana.suoniSlurp = new[] { Suono("slurp") };
                rana.suonoCapocciata = Suono("capocciata");
                rana.partiDaColorare = new[] { corpo.AddComponent<SpriteRenderer>() };

                // The 6×5 area is centred at y -2.5 for red (-5..0) and +2.5 for blue (0..5), so
                // the two halves meet at 0. The Touchable is tagged with the player, and its
                // OnPress persistently calls that frog's Salta.
                var box = tocco.gameObject.AddComponent<BoxCollider2D>();
                box.size = new Vector2(6f, 5f);
                tocco.gameObject.AddComponent<Touchable>().giocatore = giocatore;
                UnityEventTools.AddPersistentListener(tocco.GetComponent<Touchable>().OnPress, rana.Salta);
                return rana;
            }
        }
    }
}
