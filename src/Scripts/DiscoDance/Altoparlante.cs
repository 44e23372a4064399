/*
 * Runs one speaker of the dance minigame. Its two pools are pre-warmed through
 * CallbackPoolInizializzato, which also sizes the red and blue note arrays that CreaNota fills
 * slot by slot. Each frame Update moves red and then blue notes toward the centre, pulsing and
 * notifying the controller as they arrive. It then pushes the outgoing notes in noteInCuiCercare
 * sideways until they pass the lost coordinate. ScalaASCala, Premi and Mancato let other code
 * drive the centre's pulse.
 */
using UnityEngine;

namespace CalveNor.TalviDex.DiscoDance
{
    public class Altoparlante : MonoBehaviour
    {
        public ControllerDiscoDance controller;
        public Direzione direzione;
        public GameObject centro;
        public PoolSystem poolRosso;
        public PoolSystem poolBlu;
        public Scala scriptPulsazione;

        [HideInInspector] public NotaDiscoDance[] noteRosse;
        [HideInInspector] public NotaDiscoDance[] noteBlu;

        private bool inizializzato;

        [Header("Note verso le pedane")]
        [Tooltip("La pool delle note che l'altoparlante manda verso le pedane dell'altro lato")]
        public PoolSystem pool;
        [Tooltip("Il punto da cui partono le note")]
        public Transform puntoSorgenteNote;
        [Tooltip("Le note della pool: le pedane cercano qui quella da prendere")]
        public NotaDiscoDance[] noteInCuiCercare;

        private const float AMPIEZZA_PULSAZIONE = 0.1f;
        /// <summary>
        /// Grows without limit, but the pulse repeats every 1 unit of phase.
        /// </summary>
        private float fasePulsazione;

        [SerializeField, EnableInPlayMode, ButtonInspector(nameof(CreaNota))] private bool inspector_bottone_17;

        /// <summary>
        /// The parameter hides the pool field, so the pool that called back is the one used; any
        /// pool other than poolRosso is treated as blue. Each of the maxNoteAtIstant items for this
        /// direction is taken, named, prepared and recycled. The note array is allocated empty, and
        /// PrendiNotaCreata fills its slots later.
        /// </summary>
        public void CallbackPoolInizializzato(PoolSystem pool)
        {
            int totaleNote = controller.maxNoteAtIstant[(int)direzione];

            for (int i = 0; i < totaleNote; i++)
            {
                GameObject nota = pool.GetItemDisponibile();
                nota.name = $"Nota_{GetInstanceID()}_{i}";

                NotaDiscoDance notaDiscoDance = nota.GetComponent<NotaDiscoDance>();
                notaDiscoDance.CallbackPoolInizializzato(pool);

                pool.Ricicla(nota);
            }

            if (pool == poolRosso)
            {
                noteRosse = new NotaDiscoDance[totaleNote];
            }
            else
            {
                noteBlu = new NotaDiscoDance[totaleNote];
            }
        }

        private void Update()
        {
            UpdateNote(noteRosse, Giocatore.Rosso);
            UpdateNote(noteBlu, Giocatore.Blu);
            MuoviNote();
        }

