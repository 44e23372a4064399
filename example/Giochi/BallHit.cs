/*
 * Builds the beach-ball duel prefab and its helper prefabs: shared splash effect, one bullet
 * prefab per colour, side walls, the beach ball, two cannons with a shared movement handler, a
 * switched-off CPU object, fire buttons and the BallHitController. Bullets and the splash are
 * separate prefabs made first, because the cannons, the ball's soft collider and the controller
 * all point to them. The bullet layer is told to ignore layer 2, which the landing marker uses, so
 * bullets pass through it. Many fields are reached through Imposta with the member name written as
 * a string, so those strings must match the components' own field names.
 */
using System.Collections.Generic;
using CalveNor.TalviDex.BallHit;
using UnityEditor.Events;
using UnityEngine;
using static Host.Costruttore;

namespace Host
{
    public static partial class Giochi
    {
        /// <summary>
        /// The layer for every bullet prefab, also the one excluded from collisions with layer 2.
        /// </summary>
        private const int LivelloProiettili = 8;

        /// <summary>
        /// BallHit: il cannone Rosso in basso e il Blu in alto girano; "FuocoRosso" e "FuocoBlu" sparano. La palla da spiaggia
        /// corre sulla linea tra i due cannoni (x fissa: la fisica di qui non fa rimbalzare); i muri ai lati fanno rimbalzare i
        /// proiettili; le linee di porta a y = -3.2 e 3.2; al centro il punto d'atterraggio della palla ("Wall").
        /// </summary>
        private static GameObject BallHit()
        {
            var radice = Frames.CreatePrefab("BallHit");
            // The splash prefab carries both the particle system and the component that is linked
            // to it on the next lines.
            var schizzo = Frames.CreatePrefab("Schizzo", typeof(ParticleSystem), typeof(ClearParticleEffectRemains));
            Effetto(schizzo);
            Imposta(schizzo.GetComponent<ClearParticleEffectRemains>(), "particleEffect", schizzo.GetComponent<ParticleSystem>());
            var effettoSchizzo = schizzo.GetComponent<ParticleSystem>();
            // Both bullet prefabs share the one splash effect.
            var proiettileRosso = Proiettile("ProiettileRosso", Giocatore.Rosso, effettoSchizzo);
            var proiettileBlu = Proiettile("ProiettileBlu", Giocatore.Blu, effettoSchizzo);
            // A global physics setting, not tied to this prefab: from here on nothing on layer 8
            // collides with layer 2.
            Physics2D.IgnoreLayerCollision(2, LivelloProiettili);

            // Walls at x = -2.6 and 2.6, 0.4 wide, so their inner faces are at -2.4 and 2.4 and
            // they reach 6 units above and below the centre.
            foreach (var x in new[] { -2.6f, 2.6f })
            {
                var muro = Oggetto(x < 0 ? "MuroSinistro" : "MuroDestro", radice.transform, typeof(BoxCollider2D));
                muro.tag = "Wall";
                muro.transform.localPosition = new Vector3(x, 0, 0);
                muro.GetComponent<BoxCollider2D>().size = new Vector2(0.4f, 12);
            }
            var centro = Oggetto("Centro", radice.transform);
            var atterraggio = Oggetto("Atterraggio", radice.transform, typeof(BoxCollider2D));
            atterraggio.tag = "Wall";
            // Layer 2 makes bullets pass through the landing marker despite its "Wall" tag.
            atterraggio.layer = 2;
            atterraggio.GetComponent<BoxCollider2D>().size = new Vector2(0.2f, 0.2f);

            var palla = Oggetto("PallaSpiaggia", radice.transform, typeof(Rigidbody2D), typeof(CircleCollider2D));
            var corpo = palla.GetComponent<Rigidbody2D>();
            corpo.gravityScale = 0;
            corpo.drag = 1;
            // The ball may move only in y, on the line between the two cannons.
            corpo.constraints = RigidbodyConstraints2D.FreezePositionX;
            palla.GetComponent<CircleCollider2D>().radius = 1.1f;
            Oggetto("Scia", palla.transform, typeof(ParticleSystem));
            // The padding is a trigger of radius 1.45, 0.35 beyond the solid radius of 1.1.
            var imbottitura = Oggetto("Imbottitura", palla.transform, typeof(CircleCollider2D), typeof(BallSoftCollider));
            imbottitura.GetComponent<CircleCollider2D>().radius = 1.45f;
            imbottitura.GetComponent<CircleCollider2D>().isTrigger = true;
            var morbido = imbottitura.GetComponent<BallSoftCollider>();
            Imposta(morbido, "ballRigidbody", corpo);
            // The soft collider reads its bullet settings from the red bullet prefab only.
            Imposta(morbido, "bulletSettings", proiettileRosso.GetComponent<BulletSettings>());
            Imposta(morbido, "shootForce", 6f);
            var gestorePalla = palla.AddComponent<BeachBallHandler>();
            Imposta(gestorePalla, "spawnPos", centro.transform);
            Imposta(gestorePalla, "ballIcon", atterraggio.transform);
            gestorePalla.beachBallRigidbody = corpo;
            Imposta(gestorePalla, "beachBallCollider", imbottitura.GetComponent<CircleCollider2D>());
            Imposta(gestorePalla, "timeToScaleDown", 0.3f);
            Imposta(gestorePalla, "timeToScaleBack", 0.3f);
            Imposta(gestorePalla, "smoothSetUp", TipoCurvaAnimazione.Smooth);

            // One movement handler drives both cannons; each Cannone call registers its shadow
            // duck on it.
            var movimento = Oggetto("Movimento", radice.transform).AddComponent<CannonMovementHandler>();
            movimento.spinSpeed = 60;
            Imposta(movimento, "smoothSetUp", TipoCurvaAnimazione.Smooth);
            var rosso = Cannone("Rosso", "Rossa", Giocatore.Rosso, -4.3f, radice, movimento, proiettileRosso);
            var blu = Cannone("Blu", "Blu", Giocatore.Blu, 4.3f, radice, movimento, proiettileBlu);
            // The handler gets the turning barrel, not the cannon root, for each colour.
            movimento.cannonRed = rosso.cannonObj;
            movimento.cannonBlue = blu.cannonObj;

            // The CPU object lives under the root and is switched off at the end of this block.
            var cpu = Oggetto("CPU", radice.transform);
            var mira = cpu.AddComponent<BotSense>();
            var difficolta = ScriptableObject.CreateInstance<DifficultyScriptableObject>();
            // One entry per level, each giving values for shooting straight, shooting off angle
            // and missing, in that order.
            difficolta.difficultyList = new List<Difficulty>
            {
                Probabilita(Difficolta.Facile, 0.3f, 0.1f, 0.3f),
                Probabilita(Difficolta.Medio, 0.5f, 0.2f, 0.15f),
                Probabilita(Difficolta.Difficile, 0.75f, 0.15f, 0.05f),
            };
            Imposta(mira, "difficultyScriptableObject", difficolta);
            Imposta(mira, "beachBall", palla.transform);
            Imposta(mira, "ballCollider", imbottitura.GetComponent<CircleCollider2D>());
            // Three aim points under the Blue barrel at x = -0.3, 0 and 0.3, all at y = 0.6, the
            // same height as the barrel's outlet.
            foreach (var (campo, nome, x) in new[] { ("offsetObjectLeft", "MiraSinistra", -0.3f), ("validatorObject", "Mirino", 0f), ("offsetObjectRight", "MiraDestra", 0.3f) })
            {
                var punto = Oggetto(nome, blu.cannonObj.transform);
                punto.transform.localPosition = new Vector3(x, 0.6f, 0);
                Imposta(mira, campo, punto.transform);
            }
            // Switched off here; the controller gets it as controlliGiocatoreCPU.
            cpu.SetActive(false);

            var canvas = Canvas("UIBallHit", radice.transform);
            // Persistent listeners are stored in the button's serialized event, so the binding
            // stays in the saved prefab.
            UnityEventTools.AddPersistentListener(Bottone("FuocoRosso", canvas.transform, null).onClick, rosso.Shoot);
            UnityEventTools.AddPersistentListener(Bottone("FuocoBlu", canvas.transform, null).onClick, blu.Shoot);

            // Made after the CPU sense object, so its gameController link is set right after.
            var ballHit = radice.AddComponent<BallHitController>();
            Imposta(mira, "gameController", ballHit);
            ballHit.punteggioPerVincere = 3;
            ballHit.intervalloDifficoltaEasy = new Vector2(0f, 0.3f);
            ballHit.intervalloDifficoltaMedium = new Vector2(0.3f, 0.7f);
            ballHit.intervalloDifficoltaHard = new Vector2(0.7f, 1f);
            ballHit.differenzaDiPunteggioPerEstremiDifficolta = 2;
            ballHit.controlliGiocatoreCPU = cpu;
            // The Blue cannon is the one the CPU plays.
            ballHit.cpuPlayer = blu;
            // The interval runs from -3.2 to 3.2, the goal lines' heights.
            ballHit.interval = new Vector2(-3.2f, 3.2f);
            ballHit.timeToReArmCannon = 3.5f;
            ballHit.winScreenCallbackTime = 1f;
            ballHit.redCannon = rosso.gameObject;
            ballHit.blueCannon = blu.gameObject;
            ballHit.beachBall = palla;
            Imposta(ballHit, "beachBallHandler", gestorePalla);
            Imposta(ballHit, "cannonMovementHandler", movimento);
            // The same splash system fills the bullet particle field and both colour effect
            // fields.
            Imposta(ballHit, "bulletParticle", effettoSchizzo);
            Imposta(ballHit, "redBulletFX", effettoSchizzo);
            Imposta(ballHit, "blueBulletFX", effettoSchizzo);
            Imposta(ballHit, "bluePlayerScored", Oggetto("GoalBlu", radice.transform, typeof(ParticleSystem)).GetComponent<ParticleSystem>());
            Imposta(ballHit, "redPlayerScored", Oggetto("GoalRosso", radice.transform, typeof(ParticleSystem)).GetComponent<ParticleSystem>());
            Imposta(ballHit, "bulletHitWall", new[] { Suono("muro") });
            Imposta(ballHit, "bulletHitBeachBall", new[] { Suono("palla") });
            Imposta(ballHit, "beachBallShrinkAudio", new[] { Suono("sgonfia") });
            return radice;
        }

