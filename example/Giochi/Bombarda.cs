/*
 * Builds the Bombarda prefab. Under one root it places the field corners, a set of template
 * objects (ball, dust, soldiers, explosions) and, for each of the two players, a castle with its
 * cannon, muzzle and object pools. The templates are made first and then passed to Pool for every
 * castle. Only after all pools exist are the templates hidden. A single layer index links three
 * places: the layer given to the soldiers, the layer mask the cannons use and the layer name the
 * ball uses. Those three must stay on the same layer.
 */
using CalveNor.TalviDex.Bombarda;
using UnityEngine;
using static Host.Costruttore;
using Cannone = CalveNor.TalviDex.Bombarda.Bombarda;

namespace Host
{
    public static partial class Giochi
    {
        /// <summary>
        /// Layer index shared by the soldier objects, the cannons' mask (1 &lt;&lt; 8 = 256) and
        /// the layer name given at the start of Bombarda.
        /// </summary>
        private const int LayerSoldati = 8;

        /// <summary>
        /// Bombarda: il castello Rosso in basso ("BombardaRossa"), il Blu in alto ("BombardaBlu"), da tenere premuti
        /// per caricare il cannone e rilasciare per sparare; i soldati nascono sulla diagonale del campo e marciano sul
        /// castello avversario. I cannoni stanno fuori dai castelli: il Blu, girato verso il suo giocatore, non li gira.
        /// </summary>
        private static GameObject Bombarda()
        {
            // The name is set before any soldier is built. It must equal the "Soldati" string that
            // Palla gives the ball.
            LayerMask.SetLayerName(LayerSoldati, "Soldati");
            var radice = Frames.CreatePrefab("Bombarda");
            var oggetti = Oggetto("Oggetti", radice.transform);
            var controller = radice.AddComponent<ControllerBombarda>();
            controller.velocitaSoldatiMinima = 1.2f;
            controller.velocitaSoldatiMassima = 2f;
            controller.vitaIniziale = 5;
            controller.tempoPerDifficoltaMassima = 1f;
            controller.curvaAumentoDifficolta = AnimationCurve.Linear(0, 0, 1, 1);
            controller.intervalloTempoSpawn = new Vector2(2.5f, 1.2f);
            controller.intervalloVelocitaPendolo = new Vector2(1f, 2f);
            controller.cur.durataPartita = 20f;
            controller.attesaFinePartita = 3f;
            // The corners at (-2.2, 2.5) and (2.2, -2.5) bound a field 4.4 units wide and 5 tall.
            controller.puntoCampoAltoSinistra = Oggetto("CampoAltoSinistra", radice.transform).transform;
            controller.puntoCampoAltoSinistra.localPosition = new Vector3(-2.2f, 2.5f, 0);
            controller.puntoCampoBassoDestra = Oggetto("CampoBassoDestra", radice.transform).transform;
            controller.puntoCampoBassoDestra.localPosition = new Vector3(2.2f, -2.5f, 0);
            // Index order matters below: 0 ball, 1 dust, 2 red soldier, 3 blue soldier, 4 red
            // explosion and 5 blue explosion.
            var sagome = new[] { Oggetto("Palla", oggetti.transform), Oggetto("Polverone", oggetti.transform),
                Soldato("SoldatoRosso", oggetti), Soldato("SoldatoBlu", oggetti),
                Oggetto("EsplosioneSoldatoRosso", oggetti.transform, typeof(ParticleSystem)),
                Oggetto("EsplosioneSoldatoBlu", oggetti.transform, typeof(ParticleSystem)) };
            Palla(sagome[0]);
            Oggetto("Fumo", sagome[1].transform, typeof(ParticleSystem));
            // The sign verso places each side: red takes -1, so its castle sits at y -4.2 and its
            // cannon at -3.5; blue takes 1 and uses the same values above the centre.
            foreach (var (giocatore, nome, verso) in new[] { (Giocatore.Rosso, "Rossa", -1f), (Giocatore.Blu, "Blu", 1f) })
            {
                var castello = Oggetto("Bombarda" + nome, radice.transform);
                castello.transform.localPosition = new Vector3(0, 4.2f * verso, 0);
                castello.AddComponent<BoxCollider2D>().size = new Vector2(5.6f, 1.6f);
                castello.AddComponent<Touchable>();
                castello.AddComponent<AudioSource>();
                var bombarda = castello.AddComponent<Cannone>();
                bombarda.giocatore = giocatore;
                bombarda.velocitaRiempimentoCannone = 1f;
                bombarda.risoluzioneRaycast = 1;
                bombarda.velocitaPalla = 16f;
                bombarda.lunghezzaRaggio = 0.1f;
                bombarda.raggioCircleCast = 2.5f;
                bombarda.coloreRosso = new Color(0.9f, 0.2f, 0.2f);
                bombarda.coloreBlu = new Color(0.2f, 0.4f, 0.9f);
                bombarda.coloreDannoCastello = Color.black;
                bombarda.intervalloShake = new Vector2(0.3f, 0.15f);
                bombarda.intervalloPitchCannone = new Vector2(1f, 2f);
                // The mask selects only the soldiers' layer, so the cannon's casts look at
                // soldiers alone.
                bombarda.layerMaskSoldati = 1 << LayerSoldati;
                bombarda.percentualeSpawnVelocitaMarciaDelSoldato = 1f;
                bombarda.sfondoCastello = Oggetto("Castello", castello.transform, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>();
                bombarda.pedana = Oggetto("Pedana", castello.transform, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>();
                // Each castle gets exactly three merlons, "Merlo0" to "Merlo2", while a single
                // broken-merlon sprite is shared among them.
                bombarda.listaMerletti = new SpriteRenderer[3];
                for (int i = 0; i < 3; i++)
                    bombarda.listaMerletti[i] = Oggetto("Merlo" + i, castello.transform, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>();
                bombarda.spriteMerlettiRotti = new[] { Immagine("MerloRotto") };
                bombarda.suonoCaricamento = Oggetto("Caricamento", castello.transform, typeof(AudioSource)).GetComponent<AudioSource>();
                bombarda.suonoCannone = Suono("cannone");
                bombarda.suonoPuff = new[] { Suono("puff") };
                bombarda.suoniSpada = new[] { Suono("spada") };

                // The cannon is a child of the root, not of the castle, so it keeps its own
                // position and rotation apart from the castle object.
                var cannone = Oggetto("Cannone" + nome, radice.transform, typeof(SpriteRenderer), typeof(Shaker));
                cannone.transform.localPosition = new Vector3(0, 3.5f * verso, 0);
                bombarda.meshCannone = cannone.transform;
                bombarda.shakerCannone = cannone.GetComponent<Shaker>();
                bombarda.squash = cannone.AddComponent<SquashStretch>();
                bombarda.squash.stretch = 0.3f;
                bombarda.squash.modificatore = 1f;
                bombarda.squash.velocita = 4f;
                bombarda.squash.curva = new AnimationCurve(new Keyframe(0, 0), new Keyframe(0.5f, 1), new Keyframe(1, 0));
                bombarda.boccaCannone = Oggetto("Bocca" + nome, radice.transform).transform;
                // The muzzle copies the cannon's local position; both are children of the root, so
                // they share one space. Its rotation of -90 * verso gives 90 degrees for red and
                // -90 for blue.
                bombarda.boccaCannone.localPosition = cannone.transform.localPosition;
                bombarda.boccaCannone.localRotation = Quaternion.Euler(0, 0, -90 * verso);

                bombarda.poolPalle = Pool(oggetti, "Palle" + nome, sagome[0]);
                bombarda.poolPolverone = Pool(oggetti, "Polverone" + nome, sagome[1]);
                // Each castle pools soldiers of its own colour: template 2 for red and template 3
                // for blue.
                bombarda.poolSoldati = Pool(oggetti, "Soldati" + nome, sagome[giocatore == Giocatore.Rosso ? 2 : 3]);
                // Contro questo castello marciano i soldati dell'avversario: le loro esplosioni
                if (giocatore == Giocatore.Rosso) bombarda.poolParticelleEsplosioneSoldatoBlu = Pool(oggetti, "EsplosioniBlu", sagome[5]);
                else bombarda.poolParticelleEsplosioneSoldatoRosso = Pool(oggetti, "EsplosioniRosse", sagome[4]);
            }
            // The templates are deactivated only after every pool above has been given them.
            foreach (var sagoma in sagome) sagoma.SetActive(false);
            return radice;
        }

        /// <summary>
        /// Only the soldier's root object is put on the soldiers' layer; the Corpo, Elmo and Ombra
        /// children keep their default layer.
        /// </summary>
        private static GameObject Soldato(string nome, GameObject contenitore)
        {
            var soldato = Oggetto(nome, contenitore.transform, typeof(Animator));
            soldato.layer = LayerSoldati;
            soldato.AddComponent<CircleCollider2D>().radius = 0.35f;
            var corpo = Oggetto("Corpo", soldato.transform, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>();
            var elmo = Oggetto("Elmo", soldato.transform, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>();
            var ombra = Oggetto("Ombra", soldato.transform, typeof(SpriteRenderer));
            var script = soldato.AddComponent<SoldatoMedievale>();
            script.animatore = soldato.GetComponent<Animator>();
            script.ombra = ombra.transform;
            script.spriteDaColorare = new[] { corpo };
            script.elmo = elmo;
            // The helmet sprites are ordered red first, then blue.
            script.spriteElmi = new[] { Immagine("ElmoRosso"), Immagine("ElmoBlu") };
            return soldato;
        }

        /// <summary>
        /// The ball template gets its shadow, explosion, in-air collider and trail. Its impact
        /// radius is 1.5, and the shadow offset is given as a start value of 0.2 and an end value
        /// of 0.6.
        /// </summary>
        private static void Palla(GameObject palla)
        {
            var script = palla.AddComponent<PallaBombarda>();
            script.ombra = Oggetto("Ombra", palla.transform, typeof(SpriteRenderer)).transform;
            script.particellaEsplosione = Oggetto("Esplosione", palla.transform, typeof(ParticleSystem)).GetComponent<ParticleSystem>();
            script.colliderInAria = Oggetto("ColliderInAria", palla.transform, typeof(CircleCollider2D)).GetComponent<CircleCollider2D>();
            script.trail = palla.AddComponent<TrailRenderer>();
            script.raggioImpatto = 1.5f;
            script.offsetOmbraIniziale = 0.2f;
            script.offsetOmbraFinale = 0.6f;
            // The layer is given by name here, not by index, so it must stay equal to the name set
            // for LayerSoldati.
            script.layerSoldati = "Soldati";
            script.suonoMassoRotto = Suono("massoRotto");
        }
    }
}
