/*
 * Runs the money-grabbing level by keeping up to eight coins and banknotes in play, tracking human
 * and CPU touches with the RampinoRubasoldi bound to them, and awarding points when money is
 * taken. Update arms spawning whenever the in-play count is below 8 and the level is not won, then
 * counts down a random timer. Each spawn coroutine takes an item from a pool, places it at a
 * random point between the two side markers, plays a particle burst, waits 0.25 s, activates the
 * item and raises the count. The difficulty setting picks the CPU's maximum rampini and its
 * reaction-time interval.
 */
namespace CalveNor.TalviDex.Rubasoldi
{
    using UnityEngine;
    using System.Collections;
    using System.Collections.Generic;

    public class ControllerRubasoldi : ControllerLivello
    {
        /// <summary>
        /// Serializable so listaTocchi can be filled in the Inspector as touch and object pairs.
        /// </summary>
        [System.Serializable]
        public class CoppiaToccoOggetto
        {
            public Tocco tocco;
            public GameObject oggetto;
        }

        /// <summary>
        /// Maximum rampini for the CPU at each difficulty, read through PrendiRampiniMassimiCPU.
        /// </summary>
        [Header("Valori di difficolta (Rampini)")]
        public int rampiniMassimiEasyModeCPU;
        public int rampiniMassimiMediumModeCPU;
        public int rampiniMassimiHardModeCPU;

        [Space()]
        public Vector2 intervalloTempoReazioneEasyCPU;
        public Vector2 intervalloTempoReazioneMediumCPU;
        public Vector2 intervalloTempoReazioneHardCPU;

        [Space()] public Camera telecamera;

        public List<Tocco> listaTocchiPresenti;
        public List<Trascinabile.ToccoCPU> listaTocchiCPUPresenti;
        public List<CoppiaToccoOggetto> listaTocchi;

        public PoolSystem poolRampini;
        public PoolSystem poolBanconote;
        public PoolSystem poolMonete;

        public GameObject prefabMoneta;
        public GameObject prefabBanconota;

        public Transform latoDestro;
        public Transform latoSinistro;

        public ParticleSystem particellaSpawn;
        /// <summary>
        /// Upper bound of the roll in SpawnaOggettoCoroutine; rolls up to 1000 pick a banknote, so
        /// 4000 gives a banknote about one time in four, and any value of 1000 or less always gives
        /// banknotes.
        /// </summary>
        public float sogliaSpawn;
        /// <summary>
        /// Raised after each spawned item is activated and lowered by Cassaforte.PrendiSoldo;
        /// spawning is armed again whenever it drops below 8.
        /// </summary>
        public int moneteInGioco;

        public Cassaforte cassaforteRossa;
        public Cassaforte cassaforteBlu;

        public Transform containerSoldi;

        /// <summary>
        /// Filled by PrendiRampini; it stays null until then, so the touch lookups below need that
        /// call to have run first.
        /// </summary>
        private RampinoRubasoldi[] rampini;
        private bool isSpawning;
        /// <summary>
        /// Starts at 0, so the first spawn happens on the first frame in which spawning is armed.
        /// </summary>
        private float timerSpawn;

        [SerializeField, ButtonInspector] private bool inspector_bottone_16;

        /// <summary>
        /// Any difficulty value outside the three cases falls through and gives 0.
        /// </summary>
        public int PrendiRampiniMassimiCPU()
        {
            switch (impostazioneDifficolta)
            {
                case Difficolta.Facile:
                    return rampiniMassimiEasyModeCPU;
                case Difficolta.Medio:
                    return rampiniMassimiMediumModeCPU;
                case Difficolta.Difficile:
                    return rampiniMassimiHardModeCPU;
            }

            return 0;
        }

        /// <summary>
        /// Any difficulty value outside the three cases gives Vector2.zero.
        /// </summary>
        public Vector2 PrendiIntervalloTempoReazioneCPU()
        {
            switch (impostazioneDifficolta)
            {
                case Difficolta.Facile:
                    return intervalloTempoReazioneEasyCPU;
                case Difficolta.Medio:
                    return intervalloTempoReazioneMediumCPU;
                case Difficolta.Difficile:
                    return intervalloTempoReazioneHardCPU;
            }

            return Vector2.zero;
        }

        public void PrendiRampini()
        {
            rampini = GameObject.FindObjectsOfType<RampinoRubasoldi>();

            foreach (var r in rampini)
            {
                if (r.GetComponent<RampinoRubasoldi>())
                {
                    // With one RampinoRubasoldi per object, GetComponent returns r itself, so this
                    // toggles the component off and on and calls Start directly, re-reading the
                    // colours that Start captures.
                    r.enabled = false;
                    r.GetComponent<RampinoRubasoldi>().enabled = true;
                    r.GetComponent<RampinoRubasoldi>().Start();
                }
            }
        }

        public void AggiungiTocco(Tocco tocco)
        {
            listaTocchiPresenti.Add(tocco);
        }

        public void AggiungiTocco(Trascinabile.ToccoCPU tocco)
        {
            listaTocchiCPUPresenti.Add(tocco);
        }

