/*
 * Builds the mice game's prefab. The root is tagged, and under it sit a container of six effect
 * templates, the cheese (mesh, shadow, trigger), a container for cat paws, and a shared centre
 * point. A ControllerTopolini gets the difficulty, paw-timer and cheese-area settings, then two
 * mice and two paws from local functions that close over radice, controller, zampe and centro. The
 * layers tie things together: mice use 16, each paw's physical collider uses 17, and each mouse's
 * danger mask selects 17.
 */
using CalveNor.TalviDex.Topolini;
using UnityEngine;
using UnityEngine.Rendering;
using static Host.Costruttore;

namespace Host
{
    public static partial class Giochi
    {
        /// <summary>
        /// Topolini: "TopolinoRosso" nella sua tana in basso e "TopolinoBlu" in alto corrono lungo il mezzo verso il formaggio, che
        /// compare a un'altezza a caso della sua area al centro; le zampe del gatto "ZampaSinistra" e "ZampaDestra" entrano dai lati
        /// a un'altezza a caso della stessa area e si abbattono sul mezzo. Un tocco su un topo lo stordisce.
        /// </summary>
        private static GameObject Topolini()
        {
            // Layer 17 gives the mask 1 << 17 = 131072 used by the mice. The paws' physical
            // colliders must stay on the same constant.
            const int LayerTopolini = 16, LayerZampe = 17;
            // Layer 16, where the mice are placed, is registered under the name "Player".
            LayerMask.SetLayerName(LayerTopolini, "Player");
            var radice = Frames.CreatePrefab("Topolini");
            radice.tag = "ControllerTopolini";
            var prefabEffetti = Oggetto("PrefabEffetti", radice.transform);
            // The order matters: the last name, "FormaggioPreso", is also picked out as
            // prefabFormaggioPreso.
            var effetti = new[] { "AllertaTopolini", "MvpTopolini", "Fumo_Comparsa_Topolini", "EffettoColpoZampaTopolino", "MorteTopolini", "FormaggioPreso" };
            var formaggio = Oggetto("Formaggio", radice.transform);
            var meshFormaggio = Oggetto("MeshFormaggio", formaggio.transform);
            var ombraFormaggio = Oggetto("OmbraFormaggio", formaggio.transform);
            var zampe = Oggetto("Zampe", radice.transform);
            var centro = Punto("Centro", radice.transform, 0, 0);

            // I componenti dopo la gerarchia, come in un prefab
            var scriptEffetti = radice.AddComponent<Effects>();
            scriptEffetti.prefabEffetti = new GameObject[effetti.Length];
            for (int i = 0; i < effetti.Length; i++)
                scriptEffetti.prefabEffetti[i] = Oggetto(effetti[i], prefabEffetti.transform, typeof(ParticleSystem));
            // ^1 indexes from the end, so it picks element 5, the "FormaggioPreso" object.
            scriptEffetti.prefabFormaggioPreso = scriptEffetti.prefabEffetti[^1];
            // The container is deactivated after its children are built, so every effect template
            // sits in an inactive hierarchy.
            prefabEffetti.SetActive(false);

            var controller = radice.AddComponent<ControllerTopolini>();
            controller.punteggioPerVincere = 5;
            controller.intervalloDifficoltaEasy = new Vector2(0f, 0.3f);
            controller.intervalloDifficoltaMedium = new Vector2(0.3f, 0.7f);
            controller.intervalloDifficoltaHard = new Vector2(0.7f, 1f);
            controller.differenzaDiPunteggioPerEstremiDifficolta = 2;
            // The paw timer range is 1.5 to 3.
            controller.intervalloTimerZampe = new Vector2(1.5f, 3f);
            controller.tempoMatchPerDifficoltaMassima = 60f;
            controller.sogliaFormaggio = 1f;
            controller.suonoFormaggioSpawnato = Suono("formaggio");
            controller.containerZampe = zampe;
            // Both corners share x = 0 and span y -1.5 to 1.5. The area is therefore a vertical
            // segment, and only the cheese's height can vary within it.
            controller.areaFormaggio = new Box { tipoBox = Box.TipoBox.Transform, verticeTransformUno = Punto("AreaFormaggioMin", radice.transform, 0, -1.5f), verticeTransformDue = Punto("AreaFormaggioMax", radice.transform, 0, 1.5f) };

            meshFormaggio.AddComponent<SpriteRenderer>().sprite = Immagine("Formaggio");
            ombraFormaggio.AddComponent<SpriteRenderer>().sprite = Immagine("OmbraFormaggio");
            var colliderFormaggio = Oggetto("ColliderFormaggio", formaggio.transform).AddComponent<CircleCollider2D>();
            // The tag goes on the collider's child object, not on the cheese root.
            colliderFormaggio.tag = "Collider_Formaggio";
            colliderFormaggio.isTrigger = true;
            colliderFormaggio.radius = 0.3f;
            controller.formaggio = formaggio.AddComponent<FormaggioTopolini>();
            controller.formaggio.variazioneAngolo = 20f;
            controller.formaggio.transizione = formaggio.AddComponent<Transizione>();
            controller.formaggio.transizione.disattivaAllUscita = true;
            controller.formaggio.myCollider = colliderFormaggio;
            controller.formaggio.mesh = meshFormaggio.transform;
            controller.formaggio.ombra = ombraFormaggio.transform;
            // The cheese starts inactive.
            formaggio.SetActive(false);

            // Red starts at y -4 with X scale 1. Blue starts at y 4 with X scale -1, mirrored
            // horizontally instead of rotated.
            controller.topoRosso = Topolino(Giocatore.Rosso, -4f, 1f);
            controller.topoBlu = Topolino(Giocatore.Blu, 4f, -1f);
            controller.zampe = new[] { Zampa("ZampaSinistra", -1.6f), Zampa("ZampaDestra", 1.6f) };
            return radice;

            Topolino Topolino(Giocatore giocatore, float y, float verso)
            {
                var oggetto = Oggetto("Topolino" + giocatore, radice.transform);
                oggetto.layer = LayerTopolini;
                oggetto.transform.localPosition = new Vector3(0, y, 0);
                oggetto.transform.localScale = new Vector3(verso, 1, 1);
                var sudore = Oggetto("Sudore", oggetto.transform);
                var stelline = Oggetto("Stelline", oggetto.transform);
                var windUp = Oggetto("WindUp", oggetto.transform);

                // Sorting order 9 draws the mouse above lower-ordered sprites in the same layer.
                oggetto.AddComponent<SpriteRenderer>().sortingOrder = 9;
                oggetto.AddComponent<AudioSource>();
                var collider = oggetto.AddComponent<CircleCollider2D>();
                // The mouse collider is a trigger, so mice overlap paws and cheese instead of
                // bouncing off them.
                collider.isTrigger = true;
                collider.radius = 0.3f;
                var topolino = oggetto.AddComponent<Topolino>();
                topolino.giocatore = giocatore;
                topolino.velocitaMovimento = 2f;
                topolino.raggioCollisione = 1f;
                topolino.sogliaAngoloDotProduct = 0.5f;
                // The mask selects layer 17, the layer given to each paw's ZampaFisica below.
                topolino.layerPericolo = 1 << LayerZampe;
                // The CPU interval range is 1 to 2.
                topolino.intervalloFrequenzaCPU = new Vector2(1f, 2f);
                topolino.controller = controller;
                topolino.suonoFormaggio = Suono("formaggioPreso");
                topolino.suonoPreso = Suono("preso");
                topolino.suonoWindUp = windUp.AddComponent<AudioSource>();
                topolino.myRigid = oggetto.AddComponent<Rigidbody2D>();
                topolino.myRigid.gravityScale = 0f;
                topolino.myTrans = oggetto.transform;
                topolino.gocceSudore = sudore.AddComponent<ParticleSystem>();
                topolino.animator = oggetto.AddComponent<Animator>();
                topolino.stelline = stelline.AddComponent<ParticleSystem>();
                // A touch on the mouse goes through this Touchable, tagged with the same player.
                oggetto.AddComponent<Touchable>().giocatore = giocatore;
                return topolino;
            }

            ZampaGatto Zampa(string nome, float x)
            {
                // La zampa sta sul suo lato e arriva col cuscinetto sul mezzo; giù poggia, su è alzata
                var oggetto = Oggetto(nome, zampe.transform);
                // The paw object sits at its side, at x ±1.6. The children below use -x, which
                // cancels that offset. For example, ZampaSinistra at -1.6 puts PosizioneZampaGiu
                // at local 1.6, back on the middle line of the zampe container.
                oggetto.transform.localPosition = new Vector3(x, 0, 0);
                var giu = Punto("PosizioneZampaGiu", oggetto.transform, -x, 0);
                // The raised and resting positions differ only by 0.5 in y. The pad starts at the
                // raised one.
                var su = Punto("PosizioneZampaSu", oggetto.transform, -x, 0.5f);
                var cuscinetto = Punto("Zampa", oggetto.transform, -x, 0.5f);
                var interno = Oggetto("InternoZampa", cuscinetto);
                var danno = Oggetto("ColliderDanno", cuscinetto);
                var ombra = Punto("Ombra", oggetto.transform, -x, 0);
                var fisico = Punto("ZampaFisica", oggetto.transform, -x, 0);

                var zampa = oggetto.AddComponent<ZampaGatto>();
                zampa.scalaAlto = 0.6f;
                // The paw scales from 0.6 when raised to 1 when lowered.
                zampa.scalaBasso = 1f;
                zampa.velocitaZampaGiu = 10f;
                zampa.velocitaZampaSu = 2f;
                zampa.velocitaEntrata = 3f;
                // AnimationCurve is a class, so all four fields share one linear curve instance.
                // Editing one of these curves changes them all.
                zampa.curvaZampaGiu = zampa.curvaZampaSu = zampa.curvaEntrata = zampa.curvaUscita = AnimationCurve.Linear(0, 0, 1, 1);
                // This curve runs from 1 at time 0 down to 0 at time 0.5.
                zampa.curvaZampaGiuScala = AnimationCurve.Linear(0, 1, 0.5f, 0);
                zampa.coloriCasuali = new[] { Color.gray, Color.white, Color.magenta, Color.black };
                zampa.suoniSlap = new[] { Suono("slap"), Suono("slap2"), Suono("entrata") };
                // Only the physical collider's object is moved to layer 17. The damage collider
                // keeps the default layer and is found by its tag.
                fisico.gameObject.layer = LayerZampe;
                zampa.colliderZampaFisico = fisico.gameObject.AddComponent<CapsuleCollider2D>();
                zampa.colliderZampaFisico.isTrigger = true;
                zampa.colliderZampaFisico.size = new Vector2(0.6f, 0.6f);
                // The physical collider starts disabled and the damage object inactive, so the paw
                // cannot hit anything until it is enabled.
                zampa.colliderZampaFisico.enabled = false;
                danno.tag = "Collider_ZampaPlayer";
                var colliderDanno = danno.AddComponent<CircleCollider2D>();
                colliderDanno.isTrigger = true;
                colliderDanno.radius = 0.35f;
                zampa.colliderDanno = danno;
                danno.SetActive(false);
                zampa.sortingGroup = oggetto.AddComponent<SortingGroup>();
                zampa.strisce = Oggetto("Strisce", oggetto.transform);
                zampa.strisce.SetActive(false);
                zampa.bloccoX = Oggetto("BloccoX", oggetto.transform);
                zampa.bloccoX.SetActive(false);
                zampa.innerZampaRenderer = interno.AddComponent<SpriteRenderer>();
                zampa.zampaRenderer = cuscinetto.gameObject.AddComponent<SpriteRenderer>();
                // The cast to Shader picks the Material(Shader) constructor. Without it, a bare
                // null would be ambiguous with Material(Material).
                zampa.zampaRenderer.sharedMaterial = new Material((Shader)null) { name = "Zampa" };
                zampa.zampa = cuscinetto;
                zampa.ombra = ombra;
                ombra.gameObject.AddComponent<SpriteRenderer>().sprite = Immagine("OmbraZampa");
                zampa.posizioneZampaGiu = giu;
                zampa.posizioneZampaSu = su;
                // PosizioneFuori and PosizioneLato keep x = 0, so unlike the points above they
                // stay on the paw's own side.
                zampa.posizioneFuori = Punto("PosizioneFuori", oggetto.transform, 0, 1.5f);
                zampa.posizioneLato = Punto("PosizioneLato", oggetto.transform, 0, 0);
                // Both paws share the one centre point created at the start.
                zampa.posizioneCentrale = centro;
                return zampa;
            }
        }
    }
}
