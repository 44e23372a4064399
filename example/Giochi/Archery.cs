/*
 * Builds the archery prefab: a root with a SistemaBase, one shared Swipe hand, screen-space tilt
 * markers, and two mirrored player sides made by Lato. Lato first lays out each side's full object
 * tree, then adds and wires the components, and finally turns off the arrow, quiver-arrow and
 * trail objects. The Red side is built first (index 0) and the Blue side second. Only the Blue bow
 * is handed to the system as the CPU bow. Every bow gets the same Swipe, the same tilt markers and
 * the same exclusion marker.
 */
using CalveNor.TalviDex.Archery;
using UnityEngine;
using static Host.Costruttore;

namespace Host
{
    public static partial class Giochi
    {
        /// <summary>
        /// Archery: due archi uno di fronte all'altro, il Rosso in basso ("ArcoRosso") e il Blu in alto, girato ("ArcoBlu");
        /// si tira tenendo premuto l'arco e rilasciando. Ognuno mira al suo bersaglio nella metà dell'avversario
        /// ("BersaglioRosso" in alto, "BersaglioBlu" in basso); i pool danno le frecce e quelle della faretra.
        /// </summary>
        private static GameObject Archery()
        {
            var radice = Frames.CreatePrefab("Archery");
            var swipe = Oggetto("Swipe", radice.transform);
            // World position, not local: the hand's spot does not follow any later move of the
            // root.
            swipe.transform.position = new Vector3(-1.4f, -3f, 0);
            // I limiti dell'inclinazione sono segni sullo schermo (pixel, come in una canvas): un'unità a sinistra e a destra
            var minima = Oggetto("InclinazioneMinima", radice.transform);
            // Both markers share the height 960 and sit at 348 and 732, 192 pixels either side of
            // 540.
            minima.transform.position = new Vector3(540 - 192, 960, 0);
            var massima = Oggetto("InclinazioneMassima", radice.transform);
            massima.transform.position = new Vector3(540 + 192, 960, 0);
            var esclusione = Oggetto("PosizioneMassimaEsclusione", radice.transform);
            // The exclusion marker is set in world coordinates at y = 10.
            esclusione.transform.position = new Vector3(0, 10, 0);

            var sistema = radice.AddComponent<SistemaBase>();
            sistema.punteggioPerVincere = 3;
            sistema.swipeControls = swipe.AddComponent<Swipe>();
            sistema.swipeControls.mano = swipe.AddComponent<SpriteRenderer>();
            sistema.swipeControls.mano.sprite = Immagine("mano");
            var archi = new ArcoArchery[2];
            // lato == 1 selects the Blue, rotated side; index 0 builds Red.
            for (int lato = 0; lato < 2; lato++)
            {
                archi[lato] = Lato(radice, lato == 1, sistema.swipeControls, minima.transform, massima.transform, esclusione.transform);
            }
            // The Blue bow, index 1, is the one driven by the CPU.
            sistema.arcoCPU = archi[1];
            return radice;
        }

