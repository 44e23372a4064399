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

        [SerializeField, EnableInPlayMode, ButtonInspector(nameof(CreaNota))] private bool inspector_bottone_17;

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
        }

        private void UpdateNote(NotaDiscoDance[] arrayNote, Giocatore coloreNote)
        {
            if (arrayNote != null)
            {
                for (int i = 0; i < arrayNote.Length; i++)
                {
                    NotaDiscoDance nota = arrayNote[i];

                    if (nota != null && nota.coloreGiocatore == coloreNote)
                    {
                        Vector3 direzioneMovimento = nota.punti[1].position - nota.punti[0].position;

                        nota.transform.position += direzioneMovimento * Time.deltaTime * 2.5f;

                        if (Vector3.Distance(centro.transform.position, nota.transform.position) <= 0.05)
                        {
                            nota.gameObject.SetActive(false);
                        }

                        if (Vector3.Distance(centro.transform.position, nota.transform.position) <= 0.45f && !nota.suonato)
                        {
                            scriptPulsazione.PlayOneShot();

                            controller.PulsazioneCentroMusicaFacile(Game1.main.giocatoreSelezionatoMusicaFacile, (int)direzione);
                            controller.PulsazioneCentroMusicaMedia(Game1.main.giocatoreSelezionatoMusicaMedia, (int)direzione);
                        }

                        if (Vector3.Distance(centro.transform.position, nota.transform.position) <= 0.1f)
                        {
                            /* spengo nota senza distruggerla */
                            nota.Spegni();
                            nota.gameObject.SetActive(false);
                        }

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

        public void CreaNota()
        {
            for (int i = 0; i < 2; i++)
            {
                PoolSystem pool = i == 0 ? poolRosso : poolBlu;
                NotaDiscoDance[] noteArray = i == 0 ? noteRosse : noteBlu;

                GameObject gameObjectNota = pool.GetItemDisponibile();
                NotaDiscoDance nota = PrendiNotaCreata(noteArray, gameObjectNota);

                nota.controllerAnimazioneNotaDiscoDance.InterpolaColore(controller.coloreStandardNota);
                nota.gameObject.SetActive(true);
            }
        }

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
