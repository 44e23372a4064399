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
            // Resetting the timer gives each reactivation a full lifetime; the mesh grows from
            // zero to full size in 0.3 s.
            timerVita = 0;
            meshBumper.localScale = Vector3.zero;
            LeanTween.scale(meshBumper.gameObject, Vector3.one, 0.3f);
        }
        public void OnTriggerEnter2D(Collider2D collider) {
            // Only the assigned ball is repelled; other bodies entering are ignored.
            if (collider.attachedRigidbody != pallina) return;
            // The impulse points from the bumper centre to the ball; a ball exactly at the centre
            // gets a zero vector and no push.
            pallina.AddForce((pallina.position - (Vector2)transform.position).normalized * potenzaBumper, ForceMode2D.Impulse);
            AudioManager.Instance.Play(suonoBumper);
        }
        // Passato il suo tempo di vita il bumper sparisce
        void Update() {
            timerVita += Time.deltaTime;
            // Once inactive, Update stops, so the timer stays frozen until AttivaBumper resets it.
            if (timerVita >= sogliaTimerVita) gameObject.SetActive(false);
        }
    }
}
