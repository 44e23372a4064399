/*
 * Holds myTransform's world rotation at its Start value by restoring it in each LateUpdate, after
 * that frame's Update changes, and Reset defaults it to this object.
 */
using UnityEngine;

public class BloccaRotazione : MonoBehaviour
{
    public Transform myTransform;

    private Quaternion rotazioneIniziale;

    void Start()
    {
        rotazioneIniziale = myTransform.rotation;
    }

    private void LateUpdate() {
        if(myTransform != null) {
            myTransform.rotation = rotazioneIniziale;
        }
    }

    private void Reset() {
        if(myTransform == null) {
            myTransform = gameObject.transform;
        }
    }
}