        /// <summary>
        /// Un cannone: la base (che si accende quando si può sparare), la canna che gira con l'uscita dei proiettili
        /// e l'ombra dell'anatra; il Blu è girato verso il basso.
        /// </summary>
        private static CannonSettings Cannone(string colore, string coloreF, Giocatore giocatore, float y, GameObject radice,
            CannonMovementHandler movimento, GameObject proiettile)
        {
            var cannone = Oggetto("Cannone" + colore, radice.transform, typeof(Shaker));
            cannone.transform.localPosition = new Vector3(0, y, 0);
            // A positive y means the Blue cannon, which is turned 180 degrees to face down.
            if (y > 0) cannone.transform.localRotation = Quaternion.Euler(0, 0, 180);
            cannone.GetComponent<Shaker>().usaVolumi = false;
            var canna = Oggetto("Canna" + coloreF, cannone.transform, typeof(InputValidation));
            canna.GetComponent<InputValidation>().canRotate = true;
            var uscita = Oggetto("Uscita" + coloreF, canna.transform, typeof(ParticleSystem));
            uscita.transform.localPosition = new Vector3(0, 0.6f, 0);
            // The shadow duck goes to the handler's red or blue field according to the player.
            Imposta(movimento, giocatore == Giocatore.Rosso ? "redShadowDuck" : "blueShadowDuck", Oggetto("Ombra" + coloreF, cannone.transform));

            // Settings are added after the barrel, outlet and shadow exist, since they point to
            // them.
            var impostazioni = cannone.AddComponent<CannonSettings>();
            impostazioni.player = giocatore;
            impostazioni.cannonObj = canna;
            // Bullets spawn at the outlet, 0.6 along the barrel.
            impostazioni.bulletSpawnPos = uscita.transform;
            impostazioni.shootThreshold = new Vector2(-8, 8);
            impostazioni.shootForce = 8;
            impostazioni.shootSound = new[] { Suono("sparo") };
            Imposta(impostazioni, "cooldownBetweenShots", 0.8f);
            Imposta(impostazioni, "timeToReArmCannon", 0.5f);
            Imposta(impostazioni, "cannonMovement", movimento);
            Imposta(impostazioni, "shootParticle", uscita.GetComponent<ParticleSystem>());
            Imposta(impostazioni, "shakerEffect", cannone.GetComponent<Shaker>());
            Imposta(impostazioni, "bulletPrefab", proiettile);
            Imposta(impostazioni, "baseIndicator", Oggetto("Base" + coloreF, cannone.transform));
            return impostazioni;
        }

