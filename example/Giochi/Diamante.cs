/*
 * Builds the Diamante prefab. It creates the case with its raised-position marker, the gem with
 * four child rays, a camera and two particle systems, and configures a ControllerDiamante on the
 * root. The two hands come from the Mano helper, which mirrors every x offset by the side sign.
 * Each hand receives the controller, and the controller receives both hands.
 */
using CalveNor.TalviDex.Diamante;
using UnityEngine;
using static Host.Costruttore;

namespace Host
{
    public static partial class Giochi
    {
        /// <summary>
        /// Diamante: la gemma sotto la teca al centro, la mano Rossa a destra ("ManoRossa") e la Blu a sinistra ("ManoBlu").
        /// Un tap porta la mano alla teca ("ImpattoRosso", "ImpattoBlu"); a teca alzata la si trascina indietro verso
        /// il proprio lato ("RiportoRosso", "RiportoBlu") per portare via il diamante.
        /// </summary>
        private static GameObject Diamante()
        {
            var radice = Frames.CreatePrefab("Diamante");
            var teca = Oggetto("Teca", radice.transform);
            var tecaAlzata = Oggetto("TecaAlzata", teca.transform);
            // TecaAlzata is a child of the case, so the raised position stays 3 units above the
            // case wherever the case is.
            tecaAlzata.transform.localPosition = new Vector3(0, 3, 0);
            var gemma = Oggetto("Gemma", radice.transform, typeof(SpriteRenderer));
            var raggi = new Transform[4];
            // Index 0 becomes "Freccia"; the others become "Raggio1" to "Raggio3", all children of
            // the gem.
            for (int i = 0; i < raggi.Length; i++) raggi[i] = Oggetto(i == 0 ? "Freccia" : "Raggio" + i, gemma.transform).transform;

            var diamante = radice.AddComponent<ControllerDiamante>();
            diamante.punteggioPerVincere = 3;
            // Chained assignments give lifting and lowering the same speed of 3 and the same
            // linear curve.
            diamante.velocitaTogliTeca = diamante.velocitaMettiTeca = 3;
            diamante.curvaAnimazioneTogliTeca = diamante.curvaAnimazioneMettiTeca = AnimationCurve.Linear(0, 0, 1, 1);
            diamante.velocitaMassimaCPU = 2.6f;
            diamante.coloreTecaMessa = Color.black;
            diamante.coloreTecaTolta = Color.white;
            diamante.teca = teca;
            diamante.posizioneTecaAlzata = tecaAlzata.transform;
            diamante.telecamera = Oggetto("Telecamera", radice.transform, typeof(Camera)).GetComponent<Camera>();
            diamante.diamante = gemma.transform;
            diamante.raggi = raggi;
            diamante.suonoDiamantePreso = Suono("diamantePreso");
            diamante.monete = Oggetto("Monete", radice.transform, typeof(ParticleSystem)).GetComponent<ParticleSystem>();
            diamante.migliaiaDiDiamanti = Oggetto("MigliaiaDiDiamanti", radice.transform, typeof(ParticleSystem)).GetComponent<ParticleSystem>();
            // The side sign makes red the right-hand player (1) and blue the left-hand one (-1).
            diamante.manoRossa = Mano(diamante, Giocatore.Rosso, 1);
            diamante.manoBlu = Mano(diamante, Giocatore.Blu, -1);
            return radice;
        }

        /// <summary>
        /// Una mano dal suo lato (1 a destra, -1 a sinistra): si sposta lei stessa fino alla teca e ritorno
        /// </summary>
        private static ManoDiamante Mano(ControllerDiamante diamante, Giocatore giocatore, int lato)
        {
            // diamante.transform is the root, because ControllerDiamante sits on the root; the
            // hands are direct children of the prefab.
            var oggetto = Oggetto(giocatore == Giocatore.Rosso ? "ManoRossa" : "ManoBlu", diamante.transform);
            // Every offset below is multiplied by lato. Red's hand starts at x = 1.4 and blue's at
            // -1.4.
            oggetto.transform.localPosition = new Vector3(1.4f * lato, 0, 0);
            oggetto.AddComponent<BoxCollider2D>().size = new Vector2(0.8f, 0.8f);
            oggetto.AddComponent<Touchable>().giocatore = giocatore;
            var mano = oggetto.AddComponent<ManoDiamante>();
            mano.giocatore = giocatore;
            mano.controllerDiamante = diamante;
            mano.mano = oggetto.transform;
            mano.velocitaPrendi = 5;
            mano.velocitaRitorna = 4;
            mano.velocitaRitornaPiano = 1.5f;
            mano.curvaAnimazionePrendi = mano.curvaAnimazioneRitorna = mano.curvaAnimazioneRitornaPiano = AnimationCurve.Linear(0, 0, 1, 1);
            // The palm point is a child of the hand, so it travels with it. Its offset -0.3 * lato
            // points toward the centre: x = -0.3 for red.
            mano.posizioneDiamante = Oggetto("Palmo" + giocatore, oggetto.transform).transform;
            mano.posizioneDiamante.localPosition = new Vector3(-0.3f * lato, 0, 0);
            // The impact and return points are children of the root, not of the hand, so they stay
            // fixed while the hand moves. Red's impact point is at 0.3, beside the case, and its
            // return point is at 2.6, past its 1.4 start.
            mano.posizioneImpatto = Oggetto("Impatto" + giocatore, diamante.transform).transform;
            mano.posizioneImpatto.localPosition = new Vector3(0.3f * lato, 0, 0);
            mano.posizioneRiportoDiamante = Oggetto("Riporto" + giocatore, diamante.transform).transform;
            mano.posizioneRiportoDiamante.localPosition = new Vector3(2.6f * lato, 0, 0);
            // suonoTeca takes an array; here it holds a single clip.
            mano.suonoTeca = new[] { Suono("teca") };
            mano.suonoVuoto = Suono("vuoto");
            mano.suonoPreso = Suono("preso");
            return mano;
        }
    }
}
