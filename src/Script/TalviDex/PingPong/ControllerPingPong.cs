using System;
using UnityEngine;

namespace CalveNor.TalviDex.PingPong{
    public class ControllerPingPong : ControllerLivello{

        public Racchetta racchettaBlu;
        public Racchetta racchettaRossa;
        public Transform vincoloDX;
        public Transform vincoloSX;
        [Tooltip("Ogni quanti secondi la CPU guarda dov'è la pallina")]
        public float tempoReazioneCPU = 0.5f;
        public ParametriCampo parametriCampo;

        /// <summary>
        /// Le misure del campo per le racchette: x entro ±xCampo, z entro ±zMinimaRacchetta; zoneSpin: le z tra cui il colpo ha effetto
        /// </summary>
        [Serializable]
        public class ParametriCampo {
            public float xCampo;
            public float zMinimaRacchetta;
            public Vector2 zoneSpin;
        }

        public new void Start() {
            base.Start();
            // Contro la CPU la racchetta blu è sua: guarda dov'è la pallina ogni tempoReazioneCPU secondi
            racchettaBlu.CPU = CPU;
            // A delay of 0 calls CPUCaso at once, then every tempoReazioneCPU seconds. This
            // happens only when playing against the CPU.
            if (CPU) racchettaBlu.InvokeRepeating(nameof(Racchetta.CPUCaso), 0, tempoReazioneCPU);
        }

        /// <summary>
        /// La CPU va sulla sua linea (quella dei vincoli) tra il vincolo sinistro e il destro; il suo errore casuale,
        /// di lato, cala quanto più è difficile
        /// </summary>
        public void LimitaPosizioneCPU(ref Vector3 posizione, ref Vector3 offset) {
            // This needs vincoloSX.x <= vincoloDX.x. z is pinned to vincoloDX, the CPU's line.
            posizione.x = Mathf.Clamp(posizione.x, vincoloSX.position.x, vincoloDX.position.x);
            posizione.z = vincoloDX.position.z;
            // Only the sideways error survives, scaled by difficoltaCalcolataInversa. y and z are
            // zeroed.
            offset = new Vector3(offset.x * difficoltaCalcolataInversa, 0, 0);
        }

        /// <summary>
        /// La pallina è caduta: il punto va al giocatore (il NORD è il Blu, il SUD il Rosso) e, se nessuno ha vinto, si serve di nuovo
        /// </summary>
        public void Punto(Giocatore giocatore) {
            // Once there is a winner, further points are ignored.
            if (vinto) return;
            // global::Giocatore is the top-level type, not the Giocatore used by this method's
            // parameter.
            AumentaPunteggioGiocatore(giocatore == Giocatore.NORD ? global::Giocatore.Blu : global::Giocatore.Rosso);
            racchettaRossa.pallina.Punto(giocatore);
        }
    }
}
