/*
 * Builds the HappyBirds prefab in code: a root with wall, floor, ceiling and touch anchors, a
 * spike holder with two eight-spike columns, two kinematic birds, and a HappyBirdsController that
 * the other pieces are wired to. Local helpers create trigger boxes, particle systems, spike
 * columns and birds, each under the root or a given transform. The controller is added before the
 * birds so each bird can receive it. The spike controller receives both columns and is then handed
 * to the controller and to each bird. Numeric tuning is set last, before the root is returned.
 */
using System.Collections.Generic;
using CalveNor.TalviDex.HappyBirds;
using UnityEngine;
using static Host.Costruttore;

namespace Host
{
    public static partial class Giochi
    {
        /// <summary>
        /// HappyBirds: "UccelloRosso" e "UccelloBlu" volano tra i muri di un campo alto da 4.5 a 15.5; "ToccoRosso" e
        /// "ToccoBlu" segnano le due metà dello schermo che li fanno saltare. Ogni muro ha una colonna di otto spine sul suo
        /// binario, girato lungo il muro: la colonna scorre in su e in giù (SpikeController ne sposta la x).
        /// </summary>
        private static GameObject HappyBirds()
        {
            var radice = Frames.CreatePrefab("HappyBirds");
            // Adds a trigger BoxCollider2D of the given size to a new child, so walls, floor,
            // ceiling and spikes report overlaps instead of blocking; it returns the Transform so
            // callers can place it.
            Transform Urto(string nome, Transform padre, Vector2 misura)
            {
                var urto = Oggetto(nome, padre).transform;
                var box = urto.gameObject.AddComponent<BoxCollider2D>();
                box.size = misura;
                box.isTrigger = true;
                return urto;
            }
            ParticleSystem Particelle(string nome, Transform padre) => Oggetto(nome, padre).AddComponent<ParticleSystem>();

            var sinistra = Punto("Sinistra", radice.transform, -2.6f, 10f);
            var destra = Punto("Destra", radice.transform, 2.6f, 10f);
            var basso = Punto("Basso", radice.transform, 0f, 4.5f);
            var alto = Punto("Alto", radice.transform, 0f, 11.5f);
            Punto("ToccoRosso", radice.transform, -1.4f, 0f);
            Punto("ToccoBlu", radice.transform, 1.4f, 0f);
            var spine = Oggetto("Spine", radice.transform).AddComponent<SpikeController>();
            // The rail is rotated 90 degrees and scaled 1.5, and the column inside it is turned
            // back by -90, so the net rotation is zero and the spikes stack upright while the rail
            // keeps its own turned axes.
            Transform Colonna(string nome, float x, string punteCampo)
            {
                var binario = Punto("Binario" + nome, spine.transform, x, 13.7f);
                binario.localRotation = Quaternion.Euler(0, 0, 90);
                binario.localScale = new Vector3(1.5f, 1.5f, 1f);
                var colonna = Oggetto(nome, binario).transform;
                colonna.localRotation = Quaternion.Euler(0, 0, -90);
                var punte = new List<Transform>();
                for (int i = 0; i < 8; i++)
                {
                    var punta = Urto("Spina" + nome + i, colonna, new Vector2(0.3f, 0.5f));
                    // Spikes are 0.3 apart in column space; with the rail's 1.5 scale they land
                    // 0.45 world units apart, so the eighth (i = 7) sits 3.15 above the column
                    // origin.
                    punta.localPosition = new Vector3(0, i * 0.3f, 0);
                    punta.gameObject.AddComponent<SpriteRenderer>().sprite = Immagine("Spina");
                    punte.Add(punta);
                }
                // The eight spike transforms go to the field named by punteCampo, while the caller
                // stores the returned column under "left" or "right".
                Imposta(spine, punteCampo, punte);
                return colonna;
            }
            Imposta(spine, "left", Colonna("SpineSinistra", -2.6f, "leftSpikes"));
            Imposta(spine, "right", Colonna("SpineDestra", 2.6f, "rightSpikes"));
            spine.speedMultiplier = 60f;

            // The controller must exist before Uccello runs, since each bird and the spike
            // controller keep a reference to it.
            var controller = radice.AddComponent<HappyBirdsController>();
            spine.happyBirdsController = controller;
            // Each bird starts at height 10 with a 0.3 trigger circle and a kinematic Rigidbody2D,
            // which physics forces and gravity do not move, so only scripts drive it; three sprite
            // children hold the normal, jumping and dead looks.
            Bird Uccello(Giocatore giocatore, float x)
            {
                var corpo = Punto("Uccello" + giocatore, radice.transform, x, 10f);
                var bird = corpo.gameObject.AddComponent<Bird>();
                corpo.gameObject.AddComponent<CircleCollider2D>().radius = 0.3f;
                corpo.GetComponent<CircleCollider2D>().isTrigger = true;
                bird.rigidbody2d = corpo.gameObject.AddComponent<Rigidbody2D>();
                bird.rigidbody2d.bodyType = RigidbodyType2D.Kinematic;
                bird.color = giocatore;
                bird.normalBird = Oggetto("Normale", corpo, typeof(SpriteRenderer));
                bird.jumpingBird = Oggetto("Salto", corpo, typeof(SpriteRenderer));
                bird.deadBird = Oggetto("Morto", corpo, typeof(SpriteRenderer));
                bird.jumpParticle = Particelle("Scia", corpo);
                Imposta(bird, "happpyBirdsController", controller);
                Imposta(bird, "spikeController", spine);
                return bird;
            }
            // Red starts at x -1.5 and Blue at 1.5, both inside the side walls at x -2.6 and 2.6.
            Imposta(controller, "redBird", Uccello(Giocatore.Rosso, -1.5f));
            Imposta(controller, "blueBird", Uccello(Giocatore.Blu, 1.5f));
            Imposta(controller, "cam", Camera.main);
            Imposta(controller, "spikeController", spine);
            Imposta(controller, "redJump", Particelle("SaltoRosso", radice.transform));
            Imposta(controller, "blueJump", Particelle("SaltoBlu", radice.transform));
            Imposta(controller, "leftWall", Oggetto("MuroSinistro", sinistra, typeof(SpriteRenderer)).transform);
            Imposta(controller, "rightWall", Oggetto("MuroDestro", destra, typeof(SpriteRenderer)).transform);
            Imposta(controller, "floor", Oggetto("Pavimento", basso, typeof(SpriteRenderer)).transform);
            Imposta(controller, "ceiling", Oggetto("Soffitto", alto, typeof(SpriteRenderer)).transform);
            // The collision boxes share the anchors of the wall, floor and ceiling sprites: 0.2 by
            // 12 for each side wall and 6 by 0.4 for floor and ceiling.
            controller.leftCollideWall = Urto("UrtoSinistro", sinistra, new Vector2(0.2f, 12f));
            controller.rightCollideWall = Urto("UrtoDestro", destra, new Vector2(0.2f, 12f));
            controller.collideFloor = Urto("UrtoPavimento", basso, new Vector2(6f, 0.4f));
            controller.collideCeiling = Urto("UrtoSoffitto", alto, new Vector2(6f, 0.4f));
            controller.leftHit = Particelle("ColpoSinistro", sinistra);
            controller.rightHit = Particelle("ColpoDestro", destra);
            controller.punteggioPerVincere = 5;
            controller.gravity = 2.5f;
            controller.gravityAfterDead = 8f;
            Imposta(controller, "xSpeed", 1.2f);
            controller.jumpForce = 1.8f;
            controller.rotationOnDeath = new Vector2(-90f, 90f);
            controller.delayBeforeNextSpike = 0.3f;
            controller.delayBeforeNextRound = 1f;
            controller.jumpSound = Suono("salto");
            controller.hitWallSound = Suono("muro");
            controller.dieSound = Suono("morte");
            controller.PVPSpikeInterval = new Vector2Int(2, 4);
            controller.easySpikeInterval = new Vector2Int(1, 2);
            controller.mediumSpikeInterval = new Vector2Int(2, 3);
            controller.hardSpikeInterval = new Vector2Int(3, 4);
            controller.powerUpColors = new[] { Color.red, Color.blue };
            return radice;
        }
    }
}
