/*
 * Builds the DiscoDance prefab. It configures a ControllerDiscoDance on the root, adds the music
 * source, floor, splash and end popup, and then builds two speakers and two dancers through helper
 * methods. Each speaker owns a hand-filled pool of six notes, and each dancer owns a tomato pool
 * and two tap pads built by Pedana. Pooled objects and the splash are left inactive in the
 * finished prefab.
 */
using System.Collections.Generic;
using CalveNor.TalviDex.DiscoDance;
using UnityEngine;
using static Host.Costruttore;

namespace Host
{
    public static partial class Giochi
    {
        /// <summary>
        /// DiscoDance: due altoparlanti ai lati della pista mandano note lungo la linea di mezzo; quelle
        /// dell'altoparlante sinistro passano sulle pedane di destra ("PedanaRossoDestra" in basso, "PedanaBluDestra" in
        /// alto), quelle del destro sulle pedane di sinistra ("PedanaRossoSinistra", "PedanaBluSinistra"). I ballerini,
        /// il Rosso in basso e il Blu in alto, prendono i pomodori da due punti ai loro lati.
        /// </summary>
        private static GameObject DiscoDance()
        {
            var radice = Frames.CreatePrefab("DiscoDance");
            var disco = radice.AddComponent<ControllerDiscoDance>();
            disco.punteggioPerVincere = 5;
            disco.intervalloDifficoltaEasy = new Vector2(0.02f, 0.08f);
            disco.intervalloDifficoltaMedium = new Vector2(0.08f, 0.3f);
            disco.intervalloDifficoltaHard = new Vector2(0.3f, 0.6f);
            disco.differenzaDiPunteggioPerEstremiDifficolta = 3;
            disco.velocitaAumentoRitmo = 2;
            disco.coordinataNotaPersa = 1.6f;
            disco.limitiScalaAltoparlante = new Vector2(60, 120);
            disco.limitiVelocitaNote = new Vector2(3, 6);
            // Unlike the other limit pairs, this one runs from the larger value, 1.6, to the
            // smaller, 1.
            disco.limitiIntervalloSpawnNote = new Vector2(1.6f, 1f);
            disco.limitiVelocitaBallerino = new Vector2(1, 2);
            disco.limitiPitchMusica = new Vector2(1, 1.5f);
            disco.limitiTempoLuccichio = new Vector2(0.2f, 0.6f);
            disco.musica = Oggetto("Musica", radice.transform).AddComponent<AudioSource>();
            disco.musica.clip = Suono("canzone");
            var pavimento = Oggetto("Pavimento", radice.transform);
            disco.pavimento = pavimento.AddComponent<SpriteGroup>();
            disco.pavimento.listaSpriteRenderer = new[] { pavimento.AddComponent<SpriteRenderer>() };
            var schizzo = Oggetto("Schizzo", radice.transform, typeof(SpriteRenderer));
            disco.partiShockFurtivo = new[] { schizzo };
            // The end popup exists in the prefab but starts inactive.
            Oggetto("PopupFineDisco", radice.transform, typeof(PopupFineDisco)).SetActive(false);

            disco.altoparlanteSinistra = Altoparlante(radice, disco, Direzione.Sinistra);
            disco.altoparlanteDestra = Altoparlante(radice, disco, Direzione.Destra);
            // The sign passed as verso puts red below the midline (-1) and blue above it (1).
            disco.giocatoreRosso = Ballerino(radice, Giocatore.Rosso, -1);
            disco.giocatoreBlu = Ballerino(radice, Giocatore.Blu, 1);
            // The splash is deactivated only after both speakers and dancers are built, and stays
            // inactive in the prefab.
            schizzo.SetActive(false);
            return radice;
        }

        /// <summary>
        /// Un altoparlante a un lato della pista (x = ±2.3), col centro che pulsa, il punto da cui partono le note e la
        /// sua pool di sei note già pronte (il contenitore all'origine: la pool posiziona nel mondo)
        /// </summary>
        private static Altoparlante Altoparlante(GameObject radice, ControllerDiscoDance disco, Direzione direzione)
        {
            // Sinistra gives -1 and Destra gives 1; every x below is scaled by this sign.
            float lato = direzione == Direzione.Sinistra ? -1 : 1;
            var oggetto = Oggetto("Altoparlante" + direzione, radice.transform);
            // Positions here are world positions. The left speaker sits at x = -2.3 and its note
            // source at x = -1.6, 0.7 units in toward the centre.
            oggetto.transform.position = new Vector3(2.3f * lato, 0, 0);
            var altoparlante = oggetto.AddComponent<Altoparlante>();
            altoparlante.controller = disco;
            altoparlante.direzione = direzione;
            altoparlante.centro = Oggetto("Centro", oggetto.transform, typeof(SpriteRenderer));
            altoparlante.scriptPulsazione = oggetto.AddComponent<Scala>();
            // The pulse Scala starts with an empty AnimationCurve, with no keys.
            altoparlante.scriptPulsazione.curva = new AnimationCurve();
            altoparlante.puntoSorgenteNote = Oggetto("SorgenteNote", oggetto.transform).transform;
            altoparlante.puntoSorgenteNote.position = new Vector3(1.6f * lato, 0, 0);

            // The note container is a child of the root, not of the speaker, so the notes are not
            // moved by the speaker's transform.
            var contenitore = Oggetto("Note" + direzione, radice.transform);
            altoparlante.pool = contenitore.AddComponent<PoolSystem>();
            altoparlante.pool.container = contenitore.transform;
            // The pool neither fills itself at start nor grows. It works only with the six notes
            // created in the loop below.
            altoparlante.pool.onStart = false;
            altoparlante.pool.canExpand = false;
            // Both arrays have six slots, and each note is stored at the same index in both, so
            // noteInCuiCercare[i] and oggettiPool[i] always refer to the same note.
            altoparlante.noteInCuiCercare = new NotaDiscoDance[6];
            altoparlante.pool.oggettiPool = new GameObject[6];
            for (int i = 0; i < 6; i++)
            {
                var oggettoNota = Oggetto("Nota", contenitore.transform, typeof(SpriteRenderer));
                var nota = oggettoNota.AddComponent<NotaDiscoDance>();
                nota.centro = Oggetto("Centro", oggettoNota.transform).AddComponent<SpriteRenderer>();
                nota.transizione = oggettoNota.AddComponent<Transizione>();
                // Each note's Transizione points back to the speaker's pool.
                nota.transizione.pool = altoparlante.pool;
                // I riferimenti che l'editor salva nel prefab (Transizione.OnValidate)
                Imposta(nota.transizione, "myGameObject", oggettoNota);
                Imposta(nota.transizione, "myTransform", oggettoNota.transform);
                altoparlante.noteInCuiCercare[i] = nota;
                altoparlante.pool.oggettiPool[i] = oggettoNota;
                // Each note stays inactive until the pool hands it out.
                oggettoNota.SetActive(false);
            }
            return altoparlante;
        }