        // Update is called once per frame
        public void Update()
        {
            // After a win no new spawning is armed, but a pass that is already armed keeps running
            // until the count reaches 8.
            if (!vinto)
            {
                if (moneteInGioco < 8 && isSpawning == false)
                {
                    isSpawning = true;
                }
            }

            if (isSpawning)
            {
                timerSpawn -= Time.deltaTime;

                if (timerSpawn <= 0f)
                {
                    SpawnaOggetto();
                    // Both bounds get their own random extra: the lower bound lies between 0.75
                    // and 1.5 s and the upper between 1.4 and 2.15 s. For example, inner draws of
                    // 0.5 and 0.3 give a delay between 1.0 and 1.45 s.
                    timerSpawn = Random.Range(0.5f + Random.Range(0.25f, 1f), 1.15f + Random.Range(0.25f, 1f));
                }
            }
        }

        public void SpawnaOggetto()
        {
            StartCoroutine(SpawnaOggettoCoroutine());
        }

        public IEnumerator SpawnaOggettoCoroutine()
        {
            PoolSystem poolScelto = null;

            float rand = Random.Range(0f, sogliaSpawn);

            if (rand <= 1000f)
            {
                poolScelto = poolBanconote;
            }
            else
            {
                poolScelto = poolMonete;
            }

            GameObject g = poolScelto.GetItemDisponibile();
            // Random.value picks a point on the segment between the two markers; 0.5 gives the
            // midpoint.
            g.transform.position = Vector3.Lerp(latoSinistro.position, latoDestro.position, Random.value);

            float rIngrandimento = Random.Range(0.85f, 1.15f);

            // Uniform scale between 0.85 and 1.15, so items vary in size without being distorted.
            g.transform.localScale = new Vector3(rIngrandimento, rIngrandimento, rIngrandimento);

            // The burst is placed half a unit above the item and played before the wait, so it
            // shows where the item is about to appear.
            particellaSpawn.transform.position = new Vector3(g.transform.position.x, g.transform.position.y + 0.5f,
                g.transform.position.z);
            particellaSpawn.Play();


            yield return new WaitForSeconds(0.25f);

            g.SetActive(true);


            // The count rises only once the item is visible, and the 8-item cap is checked again
            // here to switch spawning off.
            moneteInGioco += 1;
            isSpawning = moneteInGioco < 8;
        }

        /// <summary>
        /// Finds the rampino bound to this touch. While a GiocatoreRubasoldi instance exists, it
        /// either unbinds the touch, which recolours the rampino, or deactivates the rampino if
        /// AnimazionePresa is true; the rampino's OnDisable then clears its touches. The touch
        /// leaves the list in every case.
        /// </summary>
        public void RimuoviTocco(Tocco tocco)
        {
            var rampinoDaRimuovere = TrovaRampinoConToccoAssociato(tocco);

            if (GiocatoreRubasoldi.istanza)
            {
                if (!GiocatoreRubasoldi.istanza.AnimazionePresa())
                {
                    rampinoDaRimuovere.AssegnaTocco((Tocco)null);
                }
                else
                {
                    rampinoDaRimuovere.gameObject.SetActive(false);
                }
            }

            listaTocchiPresenti.Remove(tocco);
        }

        /// <summary>
        /// The CPU variant always unbinds and never checks the player's animation.
        /// </summary>
        public void RimuoviTocco(Trascinabile.ToccoCPU tocco)
        {
            var rampinoDaRimuovere = TrovaRampinoConToccoAssociato(tocco);
            rampinoDaRimuovere.AssegnaTocco((Trascinabile.ToccoCPU)null);
            listaTocchiCPUPresenti.Remove(tocco);
        }

        /// <summary>
        /// Compares by reference and returns the first matching rampino, or null when none is bound
        /// to this touch.
        /// </summary>
        public RampinoRubasoldi TrovaRampinoConToccoAssociato(Tocco tocco)
        {
            foreach (var r in rampini)
            {
                if (r.toccoAssociato == tocco)
                {
                    return r;
                }
            }

            return null;
        }

        public RampinoRubasoldi TrovaRampinoConToccoAssociato(Trascinabile.ToccoCPU tocco)
        {
            foreach (var r in rampini)
            {
                if (r.toccoCPUAssociato == tocco)
                {
                    return r;
                }
            }

            return null;
        }

        /// <summary>
        /// A player other than Rosso or Blu gets no points.
        /// </summary>
        public void Punto(Giocatore giocatore, int punti)
        {
            if (giocatore == Giocatore.Rosso)
            {
                AumentaPunteggioGiocatore(Giocatore.Rosso, punti);
            }
            else if (giocatore == Giocatore.Blu)
            {
                AumentaPunteggioGiocatore(Giocatore.Blu, punti);
            }
        }

        /// <summary>
        /// Scores like Cassaforte.PrendiSoldo, with 1 point for a coin and 5 for a banknote, but
        /// always credits Rosso.
        /// </summary>
        public void PrendiCPU(Trascinabile moneta)
        {
            if (moneta.GetComponent<Moneta>())
            {
                poolMonete.Ricicla(moneta.gameObject);

                Punto(Giocatore.Rosso, 1);
            }
            else if (moneta.GetComponent<Banconota>())
            {
                poolBanconote.Ricicla(moneta.gameObject);

                Punto(Giocatore.Rosso, 5);
            }
        }
    }
}
