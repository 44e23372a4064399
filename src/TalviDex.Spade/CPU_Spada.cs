using UnityEngine;

namespace CalveNor.TalviDex.Spade
{
    public class CPU_Spada : MonoBehaviour
    {
        public ControllerSpade controllerSpade;
        public ToccoVirtuale toccoVirtuale;
        public Transform posizioneStartSpada;

        public Transform posizioneDiMezzo;
        public Transform posizioneSinistra;
        public Transform posizioneDestra;

        public Transform bersaglioA;
        public Transform bersaglioB;

        public bool spadaInMano;
        private bool isPrendendoSpada = false;
        private bool isLanciandoSpada = false;
        private float timerSpadaPresa = 0;
        public float sogliaPrimaDiLanciare;
        public float velocitaLerp;

        public void Inizializza()
        {
            // La mano della CPU parte dalla sua spada, a mani vuote
            transform.position = posizioneStartSpada.position;
            spadaInMano = isPrendendoSpada = isLanciandoSpada = false;
            timerSpadaPresa = 0;
        }

        // Update is called once per frame
        private void Update()
        {
            // The CPU does nothing until the controller allows touches.
            if (!controllerSpade.canTap) return;
            if (!spadaInMano)
            {
                PrendiSpada();
                return;
            }

            // Con la spada in mano va incontro alla spada rossa in volo, se c'è, o resta al centro; poi la lancia
            timerSpadaPresa += Time.deltaTime;
            Spada spadaRossa = controllerSpade.spadaLanciataRossa;
            // Only an unbroken red sword still below the hand is followed. A destroyed sword
            // compares equal to null in Unity, so one removed by Lancia's timer is skipped.
            if (spadaRossa != null && !spadaRossa.isRotta && spadaRossa.transform.position.y < transform.position.y)
            {
                if (spadaRossa.transform.position.x > transform.position.x) MuoviDestra();
                else MuoviSinistra();
            }
            else PortaSpadaAlCentro();
            if (timerSpadaPresa >= sogliaPrimaDiLanciare) LanciaSpada();
        }

        public void PrendiSpada()
        {
            // La mano va alla spada libera e la prende
            isPrendendoSpada = true;
            Muovi(posizioneStartSpada, false);
            // Lerp only closes in on the target, so the hand counts as arrived within 0.1 units.
            if (Vector3.Distance(transform.position, posizioneStartSpada.position) > 0.1f) return;
            isPrendendoSpada = false;
            // Marked as taken so no finger can grab the blue sword. Each pickup draws a new delay
            // before throwing.
            spadaInMano = controllerSpade.spadaBluPresa = true;
            timerSpadaPresa = 0;
            sogliaPrimaDiLanciare = controllerSpade.PrendiSogliaPrimaDiLanciare();
            controllerSpade.spadaBlu.giocatore.Premi();
        }

        public void PortaSpadaAlCentro()
        {
            Muovi(posizioneDiMezzo, true);
        }

        public void LasciaSpada()
        {
            spadaInMano = false;
            isLanciandoSpada = false;
        }

        public void LanciaSpada()
        {
            // Verso uno dei due bersagli del Rosso, a caso
            isLanciandoSpada = true;
            // Lancia creates a new blue sword, and LasciaSpada empties the hand, so the next
            // Update goes to pick that sword up.
            controllerSpade.Lancia(controllerSpade.spadaBlu, DirezioneBersaglio(Random.Range(0, 2) == 0 ? bersaglioA : bersaglioB));
            LasciaSpada();
        }

        private Vector3 DirezioneBersaglio(Transform bersaglio)
        {
            // Two coin flips: each target is aimed at a quarter of the time, posizioneDestra half
            // of the time.
            if (Random.Range(0, 2) == 0)
            {
                return (bersaglio.position - transform.position).normalized;
            }

            return (posizioneDestra.position - transform.position).normalized;
        }

        public void MuoviDestra()
        {
            Muovi(posizioneDestra, true);
        }

        public void MuoviSinistra()
        {
            Muovi(posizioneSinistra, true);
        }

        /// <summary>
        /// La mano va verso la posizione data, con la spada se la tiene
        /// </summary>
        private void Muovi(Transform posizione, bool conSpada)
        {
            // Covers velocitaLerp * deltaTime of the remaining distance each frame. For example, 5
            // at 60 fps is about 8%.
            transform.position = Vector3.Lerp(transform.position, posizione.position, Time.deltaTime * velocitaLerp);
            if (conSpada) controllerSpade.spadaBlu.transform.position = transform.position;
        }
    }
}
