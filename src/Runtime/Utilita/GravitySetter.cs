/*
 * Sets the global physics gravity once at Start, then disables itself; ImpostaGravita can be
 * called again.
 */
using UnityEngine;

public class GravitySetter : MonoBehaviour
{
    public TriggerCollisionCallback.Dimensioni dimensioni;
    public Vector3 vettoreGravita;

    void Start()
    {
        ImpostaGravita();
        this.enabled = false;
    }

    public void ImpostaGravita()
    {
        Physics.gravity = vettoreGravita;
    }
}
