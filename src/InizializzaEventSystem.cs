/*
 * Waits delayInizializzazione seconds, then clears the event system's selection and makes bottone
 * both the first and the current selected object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class InizializzaEventSystem : MonoBehaviour {
    public GameObject bottone;
    public float delayInizializzazione;

    private IEnumerator Start() {
        yield return new WaitForSeconds(delayInizializzazione);
        EventSystem.current.SetSelectedGameObject(null);
        EventSystem.current.firstSelectedGameObject = bottone;
        EventSystem.current.SetSelectedGameObject(bottone);
    }
}
