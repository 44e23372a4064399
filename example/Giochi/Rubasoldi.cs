/*
 * Builds the money-grab table prefab. The hierarchy comes first; then the controller gets CPU
 * tuning, the ends of the line where money appears, the two safes, and pools for coins, banknotes
 * and hooks. The local Soldo turns both money templates into touchable, draggable kinematic bodies
 * tied to the controller. The local Cassaforte builds each player's trigger-box safe. The hook
 * pool holds four objects and calls the controller's PrendiRampini from its initialisation
 * callback.
 */
using CalveNor.TalviDex.Rubasoldi;
using UnityEditor.Events;
using UnityEngine;
using UnityEngine.Events;
using static Host.Costruttore;

namespace Host
{
    public static partial class Giochi
    {
        /// <summary>
        /// Rubasoldi: il tavolo, dove i soldi compaiono sulla riga tra "LatoSinistro" e "LatoDestro" (le pool di "Moneta" e
        /// "Banconota", i cui cloni si chiamano "Moneta(Clone)" e "Banconota(Clone)"), "CassaforteRossa" in basso e
        /// "CassaforteBlu" in alto, e la pool dei rampini, presi dal controller quando è pronta.
        /// </summary>
        private static GameObject Rubasoldi()
        {
            var radice = Frames.CreatePrefab("Rubasoldi");
            // This local Punto hides the one imported from Costruttore. It returns the GameObject,
            // with its local position set to (x, y).
            GameObject Punto(string nome, Transform padre, float x, float y)
            {
                var punto = Oggetto(nome, padre);
                punto.transform.localPosition = new Vector3(x, y, 0);
                return punto;
            }
            var soldi = Oggetto("Soldi", radice.transform);
            var rampini = Oggetto("Rampini", radice.transform);
            var moneta = Oggetto("Moneta", radice.transform);
            var banconota = Oggetto("Banconota", radice.transform);
            var rampino = Oggetto("Rampino", radice.transform);
            var zampa = Oggetto("Zampa", rampino.transform);
            // Zampa and Dito are both direct children of Rampino, not nested in each other.
            var dito = Oggetto("Dito", rampino.transform);

            // I componenti dopo la gerarchia, come in un prefab
            var controller = radice.AddComponent<ControllerRubasoldi>();
            radice.AddComponent<GiocatoreRubasoldi>();
            controller.punteggioPerVincere = 10;
            // The CPU's hook count grows 1, 2, 3 with difficulty, while its reaction window
            // narrows from 3–5 on easy to 1.5–3 on medium and 0.5–1 on hard.
            controller.rampiniMassimiEasyModeCPU = 1;
            controller.rampiniMassimiMediumModeCPU = 2;
            controller.rampiniMassimiHardModeCPU = 3;
            controller.intervalloTempoReazioneEasyCPU = new Vector2(3f, 5f);
            controller.intervalloTempoReazioneMediumCPU = new Vector2(1.5f, 3f);
            controller.intervalloTempoReazioneHardCPU = new Vector2(0.5f, 1f);
            // The segment runs from x -2 to 2 at y 0, halfway between the safes at y -3.8 (red)
            // and 3.8 (blue).
            controller.latoSinistro = Punto("LatoSinistro", radice.transform, -2f, 0).transform;
            controller.latoDestro = Punto("LatoDestro", radice.transform, 2f, 0).transform;
            controller.particellaSpawn = Oggetto("ParticellaSpawn", radice.transform).AddComponent<ParticleSystem>();
            controller.sogliaSpawn = 5000f;
            controller.containerSoldi = soldi.transform;
            controller.cassaforteRossa = Cassaforte("CassaforteRossa", Giocatore.Rosso, -3.8f);
            controller.cassaforteBlu = Cassaforte("CassaforteBlu", Giocatore.Blu, 3.8f);

            // Soldo returns the object it receives, so the money script lands on the prepared
            // template. The coin gets a circle collider of radius 0.35 and the banknote a 1 x 0.5
            // box.
            Soldo(moneta).AddComponent<Moneta>();
            moneta.AddComponent<CircleCollider2D>().radius = 0.35f;
            Soldo(banconota).AddComponent<Banconota>();
            banconota.AddComponent<BoxCollider2D>().size = new Vector2(1f, 0.5f);
            controller.poolMonete = Pool(soldi, "PoolMonete", moneta);
            controller.poolBanconote = Pool(soldi, "PoolBanconote", banconota);

            var scriptRampino = rampino.AddComponent<RampinoRubasoldi>();
            scriptRampino.linea = rampino.AddComponent<LineRenderer>();
            scriptRampino.zampa = zampa.transform;
            scriptRampino.dito = dito.transform;
            scriptRampino.zampaSpriteRenderer = zampa.AddComponent<SpriteRenderer>();
            scriptRampino.zampaSpriteRenderer.color = Color.red;
            scriptRampino.ditoSpriteRenderer = dito.AddComponent<SpriteRenderer>();
            controller.poolRampini = Pool(rampini, "PoolRampini", rampino);
            // With numeroOggetti at 4 and canExpand off, the pool is set to four hooks without
            // growing, one more than the hard CPU's maximum of 3.
            controller.poolRampini.numeroOggetti = 4;
            controller.poolRampini.canExpand = false;
            controller.poolRampini.disattivaOggettiPool = false;
            // The event is created before the listener is added. The persistent binding to
            // PrendiRampini is stored in the prefab with it.
            controller.poolRampini.callbackInizializzazione = new UnityEvent();
            UnityEventTools.AddPersistentListener(controller.poolRampini.callbackInizializzazione, controller.PrendiRampini);
            // The money templates are switched off only after both pools have been built from
            // them.
            moneta.SetActive(false);
            banconota.SetActive(false);
            return radice;

            // Places a safe at (0, y) with a 2.4 x 1.4 trigger box, so overlaps are reported
            // rather than blocked. The safe stores its player, a Mesh child, the level controller
            // and its sound.
            Cassaforte Cassaforte(string nome, Giocatore giocatore, float y)
            {
                var oggetto = Punto(nome, radice.transform, 0, y);
                oggetto.AddComponent<BoxCollider2D>().size = new Vector2(2.4f, 1.4f);
                oggetto.GetComponent<BoxCollider2D>().isTrigger = true;
                var cassaforte = oggetto.AddComponent<Cassaforte>();
                cassaforte.giocatore = giocatore;
                cassaforte.meshCassaforte = Oggetto("Mesh", oggetto.transform);
                cassaforte.controllerLivello = controller;
                cassaforte.suonoSoldi = Suono("soldi");
                return cassaforte;
            }

            // Gives a money template its sprite, loaded by the object's own name (Moneta or
            // Banconota). It adds a kinematic Rigidbody2D, which forces do not move, plus
            // Touchable and a Trascinabile linked to the controller. A CursoreCPU child holds the
            // CPU touch component.
            GameObject Soldo(GameObject soldo)
            {
                soldo.AddComponent<SpriteRenderer>().sprite = Immagine(soldo.name);
                soldo.AddComponent<Rigidbody2D>().isKinematic = true;
                soldo.AddComponent<Touchable>();
                var trascinabile = soldo.AddComponent<Trascinabile>();
                trascinabile.controller = controller;
                trascinabile.toccoCPU = Oggetto("CursoreCPU", soldo.transform).AddComponent<Trascinabile.ToccoCPU>();
                return soldo;
            }
        }
    }
}
