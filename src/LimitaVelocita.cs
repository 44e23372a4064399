/*
 * Caps a rigidbody's speed each physics step, counting only the axes that are not excluded. Start
 * uses the Rigidbody if there is one, otherwise the Rigidbody2D, and marks each axis with frozen
 * position as excluded. FixedUpdate compares the squared speed on the counted axes with
 * velocitaMassima squared. Above the limit it scales those axes down and leaves the excluded
 * components as they were.
 */
using UnityEngine;

public class LimitaVelocita : MonoBehaviour {
    public float velocitaMassima = 50.0f;
    /// <summary>
    /// Holds the squared speed, not the speed.
    /// </summary>
    [ReadOnly] [SerializeField] private float velocitaAttuale;
    [Header("Escludi dal calcolo della velocità")]
    public bool escludiX;
    public bool escludiY;
    public bool escludiZ;
    private Rigidbody myRigidbody;
    private Rigidbody2D myRigidbody2D;
    private bool is2D;
    private bool is3D;

    private void Start() {
        if (GetComponent<Rigidbody>()) {
            is3D = true;
            myRigidbody = GetComponent<Rigidbody>();
            var constraints = myRigidbody.constraints;
            if ((constraints & RigidbodyConstraints.FreezePositionX) == RigidbodyConstraints.FreezePositionX) escludiX = true;
            if ((constraints & RigidbodyConstraints.FreezePositionY) == RigidbodyConstraints.FreezePositionY) escludiY = true;
            if ((constraints & RigidbodyConstraints.FreezePositionZ) == RigidbodyConstraints.FreezePositionZ) escludiZ = true;
        } else if (GetComponent<Rigidbody2D>()) {
            is2D = true;
            myRigidbody2D = GetComponent<Rigidbody2D>();
            var constraints = myRigidbody2D.constraints;
            if ((constraints & RigidbodyConstraints2D.FreezePositionX) == RigidbodyConstraints2D.FreezePositionX) escludiX = true;
            if ((constraints & RigidbodyConstraints2D.FreezePositionY) == RigidbodyConstraints2D.FreezePositionY) escludiY = true;
        }
    }

    private void FixedUpdate() {
        if (is3D || is2D) {
            var velocita = GetRigidbodyVelocity();
            // Example: velocity (30, 40, 5) with Z excluded and a limit of 25 filters to (30, 40,
            // 0), whose squared speed of 2500 is over 625. The result is (15, 20, 5).
            var filtrata = new Vector3(escludiX ? 0f : velocita.x, escludiY ? 0f : velocita.y, escludiZ ? 0f : velocita.z);
            velocitaAttuale = filtrata.sqrMagnitude;
            if (velocitaAttuale > velocitaMassima * velocitaMassima) {
                var limitata = filtrata.normalized * velocitaMassima;
                SetRigidbodyVelocity(new Vector3(escludiX ? velocita.x : limitata.x, escludiY ? velocita.y : limitata.y, escludiZ ? velocita.z : limitata.z));
            }
        }
    }

    private void SetRigidbodyVelocity(Vector3 velocita) {
        if (is3D) myRigidbody.velocity = velocita;
        // For a 2D body, the conversion to Vector2 drops the z component.
        if (is2D) myRigidbody2D.velocity = velocita;
    }

    private Vector3 GetRigidbodyVelocity() {
        if (is3D) return myRigidbody.velocity;
        if (is2D) return myRigidbody2D.velocity;
        return Vector3.zero;
    }

    /// <summary>
    /// New components exclude Z by default.
    /// </summary>
    private void Reset() {
        escludiZ = true;
    }
}
