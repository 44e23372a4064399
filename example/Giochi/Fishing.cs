/*
 * Builds the Fishing prefab in code. It creates reference points along the fish route, a fish
 * template under a Pesci container, a jellyfish with four tentacle lines, and two rods made by
 * Canna as mirror images. The fish, the jellyfish and the ControllerFishing are configured after
 * the hierarchy exists, with fixed numbers and direct references, so the fish and the controller
 * know both rods and each rod knows the controller. Canna places each rod's parts from one set of
 * numbers, multiplying x by the side: +1 for Rosso, -1 for Blu. The fish and jellyfish templates
 * are hidden before the root is returned.
 */
using CalveNor.TalviDex.Fishing;
using UnityEngine;
using static Host.Costruttore;

namespace Host
{
    public static partial class Giochi
    {
        /// <summary>
        /// Fishing: il mare visto di lato, la superficie a y = 2.5; la canna Rossa a destra e la Blu a sinistra, ognuna con la sua
        /// metà dello schermo da toccare: uno swipe che parte dalla "PuntaRossa" (o "PuntaBlu") lancia l'amo dove finisce, per
        /// esempio sul "Mare" (il centro, sulla rotta dei pesci a y = -1) o sulla "DestinazioneFinePesceDestra" (a sinistra, dove
        /// lancia la CPU). I pesci entrano dai lati, la medusa sale dal fondo.
        /// </summary>
        private static GameObject Fishing()
        {
            var radice = Frames.CreatePrefab("Fishing");
            // All four points lie on y = -1. The fish spawns are 3.4 either side of centre, and
            // the CPU destination at x -1.4 is 2 units in from the left spawn.
            var mare = Punto("Mare", radice.transform, 0, -1);
            var spawnDestra = Punto("SpawnPesciDestra", radice.transform, 3.4f, -1);
            var spawnSinistra = Punto("SpawnPesciSinistra", radice.transform, -3.4f, -1);
            var destinazioneCPU = Punto("DestinazioneFinePesceDestra", radice.transform, -1.4f, -1);
            var pesci = Oggetto("Pesci", radice.transform);
            var pesce = Oggetto("Pesce", pesci.transform);
            // Pesce, Corpo and Coda nest in that order, so the tail moves with the body and the
            // body moves with the fish.
            var corpo = Oggetto("Corpo", pesce.transform);
            var coda = Oggetto("Coda", corpo.transform);
            var medusa = Oggetto("Medusa", radice.transform);
            // BordoMedusa sits 0.4 to the right of the jellyfish, moves with it, and becomes its
            // limiteDestro.
            var bordoMedusa = Punto("BordoMedusa", medusa.transform, 0.4f, 0);
            var bolle = Oggetto("Bolle", medusa.transform);
            var tentacoli = new LineRenderer[4];
            // Four LineRenderers: indices 0 and 1 become the left tentacle's outline and fill, and
            // 2 and 3 the right one's.
            for (int i = 0; i < 4; i++) tentacoli[i] = Oggetto("Tentacolo" + i, medusa.transform).AddComponent<LineRenderer>();
            var cannaRossa = Canna(radice, "Rossa", 1);
            var cannaBlu = Canna(radice, "Blu", -1);

            // I componenti dopo la gerarchia, come in un prefab
            mare.gameObject.AddComponent<Mare>().meshRenderer = mare.gameObject.AddComponent<SkinnedMeshRenderer>();
            mare.GetComponent<Mare>().velocitaMare = 2;
            var pendoli = new[] { corpo.AddComponent<Pendolo>(), coda.AddComponent<Pendolo>() };
            // The body and tail pendulums each get an empty, non-null array of animation events.
            foreach (var pendolo in pendoli) pendolo.eventiAnimazione = new EventoAnimazione[0];
            pesce.AddComponent<SpriteRenderer>().sprite = Immagine("Pesce");
            var collisorePesce = pesce.AddComponent<CircleCollider2D>();
            // A trigger circle of radius 0.3, the same as the hook's, so fish and hook overlap
            // once their centres are closer than 0.3 + 0.3 = 0.6.
            collisorePesce.radius = 0.3f;
            collisorePesce.isTrigger = true;
            var scriptPesce = pesce.AddComponent<Pesce>();
            (scriptPesce.velocitaIdleMinima, scriptPesce.velocitaIdleMassima) = (1f, 1.6f);
            // The maximum chase speed of 3 is above the idle range of 1 to 1.6.
            scriptPesce.velocitaInseguimentoMassima = 3;
            scriptPesce.velocitaLerpRotazione = 8;
            scriptPesce.sogliaPresoDallaCanna = 0.15f;
            (scriptPesce.pendoloCorpo, scriptPesce.pendoloCoda) = (pendoli[0], pendoli[1]);
            scriptPesce.velocitaMassimaAnimazionePendolo = 4;
            (scriptPesce.velocitaPendoloCorpoMinima, scriptPesce.velocitaPendoloCodaMinima) = (0.5f, 1f);
            scriptPesce.suonoPreso = Suono("preso");
            (scriptPesce.cannaDaPescaRossa, scriptPesce.cannaDaPescaBlu) = (cannaRossa, cannaBlu);
            // The fish keeps its own trigger collider in collisore.
            scriptPesce.collisore = collisorePesce;

            medusa.AddComponent<SpriteRenderer>().sprite = Immagine("Medusa");
            var collisoreMedusa = medusa.AddComponent<CircleCollider2D>();
            // The radius of 0.4 matches BordoMedusa's 0.4 offset, so the right limit point lies on
            // the edge of the jellyfish's circle.
            collisoreMedusa.radius = 0.4f;
            collisoreMedusa.isTrigger = true;
            var scriptMedusa = medusa.AddComponent<Medusa>();
            scriptMedusa.bolle = bolle.AddComponent<ParticleSystem>();
            scriptMedusa.suonoMedusa = Suono("medusa");
            // EaseInOut(0, 0, 1, 1) rises from 0 at time 0 to 1 at time 1 with flat tangents at
            // both ends; a push lasts 0.6, with strength between 0.8 and 1.2.
            scriptMedusa.curvaAnimazioneSpinta = AnimationCurve.EaseInOut(0, 0, 1, 1);
            (scriptMedusa.potenzaSpintaMinima, scriptMedusa.potenzaSpintaMassima) = (0.8f, 1.2f);
            scriptMedusa.tempoSpinta = 0.6f;
            scriptMedusa.limiteDestro = bordoMedusa;
            (scriptMedusa.tentacoloSinistraOutline, scriptMedusa.tentacoloSinistraFill) = (tentacoli[0], tentacoli[1]);
            (scriptMedusa.tentacoloDestraOutline, scriptMedusa.tentacoloDestraFill) = (tentacoli[2], tentacoli[3]);
            (scriptMedusa.curvaTentacoloSinistra, scriptMedusa.curvaTentacoloDestra) = (new CurvaBezier(), new CurvaBezier());

            var controller = radice.AddComponent<ControllerFishing>();
            // Same winning score, score gap and difficulty ranges as Fireworks: 0–0.3, 0.3–0.7 and
            // 0.7–1.
            controller.punteggioPerVincere = 3;
            controller.intervalloDifficoltaEasy = new Vector2(0f, 0.3f);
            controller.intervalloDifficoltaMedium = new Vector2(0.3f, 0.7f);
            controller.intervalloDifficoltaHard = new Vector2(0.7f, 1f);
            controller.differenzaDiPunteggioPerEstremiDifficolta = 2;
            (controller.cannaRossa, controller.cannaBlu) = (cannaRossa, cannaBlu);
            // The jellyfish timer threshold ranges from 10 to 15.
            controller.sogliaTimerMedusaLimiti = new Vector2(10f, 15f);
            // With the Coordinate type, the field is given by plain numbers rather than
            // transforms: x from -2.4 to 2.4 and y from -4.5 to 1.5, an area 4.8 by 6.
            controller.limitiCampo.tipoBox = Box.TipoBox.Coordinate;
            (controller.limitiCampo.xMinima, controller.limitiCampo.xMassima) = (-2.4f, 2.4f);
            (controller.limitiCampo.yMinima, controller.limitiCampo.yMassima) = (-4.5f, 1.5f);
            (controller.spawnPesciDestra, controller.spawnPesciSinistra) = (spawnDestra, spawnSinistra);
            controller.poolPesci = Pool(pesci, "PoolPesci", pesce);
            controller.medusa = scriptMedusa;
            // The CPU's destination point is held by the controller, not by the rod.
            controller.destinazioneFinePesceDestra = destinazioneCPU;
            // Depth runs from the surface at 2.5 down to -4.5, the same bottom as the field's
            // yMinima.
            controller.profonditaOceano = new Vector2(2.5f, -4.5f);
            controller.durataImmunita = 2;
            // Chained assignment: both rods share one controller, which in turn holds both rods.
            cannaRossa.controller = cannaBlu.controller = controller;
            // Both templates are hidden only after every reference to them is assigned.
            pesce.SetActive(false);
            medusa.SetActive(false);
            return radice;
        }

