using System.Collections;
using UnityEngine;

namespace CalveNor.TalviDex.Pirati
{
    public class ControllerPirati : ControllerLivello
    {
        [Header("Impostazioni")]
        public int vitaIniziale;

        public float fovLontano;
        public float fovNormale;

        [Header("Riferimenti")]
        public Camera telecamera;
        public NavePirata naveRossa;
        public NavePirata naveBlu;

        public AudioClip suonoCannone;
        public AudioClip suonoColpito;

        public PoolSystem poolPalleCannone;
        [Tooltip("Il contenitore delle palle della pool")]
        public Transform containerPalle;
        [Tooltip("Le navi si girano verso il dito invece di girare finché si tiene premuto")]
        public bool IsMobile;

        public ParticleSystem particella;
        public Transform[] bocchePalleCannone;
        public float ogniQuantiSecondiSpara;
        private float timerSparo;

        public NavePirata scriptCPU;

        private float timerAumentoPalleInGioco;
        public float sogliaAumentoPalleInGioco;
        [Space()]
        public int palleMassimeInGioco;
        public int palleMassimeInGiocoAlMassimo;
        [ReadOnly]
        public int palleInGioco;
        [SerializeField]
        [ButtonInspector("inspector_bottone_17")]
        private bool inspector_bottone_17;

        public override void Start()
        {
            base.Start();
            if (CPU) scriptCPU.SetCPU();
            StartCoroutine(CoroutineStart());
        }

        /// <summary>
        /// Si gioca a vite: ogni nave parte con vitaIniziale e ne perde una a ogni palla che la colpisce; chi resta senza vite perde.
        /// I cannoni sparano dopo l'entrata della telecamera
        /// </summary>
        public override void Inizializza()
        {
            base.Inizializza();
            // Keeps Update and shooting off until the camera zoom ends.
            canTap = false;
            // Scores count lives down.
            punteggioRosso = punteggioBlu = vitaIniziale;
            controller.Punto(Giocatore.Rosso, punteggioRosso, false);
            controller.Punto(Giocatore.Blu, punteggioBlu, false);
        }

        /// <summary>
        /// La telecamera si avvicina da lontano, poi il primo cannone spara
        /// </summary>
        private IEnumerator CoroutineStart()
        {
            // The zoom lasts one second of scaled time. The field of view is set exactly afterward
            // because the last step stops short of 1.
            for (float tempo = 0; tempo < 1; tempo += Time.deltaTime)
            {
                telecamera.fieldOfView = Mathf.Lerp(fovLontano, fovNormale, tempo);
                yield return null;
            }
            telecamera.fieldOfView = fovNormale;
            canTap = true;
            // The first shot ignores both the timer and the cap.
            SputaPalla();
        }

        /// <summary>
        /// Un cannone spara ogni ogniQuantiSecondiSpara finché le palle in gioco sono meno di palleMassimeInGioco, che cresce
        /// di una ogni sogliaAumentoPalleInGioco secondi fino a palleMassimeInGiocoAlMassimo; la CPU segue la difficoltà
        /// </summary>
        private void Update()
        {
            if (!canTap) return;
            // Difficulty 0..1 maps to CPU 1..5, clamped.
            scriptCPU.difficoltaCPU = Mathf.Lerp(1, 5, difficoltaCalcolata);
            // This is recounted from the pool each frame, so the increment in SputaPalla lasts
            // only until the next frame.
            palleInGioco = poolPalleCannone.GetNumeroOggettiAttivi();

            timerAumentoPalleInGioco += Time.deltaTime;
            // For example, threshold 10 s, cap 2 and maximum 5: the cap reaches 5 after 30 s.
            if (timerAumentoPalleInGioco >= sogliaAumentoPalleInGioco && palleMassimeInGioco < palleMassimeInGiocoAlMassimo)
            {
                timerAumentoPalleInGioco = 0;
                palleMassimeInGioco++;
            }

            timerSparo += Time.deltaTime;
            // The timer keeps running while at the cap, so a shot fires on the first frame a ball
            // leaves play.
            if (timerSparo < ogniQuantiSecondiSpara || palleInGioco >= palleMassimeInGioco) return;
            timerSparo = 0;
            SputaPalla();
        }

        /// <summary>
        /// Una bocca di cannone a caso spara una palla nella sua direzione
        /// </summary>
        public void SputaPalla()
        {
            // Integer Random.Range excludes the top, so any mouth can fire. The array needs at
            // least one mouth.
            Transform bocca = bocchePalleCannone[Random.Range(0, bocchePalleCannone.Length)];
            // The spawn position is given in containerPalle's local space.
            GameObject palla = poolPalleCannone.Instantiate(containerPalle.InverseTransformPoint(bocca.position));
            palla.GetComponent<PallaCannone>().direzione = bocca.up;
            palleInGioco++;
            AudioManager.Instance.Play(suonoCannone);
        }

        /// <summary>
        /// Una palla ha colpito la nave del giocatore: la nave accusa il colpo e perde una vita; senza vite vince l'altro
        /// </summary>
        public void Colpito(Giocatore giocatore)
        {
            // Hits after the end are ignored.
            if (vinto) return;
            NavePirata nave = giocatore == Giocatore.Rosso ? naveRossa : naveBlu;
            nave.Colpito();
            // Danno comes a second after the immediate reaction.
            nave.Invoke(nameof(NavePirata.Danno), 1f);
            particella.transform.position = nave.ancora.position;
            particella.Play();
            AudioManager.Instance.Play(suonoColpito);
            DiminuisciPunteggioGiocatore(giocatore, 1, true, null, 1f);
        }
    }
}
