/*
 * Shows or hides its own game object through one public method.
 */
using UnityEngine;

public class Loader : MonoBehaviour {
    public void SetActive(bool valore) {
        gameObject.SetActive(valore);
    }
}