        /// <summary>
        /// Una canna all'origine (così l'amo ha le stesse coordinate locali e del mondo) con la sua metà dello schermo da toccare
        /// (un collider 3D, che gli ami non sentono) a destra (lato 1) o a sinistra (lato -1): la punta, l'amo a riposo sopra
        /// l'acqua, il bordo dello schermo dove compare il punto, le particelle e i suoni.
        /// </summary>
        private static CannaDaPesca Canna(GameObject radice, string colore, int lato)
        {
            // The rod object; every part below is its child, so Figlio positions are relative to
            // it.
            var oggetto = Oggetto("Canna" + colore, radice.transform);
            // Local helper that mirrors x by lato and keeps y. For example, Punta at (2.2, 4.3)
            // for Rossa becomes (-2.2, 4.3) for Blu.
            Transform Figlio(string nome, float x, float y)
            {
                var figlio = Oggetto(nome, oggetto.transform).transform;
                figlio.localPosition = new Vector3(x * lato, y, 0);
                return figlio;
            }
            var punta = Figlio("Punta" + colore, 2.2f, 4.3f);
            // The hook rests at (1.6, 3.5), above the 2.5 surface, 0.8 below the tip and 0.6
            // closer to the centre.
            var amo = Figlio("Amo" + colore, 1.6f, 3.5f);
            var bordo = Figlio("Bordo" + colore, 2.6f, 4.6f);
            var rete = Figlio("Rete" + colore, 2.4f, 3f);

            var area = oggetto.AddComponent<BoxCollider>();
            // Centred at 1.4 × lato and 2.8 wide, the box spans x 0 to 2.8 for Rossa and -2.8 to 0
            // for Blu; at 10 tall it spans y -5 to 5 relative to the rod.
            area.center = new Vector3(1.4f * lato, 0, 0);
            area.size = new Vector3(2.8f, 10, 1);
            // Any lato above zero gives Rosso and anything else gives Blu; the rod below uses the
            // same test, so the Touchable and the rod always agree on the player.
            oggetto.AddComponent<Touchable>().giocatore = lato > 0 ? Giocatore.Rosso : Giocatore.Blu;
            var canna = oggetto.AddComponent<CannaDaPesca>();
            canna.giocatore = lato > 0 ? Giocatore.Rosso : Giocatore.Blu;
            // The CPU threshold of -3.5 lies between the fish route at -1 and the field's bottom
            // at -4.5.
            canna.sogliaCPU = -3.5f;
            canna.curvaAnimazioneLancio = AnimationCurve.EaseInOut(0, 0, 1, 1);
            (canna.velocitaLancio, canna.velocitaRitiro, canna.velocitaLerpSuonoMulinello) = (15, 20, 2);
            // The shock particles sit on the rod tip.
            canna.particellaScossa = punta.gameObject.AddComponent<ParticleSystem>();
            canna.suonoShock = Suono("scossa");
            canna.lineRenderer = oggetto.AddComponent<LineRenderer>();
            canna.curvaFilo = new CurvaBezier { usaTransform = true };
            // The curve follows transforms rather than fixed points: its four points are the tip
            // twice and then the hook twice.
            canna.curvaFilo.AssegnaTransform(punta, punta, amo, amo);
            canna.amo = amo;
            canna.bordoSchermo = bordo;
            canna.particelleSplash = Oggetto("Splash", amo).AddComponent<ParticleSystem>();
            // Splash is parented to the hook and Mulinello to the tip, so each moves with its
            // point.
            canna.particelleMulinello = Oggetto("Mulinello", punta).AddComponent<ParticleSystem>();
            canna.spriteAmo = amo.gameObject.AddComponent<SpriteRenderer>();
            canna.spriteAmo.sprite = Immagine("Amo");
            canna.rete = rete.gameObject;
            canna.audioMulinello = oggetto.AddComponent<AudioSource>();
            canna.suonoLancio = new[] { Suono("lancio") };
            canna.suonoSplash = new[] { Suono("splash") };
            var collisoreAmo = amo.gameObject.AddComponent<CircleCollider2D>();
            collisoreAmo.radius = 0.3f;
            collisoreAmo.isTrigger = true;
            // Unity reports 2D trigger contacts only when one collider of the pair has a
            // Rigidbody2D. The fish template gets none here, so the hook's kinematic body is what
            // lets its trigger meet the fish.
            amo.gameObject.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
            // The hook's component points back at its rod.
            amo.gameObject.AddComponent<AmoCannaDaPesca>().canna = canna;
            return canna;
        }
    }
}