        /// <summary>
        /// A standalone prefab: every bullet has the "Bullet" tag, the bullet layer and a
        /// 0.2-radius circle with no gravity.
        /// </summary>
        private static GameObject Proiettile(string nome, Giocatore colore, ParticleSystem schizzo)
        {
            var proiettile = Frames.CreatePrefab(nome, typeof(Rigidbody2D), typeof(CircleCollider2D));
            proiettile.tag = "Bullet";
            proiettile.layer = LivelloProiettili;
            proiettile.GetComponent<Rigidbody2D>().gravityScale = 0;
            proiettile.GetComponent<CircleCollider2D>().radius = 0.2f;
            var impostazioni = proiettile.AddComponent<BulletSettings>();
            impostazioni.bulletColor = colore;
            impostazioni.SpinValue = 0.5f;
            Imposta(impostazioni, "bulletLifeTime", 4f);
            Imposta(impostazioni, "splashFX", schizzo);
            // Each bullet carries both red and blue spark effects as its children.
            Imposta(impostazioni, "redBulletFX", Oggetto("ScintilleRosse", proiettile.transform, typeof(ParticleSystem)).GetComponent<ParticleSystem>());
            Imposta(impostazioni, "blueBulletFX", Oggetto("ScintilleBlu", proiettile.transform, typeof(ParticleSystem)).GetComponent<ParticleSystem>());
            return proiettile;
        }

        /// <summary>
        /// Builds one difficulty level; the three values go to the straight, off-angle and missing
        /// states in that order.
        /// </summary>
        private static Difficulty Probabilita(Difficolta codice, float dritto, float sbieco, float mancato) => new Difficulty
        {
            difficultyCode = codice,
            states = new List<StateProbability>
            {
                new StateProbability { state = StateProbability.StateName.ShootStraight, probabilityRange = dritto },
                new StateProbability { state = StateProbability.StateName.ShootOffAngle, probabilityRange = sbieco },
                new StateProbability { state = StateProbability.StateName.Missing, probabilityRange = mancato },
            }
        };

        private static void Effetto(GameObject effetto)
        {
            // main is a struct accessor that writes through to the particle system, so setting its
            // fields works without assigning it back.
            var principale = effetto.GetComponent<ParticleSystem>().main;
            // One non-looping run of one second.
            principale.loop = false;
            principale.duration = 1f;
        }
    }
}
