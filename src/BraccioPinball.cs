using UnityEngine;

namespace CalveNor.TalviDex.Pinball {
    public class BraccioPinball : MonoBehaviour {
        // Il giunto a cui il giocatore è attaccato
        public HingeJoint2D vincolo;
        // Il trigger che lo attiva quando la palla ci passa sopra per la salita
        public Touchable trigger;
        // The force this hinge will exert on the center ball when jumps up
        public float potenzaSalita;
        // The force this hinge will exert on the center ball when jumps down
        public float potenzaDiscesa;
        // Cambia verso alla rotazione del braccio
        public bool flip;
        // Audio clip quando il braccio del pinball scatta verso l'alto
        public AudioClip suono;
        // Questa variabile diventa true se è stato premuto il pulsante
        [ReadOnly]
        public bool alzato = false;
        public void AlzaBraccio() {
            JointMotor2D motore = new JointMotor2D();
            motore.motorSpeed = 500;
            motore.maxMotorTorque = 500 * 500;
            // Asse di rotazione dell'elemento a 90° per allinearlo alla pallina
            transform.rotation = Quaternion.Euler(57 * (flip ? 1 : -1), 90, 90);
            vincolo.motor = motore;
            if (suono != null) AudioManager.Instance.Play(suono);
            // The controller calls this every frame while the button is held, so the push fires
            // only on the lowered-to-raised transition.
            if (!alzato) Spingi(potenzaSalita);
            alzato = true;
        }
        public void AbbassaBraccio() {
            JointMotor2D motore = new JointMotor2D();
            motore.motorSpeed = -500;
            motore.maxMotorTorque = 500 * 500;
            transform.rotation = Quaternion.Euler(-14 * (flip ? 1 : -1), 90, 90);
            vincolo.motor = motore;
            // Only a raised arm pushes down, so repeated releases do nothing.
            if (alzato) Spingi(-potenzaDiscesa);
            alzato = false;
        }
        // Il braccio che scatta spinge la pallina che sta sul suo trigger, nel verso del trigger (in su; in giù se negativa)
        void Spingi(float potenza) {
            var area = trigger.GetComponent<Collider2D>();
            // Every ball touching the trigger has its velocity replaced, not added to, along the
            // trigger's up axis; a negative value reverses it.
            foreach (var palla in FindObjectsOfType<PallaPinball>())
                if (area.IsTouching(palla.GetComponent<Collider2D>())) palla.GetComponent<Rigidbody2D>().velocity = trigger.transform.up * potenza;
        }
    }
}
