/*
 * Adds a constant force to the attached Rigidbody on every physics step, with presets of one, two
 * and three times Vector3.down and a setter for any vector.
 */
using UnityEngine;

public class ApplicaForzaCostante : MonoBehaviour {

    [Header("Da gravita normale inserisci vector3.down, per gravità doppia il vector3.down *2")]
    public Vector3 forzaDaAggiungere;

    [Header("Serve per fare il test"), SerializeField, 
        ButtonInspector("inspector_bottone_11", nomeColoreDefault = "Green")]
    private bool inspector_bottone_11;
    [SerializeField, ButtonInspector("inspector_bottone_12", nomeColoreDefault = "Red")]
    private bool inspector_bottone_12;

    private Rigidbody myRigid;

    private void Start() {
        myRigid = GetComponent<Rigidbody>();
    }

    public void GravitaNormale() {
        forzaDaAggiungere = Vector3.down;
    }

    public void GravitaDoppia() {
        forzaDaAggiungere = Vector3.down * 2;
    }

    public void GravitaTripla() {
        forzaDaAggiungere = Vector3.down * 3;
    }

    public void SetGravita(Vector3 forzaDaAggiungere) {
        this.forzaDaAggiungere = forzaDaAggiungere;
    }

    private void FixedUpdate() {
        if (myRigid == null)
            return;

        // ForceMode.Force divides the vector by the body's mass: Vector3.down * 2 on a 4 kg body
        // adds 0.5 m/s² downward. Without a Rigidbody, nothing is applied.
        myRigid.AddForce(forzaDaAggiungere, ForceMode.Force);
    }

    private void Reset() {
        GravitaNormale();
    }
}
