using UnityEngine;

namespace CalveNor.TalviDex.Traffico
{
    /// <summary>
    /// La macchinina di un giocatore: corre sulla strada (ne è figlia) in una delle due corsie e passa all'altra a ogni
    /// tap del suo giocatore; se urta un ostacolo è caduta e il controller dà il punto all'altro.
    /// </summary>
    public class MacchininaTraffico : MonoBehaviour
    {
        public Giocatore giocatore;

        [ReadOnly] public ControllerTraffico controllerTraffico;
        [ReadOnly] public bool corsiaDestra;

        /// <summary>
        /// Al via di ogni giro: nella corsia di destra
        /// </summary>
        public void Inizializza(ControllerTraffico controllerTraffico)
        {
            this.controllerTraffico = controllerTraffico;
            // Every turn starts in the right lane, whatever lane the car ended in.
            corsiaDestra = true;
            MettiInCorsia();
        }

        /// <summary>
        /// Il tap del giocatore: la macchinina passa all'altra corsia
        /// </summary>
        public void CambiaCorsia()
        {
            corsiaDestra = !corsiaDestra;
            MettiInCorsia();
        }

        private void MettiInCorsia()
        {
            Transform corsia = corsiaDestra ? controllerTraffico.posizioneCorsiaDestra : controllerTraffico.posizioneCorsiaSinistra;
            // Only x changes; y and z are kept so the car keeps moving with the road.
            transform.position = new Vector3(corsia.position.x, transform.position.y, transform.position.z);
        }

        private void OnTriggerEnter(Collider other)
        {
            // GetComponentInParent lets colliders on an obstacle's child objects count. The
            // controller ignores crashes outside PARTITA.
            if (other.GetComponentInParent<OstacoloTraffico>() != null)
                controllerTraffico.MacchinaCaduta(giocatore);
        }
    }
}
