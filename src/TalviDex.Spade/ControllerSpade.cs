using UnityEngine;
using static FluffyUnderware.DevTools.Extensions.TransformExtensions;

namespace CalveNor.TalviDex.Spade
{
    public class ControllerSpade : ControllerLivello
    {
        [Header("Facile [ 2,2 | 3,2 ] / Medio [ 1,2 | 2,2 ] / Difficile [ 1,00 | 2,00 ]")]
        public Vector2 intervalloSogliaPrimaDiLanciareCPUEasy;
        public Vector2 intervalloSogliaPrimaDiLanciareCPUMedium;
        public Vector2 intervalloSogliaPrimaDiLanciareCPUHard;

        [Space]
        public GameObject containerSpade;

        [ReadOnly]
        public Spada spadaRossa;

        private GameObject spadaRossaObj;

        [ReadOnly]
        public Spada spadaBlu;

        private GameObject spadaBluObj;

        public int toccoRossoAttivo;
        public int toccoBluAttivo;

        public GameObject telecamera;

        public GameObject prefabSpadaRossa;
        public GameObject prefabSpadaBlu;

        [HideInInspector]
        public Spada spadaLanciataRossa;

        [HideInInspector]
        public Spada spadaLanciataBlu;

        public bool spadaRossaPresa = false;
        public bool spadaBluPresa = false;

        public AudioClip[] suoniSwish;
        public AudioClip[] suoniClang;
        public AudioClip suonoBersaglio;

        public CPU_Spada scriptCPU;

        public float PrendiSogliaPrimaDiLanciare()
        {
            return Vector2.Lerp(new Vector2(intervalloSogliaPrimaDiLanciareCPUEasy.x, intervalloSogliaPrimaDiLanciareCPUEasy.y), new Vector2(intervalloSogliaPrimaDiLanciareCPUHard.x, intervalloSogliaPrimaDiLanciareCPUHard.y), 0f).x;
        }

        private Vector3 posizioneInizialeTelecamera;

        public override void Start()
        {
        }

        public void CreaSpada(Giocatore giocatore)
        {
        }

        public void OnKeep(Tocco tocco)
        {
        }

        public void BersaglioColpito(Giocatore bersaglioColpito, Transform bersaglio)
        {
        }

        public void ScuotiCamera(float tempoTotale = 0.2f)
        {
        }

        public void SpadaLanciata()
        {
        }

        public void LanciaSpadaRossa()
        {
        }
    }
}