        /// <summary>
        /// Un ballerino (verso = -1 in basso, 1 in alto) con le sue due pedane vicino alla linea di mezzo, i punti da cui
        /// arrivano i pomodori e la loro pool
        /// </summary>
        private static GiocatoreDiscoDance Ballerino(GameObject radice, Giocatore giocatore, float verso)
        {
            var oggetto = Oggetto("Ballerino" + giocatore, radice.transform);
            // The dancer stands at y = 3.2 * verso: -3.2 for red and 3.2 for blue.
            oggetto.transform.position = new Vector3(0, 3.2f * verso, 0);
            var ballerino = oggetto.AddComponent<GiocatoreDiscoDance>();
            ballerino.giocatore = giocatore;
            ballerino.coloreRosso = Color.red;
            ballerino.coloreBlu = Color.blue;
            ballerino.animatorBallerino = oggetto.AddComponent<Animator>();
            ballerino.spriteDaColorare = new[]
            {
                Oggetto("SX_Dito", oggetto.transform).AddComponent<SpriteRenderer>(),
                Oggetto("DX_Dito", oggetto.transform).AddComponent<SpriteRenderer>()
            };
            // Tomatoes arrive at the dancer's own transform.
            ballerino.puntoArrivoPomodoro = oggetto.transform;
            ballerino.puntoPartenzaPomodoroSinistra = Oggetto("PartenzaPomodoroSinistra", oggetto.transform).transform;
            // The start points are set in world space, 5 units out on the dancer's side: red's are
            // at (-2.5, -5) and (2.5, -5).
            ballerino.puntoPartenzaPomodoroSinistra.position = new Vector3(-2.5f, 5 * verso, 0);
            ballerino.puntoPartenzaPomodoroDestra = Oggetto("PartenzaPomodoroDestra", oggetto.transform).transform;
            ballerino.puntoPartenzaPomodoroDestra.position = new Vector3(2.5f, 5 * verso, 0);
            ballerino.velocitaPomodoro = 2;
            ballerino.suonoSberla = Suono("sberla");
            // The tomato template is a child of the root. It is passed to Pool and deactivated
            // only after the pool settings are written.
            var pomodoro = Oggetto("Pomodoro", radice.transform, typeof(SpriteRenderer));
            ballerino.poolPomodori = Pool(Oggetto("Pomodori" + giocatore, radice.transform), "PoolPomodori", pomodoro);
            ballerino.poolPomodori.numeroOggetti = 3;
            ballerino.poolPomodori.onStart = false;
            pomodoro.SetActive(false);

            ballerino.pedanaSinistra = Pedana(radice, ballerino, Direzione.Sinistra, verso);
            ballerino.pedanaDestra = Pedana(radice, ballerino, Direzione.Destra, verso);
            return ballerino;
        }

        /// <summary>
        /// Builds one tap pad for a dancer. The name joins the enum names, for example
        /// "PedanaRossoDestra", and the pad gets a collider, a Touchable, a Shaker and its sound.
        /// </summary>
        private static PedanaDiscoDance Pedana(GameObject radice, GiocatoreDiscoDance ballerino, Direzione direzione, float verso)
        {
            var oggetto = Oggetto("Pedana" + ballerino.giocatore + direzione, radice.transform);
            // Pads straddle the midline near the centre. Red's left pad is at (-0.8, -0.7) and
            // blue's right pad is at (0.8, 0.7).
            oggetto.transform.position = new Vector3(direzione == Direzione.Sinistra ? -0.8f : 0.8f, 0.7f * verso, 0);
            oggetto.AddComponent<BoxCollider2D>().size = new Vector2(1.2f, 1.2f);
            var pedana = oggetto.AddComponent<PedanaDiscoDance>();
            pedana.raggioPedana = 1;
            pedana.touchable = oggetto.AddComponent<Touchable>();
            pedana.shaker = oggetto.AddComponent<Shaker>();
            // The Shaker does not use volumes and starts with an empty one-shot list.
            pedana.shaker.usaVolumi = false;
            pedana.shaker.listaOneShot = new List<OneShotShake>();
            pedana.giocatore = ballerino;
            pedana.direzione = direzione;
            pedana.suonoPreso = Suono("preso");
            return pedana;
        }
    }
}
