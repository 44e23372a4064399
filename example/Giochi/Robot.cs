/*
 * Builds the robot arena prefab in code. The root from Frames.CreatePrefab gets a controller,
 * which is filled with tuning values, hazard anchor points, turret aim directions and nine safe
 * zones. Three hazard templates follow: the spinning blade, the laser turret, and the cannon with
 * its projectile. Each template is handed to a pool on the controller and then switched off. The
 * two robots come last, built by the local NuovoRobot, which also builds each player's joystick
 * and binds it to the robot's Muovi. Because NuovoRobot uses the controller, the controller must
 * exist before it runs.
 */
using System.Collections.Generic;
using CalveNor.TalviDex.Robot;
using UnityEditor.Events;
using UnityEngine;
using static Host.Costruttore;
using RobotArena = CalveNor.TalviDex.Robot.Robot;

namespace Host
{
    public static partial class Giochi
    {
        /// <summary>
        /// Robot: l'arena 5x8, il "RobotRosso" in basso e il "RobotBlu" in alto, i punti delle lame rotanti (agli angoli e al
        /// centro) e delle torrette (agli angoli e al centro dei lati alto e basso), le aree sicure ("Zona0".."Zona8", una
        /// griglia 3x3 da sinistra a destra e dal basso in alto), le pool di lame, laser e cannoni, e i joystick "JoystickRosso"
        /// (in basso) e "JoystickBlu" (in alto) coi punti "Nord", "NordEst", "Est".. "NordOvest" (per esempio "EstRosso").
        /// </summary>
        private static GameObject Robot()
        {
            // The root everything hangs from; both Verso and NuovoRobot close over it.
            var radice = Frames.CreatePrefab("Robot");
            // Makes an empty child whose rotation keeps forward on +Z and turns its local Y axis
            // toward (x, y). Only the direction counts, so (5, -8) and (2.5, -4) give the same
            // rotation.
            Transform Verso(string nome, float x, float y)
            {
                var punto = Oggetto(nome, radice.transform).transform;
                punto.rotation = Quaternion.LookRotation(Vector3.forward, new Vector3(x, y, 0));
                return punto;
            }
            var controlli = Canvas("Controlli", radice.transform);
            var pericoli = Oggetto("Pericoli", radice.transform);

            // I componenti dopo la gerarchia, come in un prefab
            var controller = radice.AddComponent<ControllerRobotArena>();
            controller.punteggioPerVincere = 3;
            // The three difficulty bands tile 0..1 without gaps: easy 0–0.3, medium 0.3–0.7, hard
            // 0.7–1.
            controller.intervalloDifficoltaEasy = new Vector2(0f, 0.3f);
            controller.intervalloDifficoltaMedium = new Vector2(0.3f, 0.7f);
            controller.intervalloDifficoltaHard = new Vector2(0.7f, 1f);
            controller.differenzaDiPunteggioPerEstremiDifficolta = 2;
            // Each pair is given as minimum then maximum: rounds last between 4 and 6, pauses
            // between 1.5 and 2.5.
            controller.durataRoundMinima = 4;
            controller.durataRoundMassima = 6;
            controller.durataPausaMinima = 1.5f;
            controller.durataPausaMassima = 2.5f;
            // Blade anchors sit at (±1.5, ±2.5) and at the centre. Turret anchors at (±2.5, ±4)
            // and (0, ±4) mark the corners and edge midpoints of a 5x8 rectangle around the
            // origin.
            controller.posizioneLamaRotanteAltoSinistra = Punto("LamaAltoSinistra", radice.transform, -1.5f, 2.5f);
            controller.posizioneLamaRotanteAltoDestra = Punto("LamaAltoDestra", radice.transform, 1.5f, 2.5f);
            controller.posizioneLamaRotanteBassoSinistra = Punto("LamaBassoSinistra", radice.transform, -1.5f, -2.5f);
            controller.posizioneLamaRotanteBassoDestra = Punto("LamaBassoDestra", radice.transform, 1.5f, -2.5f);
            controller.posizioneLamaRotanteCentrale = Punto("LamaCentrale", radice.transform, 0, 0);
            controller.posizioneTorrettaAltoSinistra = Punto("TorrettaAltoSinistra", radice.transform, -2.5f, 4);
            controller.posizioneTorrettaAltoCentro = Punto("TorrettaAltoCentro", radice.transform, 0, 4);
            controller.posizioneTorrettaAltoDestra = Punto("TorrettaAltoDestra", radice.transform, 2.5f, 4);
            controller.posizioneTorrettaBassoSinistra = Punto("TorrettaBassoSinistra", radice.transform, -2.5f, -4);
            controller.posizioneTorrettaBassoCentro = Punto("TorrettaBassoCentro", radice.transform, 0, -4);
            controller.posizioneTorrettaBassoDestra = Punto("TorrettaBassoDestra", radice.transform, 2.5f, -4);
            controller.rotazioneTorrettaLookUp = Verso("LookUp", 0, 1);
            controller.rotazioneTorrettaLookDown = Verso("LookDown", 0, -1);
            // The diagonals use (±5, ±8), the full 5x8 span. For example, from the top-left turret
            // at (-2.5, 4), LookDownRight (5, -8) runs through the centre to (2.5, -4), the
            // bottom-right turret.
            controller.rotazioneTorrettaLookDownRight = Verso("LookDownRight", 5, -8);
            controller.rotazioneTorrettaLookUpRight = Verso("LookUpRight", 5, 8);
            controller.rotazioneTorrettaLookUpLeft = Verso("LookUpLeft", -5, 8);
            controller.rotazioneTorrettaLookDownLeft = Verso("LookDownLeft", -5, -8);
            controller.listaSafeZone = new List<ControllerRobotArena.SafeZone>();
            // Zone i takes column i % 3 and row i / 3, each shifted by -1. So i = 0 gives (-1.5,
            // -2.5), i = 4 gives (0, 0) and i = 8 gives (1.5, 2.5). Zones 0, 2, 4, 6 and 8
            // therefore share their point with a blade anchor.
            for (int i = 0; i < 9; i++)
                controller.listaSafeZone.Add(new ControllerRobotArena.SafeZone { posizione = Punto("Zona" + i, radice.transform, (i % 3 - 1) * 1.5f, (i / 3 - 1) * 2.5f) });

            // La lama rotante: le lame (il trigger che fa danno) escono dal pavimento, le ombre le seguono
            var lama = Oggetto("LamaRotante", radice.transform);
            var scriptLama = lama.AddComponent<LamaRotante>();
            scriptLama.lame = Oggetto("Lame", lama.transform, typeof(SpriteRenderer)).transform;
            // The collider goes on the Lame child rather than the blade root, so it moves with the
            // blades. As a trigger of radius 0.6 it reports overlaps without pushing robots away.
            var taglio = scriptLama.lame.gameObject.AddComponent<CircleCollider2D>();
            taglio.isTrigger = true;
            taglio.radius = 0.6f;
            scriptLama.ombra = Oggetto("Ombra", lama.transform).transform;
            scriptLama.ombraBullone = Oggetto("OmbraBullone", lama.transform).transform;
            scriptLama.ombraLame = Oggetto("OmbraLame", lama.transform).transform;
            scriptLama.offsetOmbra = new Vector3(0.1f, -0.1f, 0);
            scriptLama.velocitaMassima = 720;
            scriptLama.velocitaUscitaLame = 2;
            scriptLama.velocitaInizioRotazione = 720;
            scriptLama.suonoEstrazione = Suono("estrazione");
            scriptLama.suonoGirata = lama.AddComponent<AudioSource>();
            // The blade reaches the pool under Pericoli only after all its parts are set, and is
            // deactivated right after. The laser and the cannon below follow the same order.
            controller.poolLameRotanti = Pool(pericoli, "PoolLame", lama);
            lama.SetActive(false);

            // Il laser: il raggio (un trigger lungo 1 dalla torretta in avanti, allungato fino a scalaMassimaRaggio) con la
            // pallina al suo capo
            var laser = Oggetto("Laser", radice.transform);
            var scriptLaser = laser.AddComponent<TorrettaLaser>();
            scriptLaser.scalaMassimaRaggio = 10;
            scriptLaser.velocitaAccensione = 4;
            scriptLaser.tempoAcceso = 1.5f;
            scriptLaser.tempoSpento = 1;
            // The chained assignment stores one AnimationCurve instance in both fields, because
            // AnimationCurve is a reference type, so editing the ray's entry curve changes the
            // ball's too. The entry curve rises linearly from 0 to 1, and the exit curve falls
            // from 1 to 0.
            scriptLaser.curvaAnimazioneEntrataPallinaFinale = scriptLaser.curvaAnimazioneEntrataRaggio = AnimationCurve.Linear(0, 0, 1, 1);
            scriptLaser.curvaAnimazioneUscitaPallinaFinale = scriptLaser.curvaAnimazioneUscitaRaggio = AnimationCurve.Linear(0, 1, 1, 0);
            scriptLaser.raggio = Oggetto("Raggio", laser.transform).transform;
            var fascio = scriptLaser.raggio.gameObject.AddComponent<BoxCollider2D>();
            fascio.isTrigger = true;
            // With size (0.3, 1) and offset (0, 0.5), the box spans local y 0 to 1: it starts at
            // the turret and ends exactly at FineRaggio (0, 1). FineRaggio is a child of Raggio,
            // so any scale put on Raggio carries that end point along with the box.
            fascio.size = new Vector2(0.3f, 1);
            fascio.offset = new Vector2(0, 0.5f);
            scriptLaser.posizioneFinaleRaggio = Punto("FineRaggio", scriptLaser.raggio, 0, 1);
            scriptLaser.pallinaFinale = Oggetto("PallinaFinale", laser.transform).transform;
            scriptLaser.animazione = laser.AddComponent<Animation>();
            scriptLaser.animazioneEntrata = new AnimationClip { name = "EntrataLaser" };
            scriptLaser.animazioneUscita = new AnimationClip { name = "UscitaLaser" };
            // Each clip is registered under the same name it carries, so the lookup name and the
            // clip's own name agree.
            scriptLaser.animazione.AddClip(scriptLaser.animazioneEntrata, "EntrataLaser");
            scriptLaser.animazione.AddClip(scriptLaser.animazioneUscita, "UscitaLaser");
            scriptLaser.shaker = Oggetto("MeshLaser", laser.transform).AddComponent<Shaker>();
            scriptLaser.shaker.usaVolumi = false;
            scriptLaser.particelle = Oggetto("Carica", laser.transform).AddComponent<ParticleSystem>();
            scriptLaser.suonoShot = Suono("laser");
            scriptLaser.suonoRicarica = Suono("ricarica");
            scriptLaser.suonoLoop = laser.AddComponent<AudioSource>();
            controller.poolLaser = Pool(pericoli, "PoolLaser", laser);
            laser.SetActive(false);

            // Il cannone e la sua palla
            var proiettile = Oggetto("Proiettile", radice.transform);
            // The ball is a trigger of radius 0.2. It is built before the cannon, which keeps it
            // as prefabProiettile. It is switched off but not pooled.
            var palla = proiettile.AddComponent<CircleCollider2D>();
            palla.isTrigger = true;
            palla.radius = 0.2f;
            var scriptProiettile = proiettile.AddComponent<ProiettileTorrettaCannone>();
            scriptProiettile.velocita = 4;
            scriptProiettile.ombra = Oggetto("OmbraProiettile", proiettile.transform).transform;
            scriptProiettile.offset = new Vector3(0.1f, -0.1f, 0);
            proiettile.SetActive(false);
            var cannone = Oggetto("Cannone", radice.transform);
            var scriptCannone = cannone.AddComponent<TorrettaCannone>();
            scriptCannone.sogliaSparo = 1.2f;
            scriptCannone.mesh = Oggetto("MeshCannone", cannone.transform).transform;
            scriptCannone.squash = Oggetto("Canna", scriptCannone.mesh).AddComponent<SquashStretch>();
            // The muzzle point sits 0.4 along the cannon's local Y, the same axis the Verso
            // rotations aim.
            scriptCannone.boccaCannone = Punto("Bocca", cannone.transform, 0, 0.4f);
            scriptCannone.prefabProiettile = proiettile;
            scriptCannone.suonoCannone = Suono("cannone");
            controller.poolCannoni = Pool(pericoli, "PoolCannoni", cannone);
            cannone.SetActive(false);

            // Red starts at y -2.5 with its joystick at -750; blue mirrors it at 2.5 and 750.
            // NuovoRobot is declared after the return, but it can be called here because a local
            // function is visible throughout its enclosing method.
            controller.robotRosso = NuovoRobot(Giocatore.Rosso, -2.5f, -750);
            controller.robotBlu = NuovoRobot(Giocatore.Blu, 2.5f, 750);
            return radice;

            // Builds one robot at (0, y): a body sprite, a physics body, a 0.4-radius collider and
            // a RobotArena that points back to the shared controller. It then builds the robot's
            // joystick on the Controlli canvas.
            RobotArena NuovoRobot(Giocatore giocatore, float y, float yJoystick)
            {
                var oggetto = Punto("Robot" + giocatore, radice.transform, 0, y).gameObject;
                var corpo = Oggetto("Corpo", oggetto.transform, typeof(SpriteRenderer));
                var rigid = oggetto.AddComponent<Rigidbody2D>();
                // Gravity is off, so the robot does not fall along -Y. Drag 5 damps its velocity
                // whenever no force keeps it moving.
                rigid.gravityScale = 0;
                rigid.drag = 5;
                oggetto.AddComponent<CircleCollider2D>().radius = 0.4f;
                var robot = oggetto.AddComponent<RobotArena>();
                robot.giocatore = giocatore;
                robot.controller = controller;
                robot.myRigid = rigid;
                robot.vita = 3;
                robot.velocita = 100;
                robot.velocitaAlternativa = 40;
                robot.velocitaMassima = 3;
                robot.raggioStupidita = 1;
                robot.tempoInvulnerabilita = 1.5f;
                robot.tempoSpinta = 0.3f;
                robot.potenzaSpinta = 5;
                robot.direzione = Oggetto("Direzione", oggetto.transform).transform;
                robot.cingoli = Oggetto("Cingoli", oggetto.transform).transform;
                robot.particelleScintille = Oggetto("Scintille", oggetto.transform).AddComponent<ParticleSystem>();
                robot.suoniRobot = new[] { Suono("robot") };
                robot.scriptColore = oggetto.AddComponent<PartiDaColorare>();
                robot.scriptColore.coloreRosso = Color.red;
                robot.scriptColore.coloreBlu = Color.blue;
                robot.scriptColore.onStart = true;
                robot.scriptColore.giocatore = giocatore;
                robot.scriptColore.listaSprite = new[] { corpo.GetComponent<SpriteRenderer>() };

                var joystick = Joystick<JoystickMobile>("Joystick" + giocatore, controlli, yJoystick);
                // The eight markers are named by compass point plus player, and each sits 150
                // units from the joystick centre on each axis it uses. Diagonals such as NordEst
                // at (150, 150) therefore lie about 212 away, while cardinals lie at 150.
                foreach (var (verso, x, yVerso) in new[] { ("Nord", 0, 1), ("NordEst", 1, 1), ("Est", 1, 0), ("SudEst", 1, -1), ("Sud", 0, -1), ("SudOvest", -1, -1), ("Ovest", -1, 0), ("NordOvest", -1, 1) })
                    ((RectTransform)OggettoUI(verso + giocatore, joystick.transform).transform).anchoredPosition = new Vector2(x * 150, yVerso * 150);
                // The event must exist before AddPersistentListener can add to it. Being
                // persistent, the Muovi binding is serialised with the prefab.
                joystick.eventoOnKeep = new UnityEventVector2();
                UnityEventTools.AddPersistentListener(joystick.eventoOnKeep, robot.Muovi);
                return robot;
            }
        }
    }
}