        /// <summary>
        /// Il lato di un giocatore (il Blu è il Rosso girato di 180 gradi): lo schema col pannello dei controlli, l'arco
        /// con la corda, la faretra e i pool, i controlli dell'arco e il bersaglio da colpire
        /// </summary>
        private static ArcoArchery Lato(GameObject radice, bool latoDestro, Swipe swipe, Transform minima, Transform massima, Transform esclusione)
        {
            // The flag alone chooses the player, and the player's name becomes the suffix of the
            // object names.
            var giocatore = latoDestro ? Giocatore.Blu : Giocatore.Rosso;
            var nome = giocatore.ToString();
            var lato = Oggetto("Lato" + nome, radice.transform);
            // The whole Blue side is turned by 180 degrees, so the same local positions below land
            // mirrored; the bow at local (-1.4, -4.2) ends up at (1.4, 4.2) on the Blue side.
            lato.transform.rotation = Quaternion.Euler(0, 0, latoDestro ? 180 : 0);
            // The schema and panel names differ per side, with a "2" suffix on Blue.
            var schema = Oggetto(latoDestro ? "Touchables2" : "Touchables", lato.transform);
            var pannello = Oggetto(latoDestro ? "PannelloController2" : "PannelloController", schema.transform);
            var arco = Oggetto("Arco" + nome, lato.transform);
            arco.transform.localPosition = new Vector3(-1.4f, -4.2f, 0);
            var corda = Oggetto("Corda", arco.transform);
            corda.transform.localPosition = new Vector3(0.05f, 0.4f, 0);
            var ancore = new GameObject[3];
            for (int i = 0; i < 3; i++)
            {
                // The array index maps left, centre and right names to the three anchors.
                ancore[i] = Oggetto(new[] { "AncoraSinistra", "AncoraCentrale", "AncoraDestra" }[i], corda.transform);
                // (i - 1) * 0.5 gives x = -0.5, 0 and 0.5, so the centre anchor sits on the
                // string's own position.
                ancore[i].transform.localPosition = new Vector3((i - 1) * 0.5f, 0, 0);
            }
            var frecce = Oggetto("Frecce", arco.transform);
            // Frecce and Corda are both children of the bow, so copying the local position (0.05,
            // 0.4) makes them coincide.
            frecce.transform.localPosition = corda.transform.localPosition;
            var corpoFreccia = Oggetto("CorpoFreccia", frecce.transform);
            var spriteFreccia = Oggetto("SpriteFreccia", frecce.transform);
            var faretra = Oggetto("Faretra", arco.transform);
            faretra.transform.localPosition = new Vector3(-0.9f, 0, 0);
            var frecceFaretra = Oggetto("FrecceFaretra", faretra.transform);
            var primaFreccia = Oggetto("PrimaFreccia", faretra.transform);
            // The first and last quiver arrow slots sit 0.3 above and below the quiver, which is
            // 0.9 left of the bow.
            primaFreccia.transform.localPosition = new Vector3(0, 0.3f, 0);
            var ultimaFreccia = Oggetto("UltimaFreccia", faretra.transform);
            ultimaFreccia.transform.localPosition = new Vector3(0, -0.3f, 0);
            var freccia = Oggetto("Freccia", arco.transform);
            var punta = Oggetto("Punta", freccia.transform);
            punta.transform.localPosition = new Vector3(0, 0.5f, 0);
            var frecciaFaretra = Oggetto("FrecciaFaretra", arco.transform);
            var arcoBase = Oggetto("ArcoBase", arco.transform);
            var arcoSprite = Oggetto("ArcoSprite", arcoBase.transform);
            var traccia = Oggetto("Traccia", arco.transform);
            var bersaglio = Oggetto("Bersaglio" + nome, lato.transform);
            // At local y = 2.5 the target lands in the top half for Red and, after the side's
            // rotation, in the bottom half for Blue: in the opponent's half.
            bersaglio.transform.localPosition = new Vector3(-1.35f, 2.5f, 0);

            // I componenti dopo la gerarchia, come in un prefab
            var schemaArchery = schema.AddComponent<SchemaArchery>();
            // The Touchable goes on the panel, not on the schema, and only this one is given the
            // player here.
            schemaArchery.legacyTouchable = pannello.AddComponent<Touchable>();
            schemaArchery.legacyTouchable.giocatore = giocatore;
            // The box gives the bow a 2 by 1.6 touch area for the Touchable on the same object.
            arco.AddComponent<BoxCollider2D>().size = new Vector2(2f, 1.6f);
            var touchable = arco.AddComponent<Touchable>();
            var controlli = arco.AddComponent<ControllerArchery>();
            controlli.corpoFrecciaPrefab = corpoFreccia;
            controlli.arcoBase = arcoBase.transform;
            controlli.arco = arcoSprite.transform;
            controlli.posizioneMassimaEsclusione = esclusione;
            controlli.trazeFrecciaController = traccia;
            // A one-element array holding the renderer of the sprite template.
            controlli.spritePrefabFrecce = new[] { spriteFreccia.AddComponent<SpriteRenderer>() };
            // The arrow body, the arrow and the quiver arrow all use the same "freccia" image.
            corpoFreccia.AddComponent<SpriteRenderer>().sprite = Immagine("freccia");
            freccia.AddComponent<SpriteRenderer>().sprite = Immagine("freccia");
            var frecciaArchery = freccia.AddComponent<FrecciaArchery>();
            frecciaArchery.puntaFrecciaPrefab = punta.transform;
            frecciaArchery.scagliata = freccia.transform;
            frecciaFaretra.AddComponent<SpriteRenderer>().sprite = Immagine("freccia");

            var arcoArchery = arco.AddComponent<ArcoArchery>();
            arcoArchery.giocatore = giocatore;
            arcoArchery.latoDestro = latoDestro;
            arcoArchery.controller = controlli;
            arcoArchery.arco = arcoSprite.transform;
            arcoArchery.centro = corda.transform;
            // The string is drawn by a LineRenderer on the Corda object; its end points are the
            // anchor transforms assigned next.
            arcoArchery.corda = corda.AddComponent<LineRenderer>();
            arcoArchery.ancoraCordaSinistra = ancore[0].transform;
            arcoArchery.ancoraCordaCentrale = ancore[1].transform;
            arcoArchery.ancoraCordaDestra = ancore[2].transform;
            // Only the outer anchors get sprite renderers; the centre anchor has none.
            arcoArchery.spriteSinistro = ancore[0].AddComponent<SpriteRenderer>();
            arcoArchery.spriteDestro = ancore[2].AddComponent<SpriteRenderer>();
            arcoArchery.inclinazioneMinima = minima;
            arcoArchery.inclinazioneMassima = massima;
            // Each pool is given the bow as its owner and the template arrow to copy.
            arcoArchery.poolFrecce = Pool(arco, "PoolFrecce", freccia);
            arcoArchery.poolFrecceFaretra = Pool(arco, "PoolFrecceFaretra", frecciaFaretra);
            arcoArchery.containerFrecceFaretra = frecceFaretra.transform;
            arcoArchery.faretra = faretra.AddComponent<SpriteRenderer>();
            arcoArchery.triggerTouchable = touchable;
            arcoArchery.posizionePrimaFreccia = primaFreccia.transform;
            arcoArchery.posizioneUltimaFreccia = ultimaFreccia.transform;
            arcoArchery.suonoFrecciaLanciata = new[] { Suono("frecciaLanciata") };
            arcoArchery.suonoCordaVuota = Suono("cordaVuota");
            // All bows share the one Swipe made by Archery.
            arcoArchery.swipeControls = swipe;

            bersaglio.AddComponent<SpriteRenderer>().sprite = Immagine("bersaglio");
            // The target uses its own circle collider of radius 0.6, assigned as myCollider.
            var bersaglioArchery = bersaglio.AddComponent<BersaglioArchery>();
            bersaglioArchery.myCollider = bersaglio.AddComponent<CircleCollider2D>();
            bersaglioArchery.myCollider.radius = 0.6f;
            bersaglioArchery.schema = schemaArchery;
            // Inverted on purpose with respect to the bow: the target stands in the opponent's
            // half, so Red's target is flagged as the right side.
            bersaglioArchery.latoDestro = !latoDestro;
            // Turned off only after every component is added, so the templates stay hidden.
            freccia.SetActive(false);
            frecciaFaretra.SetActive(false);
            traccia.SetActive(false);
            return arcoArchery;
        }
    }
}