        private void UpdateNote(NotaDiscoDance[] arrayNote, Giocatore coloreNote)
        {
            if (arrayNote != null)
            {
                for (int i = 0; i < arrayNote.Length; i++)
                {
                    NotaDiscoDance nota = arrayNote[i];

                    if (nota != null && nota.giocatore == coloreNote)
                    {
                        // Speed comes from the note's own path segment: the note moves 2.5 times
                        // that vector per second.
                        Vector3 direzioneMovimento = nota.punti[1].position - nota.punti[0].position;

                        nota.transform.position += direzioneMovimento * Time.deltaTime * 2.5f;

                        // The checks nest by distance to the centre: at 0.45 the pulse fires once,
                        // guarded by suonato; at 0.1 the note is switched off; at 0.05 it is only
                        // hidden. A note at 0.08 that has not yet sounded pulses and is switched
                        // off in the same frame.
                        if (Vector3.Distance(centro.transform.position, nota.transform.position) <= 0.05)
                        {
                            nota.gameObject.SetActive(false);
                        }

                        if (Vector3.Distance(centro.transform.position, nota.transform.position) <= 0.45f && !nota.suonato)
                        {
                            scriptPulsazione.PlayOneShot();
                            nota.suonato = true;

                            controller.PulsazioneCentroMusicaFacile(Game1.main.giocatoreSelezionatoMusicaFacile, (int)direzione);
                            controller.PulsazioneCentroMusicaMedia(Game1.main.giocatoreSelezionatoMusicaMedia, (int)direzione);
                        }

                        if (Vector3.Distance(centro.transform.position, nota.transform.position) <= 0.1f)
                        {
                            /* spengo nota senza distruggerla */
                            nota.Spegni();
                            nota.gameObject.SetActive(false);
                        }

                        // Practice notes are switched off earlier, within 3 units of the centre.
                        if (nota.effettoPraticaAttivo)
                        {
                            if (Vector3.Distance(centro.transform.position, nota.transform.position) <= 3f)
                            {
                                nota.SpegniNotaInPratica();
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Handles red and then blue. When every slot holds an active note, the pooled object goes
        /// straight back and that colour is skipped.
        /// </summary>
        public void CreaNota()
        {
            for (int i = 0; i < 2; i++)
            {
                PoolSystem pool = i == 0 ? poolRosso : poolBlu;
                NotaDiscoDance[] noteArray = i == 0 ? noteRosse : noteBlu;

                GameObject gameObjectNota = pool.GetItemDisponibile();
                NotaDiscoDance nota = PrendiNotaCreata(noteArray, gameObjectNota);
                if (nota == null)
                {
                    pool.Ricicla(gameObjectNota);
                    continue;
                }

                nota.controllerAnimazioneNotaDiscoDance.InterpolaColore(controller.coloreStandardNota);
                nota.gameObject.SetActive(true);
            }
        }

        /// <summary>
        /// Le note partite avanzano verso le pedane dell'altro lato, alla velocità della loro transizione; quelle che
        /// passano la coordinata in cui sono perse tornano alla pool
        /// </summary>
        private void MuoviNote()
        {
            // Sinistra speakers send notes right and the others send them left. The dot product is
            // the position measured along that way; a note at x −8 moving left gives 8, so one
            // lost coordinate serves both sides.
            Vector3 verso = direzione == Direzione.Sinistra ? Vector3.right : Vector3.left;
            foreach (NotaDiscoDance nota in noteInCuiCercare)
            {
                if (!nota.transizione.isAttiva)
                    continue;

                nota.transform.position += verso * nota.transizione.velocita * Time.deltaTime;
                if (Vector3.Dot(nota.transform.position, verso) > controller.coordinataNotaPersa)
                    nota.Disattiva();
            }
        }

        /// <summary>
        /// Il centro pulsa a tempo di musica: la pulsazione avanza di deltaTime alla velocità data
        /// </summary>
        public void ScalaASCala(float deltaTime, float velocita)
        {
            fasePulsazione += deltaTime * velocita;
            // Scale stays between 1 and 1.1: a phase of 0.5 gives 1.1, and a phase of 1 gives 1
            // again.
            centro.transform.localScale = Vector3.one * (1f + AMPIEZZA_PULSAZIONE * Mathf.Abs(Mathf.Sin(fasePulsazione * Mathf.PI)));
        }

        /// <summary>
        /// Una pedana ha preso una nota dell'altoparlante: pulsa
        /// </summary>
        public void Premi()
        {
            scriptPulsazione.PlayOneShot();
        }

        /// <summary>
        /// Una pedana è stata premuta fuori tempo: l'altoparlante perde il battito
        /// </summary>
        public void Mancato()
        {
            // With the phase back at 0, the next ScalaASCala call sets the centre near scale 1.
            fasePulsazione = 0;
        }

        /// <summary>
        /// Scans in order and returns at the first null slot, which it fills with the given
        /// object's note, or at the first stored note that is inactive. For example, [active,
        /// inactive, null] returns index 1 and leaves the null slot empty. Null means every slot
        /// holds an active note.
        /// </summary>
        private NotaDiscoDance PrendiNotaCreata(NotaDiscoDance[] noteInCuiCercare, GameObject nota)
        {
            for (int i = 0; i < noteInCuiCercare.Length; i++)
            {
                NotaDiscoDance ogg = noteInCuiCercare[i];

                if (ogg == null)
                {
                    noteInCuiCercare[i] = nota.GetComponent<NotaDiscoDance>();
                    return noteInCuiCercare[i];
                }
                else if (!ogg.gameObject.activeInHierarchy)
                {
                    return ogg;
                }
            }

            return null;
        }
    }
}
