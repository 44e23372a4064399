/*
 * Runs one round of a two-hand tug over a display case that holds a diamond. When both hands
 * report isDestra, a coroutine raises the case. While the case is up, each frame measures the
 * horizontal gap between the hands. When that gap gets back to the distance recorded at Start, the
 * diamond goes to one hand, and if the gap is still there on a later frame, that player wins. A
 * win lowers the case and adds a point, and half a second later Resetta restores the diamond,
 * rays, hands and flags; against the CPU, the red hand's x is driven here in proportion to the
 * gap.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
namespace CalveNor.TalviDex.Diamante
{
    public class ControllerDiamante : ControllerLivello
    {
        [SerializeField, Header("TecaDiamante")] public float velocitaTogliTeca;
        /// <summary>
        /// Sets where the CPU red hand goes: at a full gap fraction it is placed at world x equal
        /// to this value, and at smaller fractions proportionally less.
        /// </summary>
        [SerializeField] public float velocitaMassimaCPU;
        [SerializeField] public AnimationCurve curvaAnimazioneTogliTeca;
        [SerializeField] public float velocitaMettiTeca;
        [SerializeField] public AnimationCurve curvaAnimazioneMettiTeca;

        [SerializeField] public Color coloreTecaMessa;
        [SerializeField] public Color coloreTecaTolta;
        private float sogliaMinimaAlzaTeca;
        private float sogliaMassimaAlzaTeca;

        [SerializeField, Header("Controllers")] public ManoDiamante manoRossa;
        [SerializeField] public ManoDiamante manoBlu;
        [SerializeField] public GameObject teca;
        /// <summary>
        /// Only its localPosition.y is read, as the lift height added to or removed from the case's
        /// y.
        /// </summary>
        [SerializeField] public Transform posizioneTecaAlzata;
        [SerializeField] public Camera telecamera;

        [SerializeField] public Transform diamante;
        [SerializeField] public Transform[] raggi;
        [SerializeField] public AudioClip suonoDiamantePreso;
        [SerializeField] public ParticleSystem monete;
        [SerializeField] public ParticleSystem migliaiaDiDiamanti;


        [SerializeField][ButtonInspector] private bool inspector_bottone_13;

        [SerializeField][ButtonInspector] private bool inspector_bottone_14;


        public bool isTecaAlzata;
        public bool diamantePreso;
        /// <summary>
        /// Update sets this when it starts a lift and the lift coroutine clears it at the end, so
        /// Update does not start a second lift meanwhile.
        /// </summary>
        private bool isTogliendoTeca;
        private bool isMettendoTeca;

        /// <summary>
        /// Holds the last measured horizontal distance between the two hands; Resetta puts it back
        /// to 0.
        /// </summary>
        private float timerAlzaTeca;
        private Vector3 posizioneTecaIniziale;
        private float sogliaAlzaTeca;
        private Vector3 posizioneDiamanteIniziale;
        private float scalaDiamanteIniziale;
        private float scalaRaggiIniziale;
        [ReadOnly] public int playerCount;

        //  ███████╗████████╗ █████╗ ██████╗ ████████╗
        //  ██╔════╝╚══██╔══╝██╔══██╗██╔══██╗╚══██╔══╝██
        //  ███████╗   ██║   ███████║██████╔╝   ██║    ╚═╝
        //  ╚════██║   ██║   ██╔══██║██╔══██╗   ██║    ██╗
        //  ███████║   ██║   ██║  ██║██║  ██║   ██║    ╚═╝
        //  ╚══════╝   ╚═╝   ╚═╝  ╚═╝╚═╝  ╚═╝   ╚═╝
        public override void Start()
        {
            base.Start();

            playerCount = 2;

            //Salvo varie posizioni di partenza
            posizioneTecaIniziale = teca.transform.position;
            posizioneDiamanteIniziale = diamante.position;
            // Only the x component is stored, and Resetta rebuilds a uniform scale from it.
            scalaDiamanteIniziale = diamante.localScale.x;
            scalaRaggiIniziale = raggi[1].localScale.x; // Lo 0 è la freccia degli obbiettivi, quindi prendiamo dal raggio 1

            // Il diamante si stacca quando le mani tornano alla distanza da cui partono (la soglia minima resta zero)
            sogliaMassimaAlzaTeca = Mathf.Abs(manoBlu.transform.position.x - manoRossa.transform.position.x);
            sogliaAlzaTeca = Mathf.Abs(sogliaMassimaAlzaTeca - sogliaMinimaAlzaTeca);
        }








        //  ██╗   ██╗██████╗ ██████╗  █████╗ ████████╗███████╗
        //  ██║   ██║██╔══██╗██╔══██╗██╔══██╗╚══██╔══╝██║██╔════╝██
        //  ██║   ██║██████╔╝██║  ██║███████║   ██║   █████╗    ╚═╝
        //  ██║   ██║██╔═══╝ ██║  ██║██╔══██║   ██║   ██╔══╝    ██╗
        //  ╚██████╔╝██║     ██████╔╝██║  ██║   ██║   ███████╗  ╚═╝
        //  ╚═════╝ ╚═╝     ╚═════╝ ╚═╝  ╚═╝   ╚═╝   ╚══════╝
        private void Update()
        {
            if (isTecaAlzata)
            {
                // Mentre la teca è alzata, vediamo se giocatore CPU sinistro vuole prendere il diamante
                // L'idea alla base è che la sua velocità aumenti in modo proporzionale rispetto al suo distaccarsi dalla teca di partenza
                if (timerAlzaTeca <= sogliaAlzaTeca && CPU)
                {
                    if (!manoRossa.presaBlocca)
                    {
                        manoRossa.pressione++;
                    }
                    else
                    {
                        manoRossa.pressione--;
                    }
                    manoRossa.transform.position = new Vector3((timerAlzaTeca / sogliaAlzaTeca) * velocitaMassimaCPU,
                     manoRossa.transform.position.y,
                      manoRossa.transform.position.z);
                }

                // This is measured after the CPU move, so it feeds the threshold test on this
                // frame and the CPU formula on the next.
                timerAlzaTeca = Math.Abs(manoBlu.transform.position.x - manoRossa.transform.position.x);

                // The first frame at or past the threshold awards the diamond. If the gap is still
                // at or above it on a later frame with the case up, the Vittoria branch runs
                // instead. Both branches read only the blue hand's presaBlocca: clear means red,
                // set means blue.
                if (timerAlzaTeca >= sogliaMassimaAlzaTeca)
                {
                    if (diamantePreso)
                    {
                        if (!manoBlu.presaBlocca)
                        {
                            Vittoria(Giocatore.Rosso);
                        }
                        else
                        {
                            Vittoria(Giocatore.Blu);
                        }
                    }

                    else
                    {
                        // Giocatore rosso prende il diamante
                        if (!manoBlu.presaBlocca)
                        {
                            DiamantePreso(manoRossa);
                        }
                        // Giocatore blu prende il diamante
                        else
                        {
                            DiamantePreso(manoBlu);
                        }
                    }
                }
            }
            else
            {
                if (!isTogliendoTeca)
                {
                    // Both hands get isDestra through PrendiTeca. The coroutine sets isTecaAlzata
                    // on its first step, which moves Update into the branch above from the next
                    // frame.
                    if (manoBlu.isDestra && manoRossa.isDestra)
                    {
                        isTogliendoTeca = true;
                        StartCoroutine(CoroutineTogliTeca());
                    }
                }
            }

            // Before the diamond is taken, a set presaBlocca on either hand schedules a reset. A
            // new coroutine starts on every frame this holds, and Resetta's early return makes the
            // later ones do nothing once the state has been cleared.
            if (!diamantePreso)
            {
                if (manoRossa.presaBlocca || manoBlu.presaBlocca)
                {
                    StartCoroutine(CoroutineResetta());
                }
            }
        }








        public void TogliTeca()
        {
            StartCoroutine(CoroutineTogliTeca());
        }








        private void SetColoreTelecamera(Color colore)
        {
            telecamera.backgroundColor = colore;
        }








        /// <summary>
        /// time runs from 1 down to 0 at velocitaTogliTeca per second, so the lift lasts about
        /// 1/velocitaTogliTeca seconds (a speed of 2 gives 0.5 s). The base y is the case's height
        /// when the lift starts, and the offset added is (1 - curve(time)) times the lift height.
        /// </summary>
        private IEnumerator CoroutineTogliTeca()
        {
            SetColoreTelecamera(coloreTecaTolta);

            isTecaAlzata = true;

            float time = 1;
            float teca_x = teca.transform.position.x;
            float teca_y = teca.transform.position.y;
            float teca_z = teca.transform.position.z;

            while (time > 0f)
            {
                time -= Time.deltaTime * velocitaTogliTeca;

                teca.transform.position =
                    new Vector3(teca_x,
                    teca_y + (1 - curvaAnimazioneTogliTeca.Evaluate(time)) * posizioneTecaAlzata.localPosition.y,
                    teca_z);

                yield return null;
            }
            isTogliendoTeca = false;
        }








        public void MettiTeca()
        {
            StartCoroutine(CoroutineMettiTeca());
        }








        /// <summary>
        /// time runs from 0 up to 1 at velocitaMettiTeca per second. The base y is
        /// posizioneTecaIniziale.y, not the current height, so the case is placed relative to where
        /// it stood at Start.
        /// </summary>
        private IEnumerator CoroutineMettiTeca()
        {
            SetColoreTelecamera(coloreTecaMessa);
            // This is cleared before the animation, so Update stops measuring the gap from the
            // very next frame.
            isTecaAlzata = false;

            float time = 0;
            float teca_x = teca.transform.position.x;
            float teca_y = posizioneTecaIniziale.y;
            float teca_z = teca.transform.position.z;

            while (time < 1f)
            {
                time += Time.deltaTime * velocitaMettiTeca;

                teca.transform.position =
                    new Vector3(teca_x,
                    teca_y + (1 - curvaAnimazioneMettiTeca.Evaluate(time)) * posizioneTecaAlzata.localPosition.y,
                    teca_z);

                yield return null;
            }

            isMettendoTeca = false;
        }








        //  ██████╗ ██╗ █████╗ ███╗   ███╗ █████╗ ███╗   ██╗████████╗███████╗
        //  ██╔══██╗██║██╔══██╗████╗ ████║██╔══██╗████╗  ██║╚══██╔══╝██╔════╝
        //  ██║  ██║██║███████║██╔████╔██║███████║██╔██╗ ██║   ██║   █████╗  
        //  ██║  ██║██║██╔══██║██║╚██╔╝██║██╔══██║██║╚██╗██║   ██║   ██╔══╝  
        //  ██████╔╝██║██║  ██║██║ ╚═╝ ██║██║  ██║██║ ╚████║   ██║   ███████╗
        //  ╚═════╝ ╚═╝╚═╝  ╚═╝╚═╝     ╚═╝╚═╝  ╚═╝╚═╝  ╚═══╝   ╚═╝   ╚══════╝
        public void DiamantePreso(ManoDiamante mano)
        {
            diamantePreso = true;

            mano.Diamante(true);
            // The coin burst is placed at the hand that took the diamond.
            GenerazioneMonete(mano.transform.position);
            AudioManager.Instance.Play(suonoDiamantePreso);
        }

        public void DiamanteScompari(ManoDiamante mano)
        {
            diamantePreso = false;

            mano.Diamante(false);
        }








        //  ██╗   ██╗██╗████████╗████████╗ ██████╗ ██████╗ ██╗ █████╗ 
        //  ██║   ██║██║╚══██╔══╝╚══██╔══╝██╔═══██╗██╔══██╗██║██╔══██╗██║
        //  ██║   ██║██║   ██║      ██║   ██║   ██║██████╔╝██║███████║╚═╝
        //  ╚██╗ ██╔╝██║   ██║      ██║   ██║   ██║██╔══██╗██║██╔══██║██║
        //   ╚████╔╝ ██║   ██║      ██║   ╚██████╔╝██║  ██║██║██║  ██║╚═╝
        //    ╚═══╝  ╚═╝   ╚═╝      ╚═╝    ╚═════╝ ╚═╝  ╚═╝╚═╝╚═╝  ╚═╝
        private void Vittoria(Giocatore giocatore)
        {
            // The coin burst is placed at the red hand's position whichever player wins.
            GenerazioneMonete(manoRossa.transform.position);

            InizializzaVittoria(giocatore);
        }








        private IEnumerator CoroutineResetta()
        {
            // Waits 0.5 seconds of scaled game time before calling Resetta.
            yield return new WaitForSeconds(0.5f);

            Resetta();
        }








        /// <summary>
        /// Il diamante è già stato preso: la teca è vuota
        /// </summary>
        public bool isVuoto => diamantePreso;

        /// <summary>
        /// Una mano parte verso la teca: contro la CPU parte anche la sua mano
        /// </summary>
        public void PrendiLeTeche()
        {
            // Only the CPU red hand is started here; the blue hand is left as it is.
            if (CPU) manoRossa.Prendi();
        }

        /// <summary>
        /// Le mani ripartono verso la teca con la presa aperta
        /// </summary>
        public void PrendeTecheDaiGiocatori()
        {
            manoRossa.pressione = manoBlu.pressione = 0;
        }

        /// <summary>
        /// La mano del giocatore è arrivata alla teca: la tiene se sotto c'è il diamante
        /// </summary>
        public void PrendiTeca(Giocatore giocatore, bool piena)
        {
            (giocatore == Giocatore.Rosso ? manoRossa : manoBlu).isDestra = piena;
        }

        public void AttivaMigliaiaDiDiamanti()
        {
            migliaiaDiDiamanti.Play();
        }

        public void SpegniMigliaiaDiDiamanti()
        {
            migliaiaDiDiamanti.Stop();
        }

        private void GenerazioneMonete(Vector3 posizione)
        {
            monete.transform.position = posizione;
            monete.Play();
        }

        /// <summary>
        /// Chi ha portato via il diamante prende il punto: le mani lasciano la teca, che torna giù, e la manche riparte
        /// </summary>
        public void InizializzaVittoria(Giocatore giocatore)
        {
            // These are cleared before MettiTeca so that, once isTecaAlzata turns false, Update's
            // lift branch does not find both hands still holding and raise the case again.
            manoRossa.isDestra = manoBlu.isDestra = false;
            MettiTeca();
            // When Resetta runs, isTecaAlzata is already false but diamantePreso is still true.
            // Its guard therefore lets it through, and it skips a second MettiTeca.
            StartCoroutine(CoroutineResetta());
            AumentaPunteggioGiocatore(giocatore);
        }

        /// <summary>
        /// Rimette la manche al via (una volta sola, anche se chiamata più volte): il diamante torna sotto la teca,
        /// la teca si riabbassa e le mani tornano indietro con la presa aperta
        /// </summary>
        public void Resetta()
        {
            // Returns when there is nothing left to clear: the case is down, no diamond is held,
            // and neither hand has isDestra set.
            if (!isTecaAlzata && !diamantePreso && !manoRossa.isDestra && !manoBlu.isDestra)
                return;

            DiamanteScompari(manoRossa);
            DiamanteScompari(manoBlu);
            diamante.position = posizioneDiamanteIniziale;
            diamante.localScale = Vector3.one * scalaDiamanteIniziale;
            // Starts at 1 so the objective arrow at index 0 is left alone. Every other ray gets
            // the uniform scale taken from ray 1's x at Start.
            for (int i = 1; i < raggi.Length; i++)
                raggi[i].localScale = Vector3.one * scalaRaggiIniziale;

            if (isTecaAlzata)
                MettiTeca();
            // With the gap at zero, the CPU formula places the red hand at x = 0 on the first
            // frame of the next lift.
            timerAlzaTeca = 0;
            PrendeTecheDaiGiocatori();
            // This runs after PrendeTecheDaiGiocatori has zeroed both pressures. Clearing isDestra
            // keeps Update from starting a new lift until both hands take the case again through
            // PrendiTeca.
            manoRossa.isDestra = manoBlu.isDestra = false;
            manoRossa.Ritorna();
            manoBlu.Ritorna();
        }
    }
}
