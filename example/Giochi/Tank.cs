/*
 * Builds the tank duel's prefab. Two local functions close over radice and controller: Comandi
 * makes a touch joystick with a sized box area, and Carro makes a tank with its bullet template,
 * pool, both joysticks, direction points and firing listeners. Both Carro calls must finish before
 * the cross-wiring that gives each tank the opponent's bullet pool and Rigidbody2D as its enemy.
 * After that come four boundary walls, a central dirt trigger, and four CPU waypoints in Blue's
 * half. The sign of y chooses each tank's side, rotation and joystick corners.
 */
using CalveNor.TalviDex.Macchinina;
using CalveNor.TalviDex.Tank;
using UnityEditor.Events;
using UnityEngine;
using static Host.Costruttore;

namespace Host
{
    public static partial class Giochi
    {
        /// <summary>
        /// Tank: i carri "TankRosso" (in basso, verso l'alto) e "TankBlu" (in alto, verso il basso) uno di fronte all'altro,
        /// lo "Sterrato" in mezzo, i waypoint della CPU nella metà Blu; per ogni giocatore il joystick che guida, "JoystickRosso"
        /// (in basso a sinistra) o "JoystickBlu" (in alto a destra), con i punti "Nord", "Est", "Sud", "Ovest" (per esempio
        /// "EstRosso"), e quello che gira la torretta e spara finché è tenuto, "JoystickSparoRosso" o "JoystickSparoBlu",
        /// ognuno toccabile nel suo quarto di schermo (il collider messo tra i due vertici da ResizeCollider).
        /// </summary>
        private static GameObject Tank()
        {
            var radice = Frames.CreatePrefab("Tank");
            var controller = radice.AddComponent<ControllerTank>();
            // Builds one joystick at (x, y). The knob's maximum travel is marked 0.8 to the right,
            // and the touch area runs between corners (-1.4, 1) and (1.4, -1), a 2.8 × 2 region.
            Joystick Comandi(string nome, Giocatore giocatore, float x, float y)
            {
                // The object name joins the prefix and the player, for example "JoystickRosso" or
                // "JoystickSparoBlu".
                var centro = Punto(nome + giocatore, radice.transform, x, y);
                var comandi = centro.gameObject.AddComponent<Joystick>();
                comandi.giocatore = giocatore;
                comandi.manopola = Oggetto("Manopola", centro).transform;
                comandi.distanzaMassima = Punto("DistanzaMassima", centro, 0.8f, 0);
                comandi.modificatoreManopola = 2f;
                comandi.tempoRitorno = 0.2f;
                var area = centro.gameObject.AddComponent<ResizeCollider>();
                area.boxCollider = centro.gameObject.AddComponent<BoxCollider>();
                area.verticeAltoSinistra = Punto("VerticeAltoSinistra", centro, -1.4f, 1f);
                area.verticeBassoDestra = Punto("VerticeBassoDestra", centro, 1.4f, -1f);
                // Calling Resize here sizes the BoxCollider from the two vertices at build time,
                // the same thing the inspector button does.
                area.Resize(); // il bottone dell'inspector
                centro.gameObject.AddComponent<Touchable>().giocatore = giocatore;
                return comandi;
            }
            Tank Carro(Giocatore giocatore, float y, float rotazione)
            {
                var corpo = Punto("Tank" + giocatore, radice.transform, 0, y);
                var baseCarro = Oggetto("BaseCarro", corpo).transform;
                var torretta = Oggetto("Torretta", corpo).transform;
                // The chained assignment gives the base and the turret the same start rotation: 0°
                // for Red, 180° for Blue.
                baseCarro.rotation = torretta.rotation = Quaternion.Euler(0, 0, rotazione);
                var torrettaMesh = Oggetto("TorrettaMesh", torretta).transform;
                var canna = Oggetto("Canna", torrettaMesh).transform;
                // The bullet template is parented to the root, not to the tank body, and is
                // deactivated before it is given to the pool.
                var proiettile = Oggetto("Proiettile" + giocatore, radice.transform);
                proiettile.AddComponent<SpriteRenderer>().sprite = Immagine("proiettile");
                proiettile.AddComponent<CircleCollider2D>().radius = 0.1f;
                proiettile.AddComponent<Rigidbody2D>().gravityScale = 0;
                proiettile.SetActive(false);
                // For Red (y = -2.5), x is -1.4 · Sign(2.5) = -1.4 and y is 4 · Sign(-2.5) = -4,
                // so the joystick sits at the bottom left. For Blue, the same formulas give (1.4,
                // 4), the top right.
                var joystick = Comandi("Joystick", giocatore, -1.4f * Mathf.Sign(-y), 4f * Mathf.Sign(y));
                // Each direction point sits half a unit from the joystick centre and is named with
                // the player, for example "EstRosso" at (0.5, 0).
                foreach (var (verso, x, yVerso) in new[] { ("Nord", 0, 1), ("Est", 1, 0), ("Sud", 0, -1), ("Ovest", -1, 0) })
                    Punto(verso + giocatore, joystick.transform, x * 0.5f, yVerso * 0.5f);
                // The firing joystick takes the opposite x of the driving one: (1.4, -4) for Red
                // and (-1.4, 4) for Blue.
                var sparo = Comandi("JoystickSparo", giocatore, 1.4f * Mathf.Sign(-y), 4f * Mathf.Sign(y));
                // I componenti dopo la gerarchia, come in un prefab
                corpo.gameObject.AddComponent<SpriteRenderer>().sprite = Immagine(corpo.name);
                corpo.gameObject.AddComponent<CircleCollider2D>().radius = 0.35f;
                var rigid = corpo.gameObject.AddComponent<Rigidbody2D>();
                rigid.gravityScale = 0;
                rigid.drag = 1;
                rigid.mass = 10;
                corpo.gameObject.AddComponent<Contatto>();
                var tank = corpo.gameObject.AddComponent<Tank>();
                tank.myRigid = rigid;
                tank.myTransform = corpo;
                tank.joystick = joystick;
                tank.joystickSparo = sparo;
                // The cast on the first tuple gives the array its element type, UnityAction. The
                // other method groups then convert to that type, which they could not do alone.
                foreach (var (evento, azione) in new[] { (sparo.eventoOnPress, (UnityEngine.Events.UnityAction)tank.OnPress),
                    (sparo.eventoOnKeep, tank.OnKeep), (sparo.eventoOnRelease, tank.OnRelease) })
                    UnityEventTools.AddPersistentListener(evento, azione);
                tank.vitaIniziale = 3;
                tank.sogliaSchivataProiettile = 2.5f;
                tank.giocatore = giocatore;
                tank.accelerazione = 4;
                tank.velocitaMassima = 2;
                tank.potenzaSterzo = 360;
                tank.potenzaGirataTorretta = 720;
                tank.sogliaEmissioneScia = 120;
                tank.modificatoreVolumeMotore = 0.3f;
                tank.lerpVolumeMotore = 5;
                tank.sogliaSparo = 0.5f;
                tank.coloreFumoNero = Color.black;
                tank.coloreFumoBianco = Color.white;
                tank.suonoSparo = Suono("sparo");
                tank.suonoColpito = Suono("colpito");
                // Each tank owns its own pool, named per player, for example
                // "PoolProiettiliRosso", built from its inactive bullet template.
                tank.poolProiettili = Pool(radice, "PoolProiettili" + giocatore, proiettile);
                tank.controllerTank = controller;
                tank.sciaDx = Oggetto("SciaDx", baseCarro).AddComponent<TrailRenderer>();
                tank.sciaSx = Oggetto("SciaSx", baseCarro).AddComponent<TrailRenderer>();
                tank.baseCarro = baseCarro;
                tank.torretta = torretta;
                tank.torrettaMesh = torrettaMesh;
                tank.canna = canna;
                tank.motore = corpo.gameObject.AddComponent<AudioSource>();
                tank.motoreSterrato = corpo.gameObject.AddComponent<AudioSource>();
                // Bullets leave from a point 0.6 along the barrel, so the muzzle follows the
                // turret's rotation.
                tank.posizioneDaDoveEsconoColpi = Punto("Uscita", canna, 0, 0.6f);
                tank.fumo = Oggetto("Fumo", baseCarro).AddComponent<ParticleSystem>();
                return tank;
            }

            controller.punteggioPerVincere = 3;
            controller.intervalloDifficoltaEasy = new Vector2(0.3f, 0.5f);
            controller.intervalloDifficoltaMedium = new Vector2(0.5f, 0.75f);
            controller.intervalloDifficoltaHard = new Vector2(0.75f, 1f);
            controller.differenzaDiPunteggioPerEstremiDifficolta = 2;
            controller.velocitaProiettili = 6;
            controller.tankRosso = Carro(Giocatore.Rosso, -2.5f, 0);
            controller.tankBlu = Carro(Giocatore.Blu, 2.5f, 180);
            // This cross-wiring needs both tanks. It can only come after both Carro calls, and
            // swapping the order would read a null tank.
            controller.tankRosso.poolSystemProiettiliAvversari = controller.tankBlu.poolProiettili;
            controller.tankBlu.poolSystemProiettiliAvversari = controller.tankRosso.poolProiettili;
            controller.tankRosso.nemico = controller.tankBlu.myRigid;
            controller.tankBlu.nemico = controller.tankRosso.myRigid;
            // The walls are 1 unit thick: sides at x ±3.3 (12 tall) and ends at y ±5.5 (8 wide).
            // Their inner faces fall at x ±2.8 and y ±5.0.
            foreach (var (x, y, larghezza, altezza) in new[] { (-3.3f, 0f, 1f, 12f), (3.3f, 0f, 1f, 12f), (0f, -5.5f, 8f, 1f), (0f, 5.5f, 8f, 1f) })
                Punto("Muro", radice.transform, x, y).gameObject.AddComponent<BoxCollider2D>().size = new Vector2(larghezza, altezza);
            var sterrato = Punto("Sterrato", radice.transform, 0, 0).gameObject;
            var areaSterrato = sterrato.AddComponent<BoxCollider2D>();
            // The dirt strip is a trigger 5.6 × 1.4 centred on the origin, covering y -0.7 to 0.7.
            areaSterrato.size = new Vector2(5.6f, 1.4f);
            areaSterrato.isTrigger = true;
            sterrato.AddComponent<PistaMacchinine>();
            controller.listaWaypoint = new WaypointMacchinina[4];
            for (int i = 0; i < 4; i++)
            {
                // Positions run (-1.8, 3.2), (1.8, 3.2), (1.8, 1), (-1.8, 1) for i = 0..3. That
                // makes a rectangle in Blue's half, visited clockwise.
                var waypoint = Punto("Waypoint" + i, radice.transform, i == 1 || i == 2 ? 1.8f : -1.8f, i < 2 ? 3.2f : 1f).gameObject;
                var area = waypoint.AddComponent<CircleCollider2D>();
                area.radius = 0.4f;
                area.isTrigger = true;
                controller.listaWaypoint[i] = waypoint.AddComponent<WaypointMacchinina>();
                // Each waypoint's number equals its index in listaWaypoint.
                controller.listaWaypoint[i].numeroWaypoint = i;
            }
            return radice;
        }
    }
}
