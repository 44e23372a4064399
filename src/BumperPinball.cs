using UnityEngine;

namespace CalveNor.TalviDex.Pinball {
    public class BumperPinball : MonoBehaviour {
        // La mesh visibile del bumper
        public Transform meshBumper;
        // La forza con cui il bumper respinge la pallina
        public float potenzaBumper;
        // La pallina del pinball
        public Rigidbody2D pallina;
        // Il tempo per cui il bumper resta attivo
        public float sogliaTimerVita;
        // Il suono del bumper quando viene colpito
        public AudioClip suonoBumper;
        // Private timer
        float timerVita;
        public void AttivaBumper() {
        }
        public void OnTriggerEnter2D(Collider2D collider) {
        }
    }
}
