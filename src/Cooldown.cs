/*
 * Shows a three, two, one, go countdown on an overlay turned about Z, then runs an optional
 * callback. Play first hides the overlay and every digit, then stops any countdown in progress,
 * and then starts the coroutine. The coroutine shows tre, due, uno and via in turn, one step each.
 * A step lasts durataSecondoInEditor in the editor and durataSecondo elsewhere. isPlaying is true
 * from the coroutine's start until its end or StopCooldown.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class Cooldown : MonoBehaviour {
    public float durataSecondo;
    public float durataSecondoInEditor;
    public AudioClip suonoTic;
    public AudioClip suonoFischio;
    [Header("Animazioni")]
    public GameObject overlay;
    public GameObject tre;
    public GameObject due;
    public GameObject uno;
    public GameObject via;
    [ReadOnly] public bool isPlaying = false;

    public void Play(float rotation, Action callback = null) {
        Inizializza();
        StopCooldown();
        StartCoroutine(PlayCoroutine(rotation, callback));
    }

    /// <summary>
    /// Four steps of durataSecondo each, so 0.75 s gives 3 s; it uses durataSecondo even in the
    /// editor.
    /// </summary>
    public float GetDurataComplessiva() {
        return durataSecondo * 4;
    }

    public void StopCooldown() {
        // Stops every coroutine on this component, so a countdown cut short never runs its
        // callback.
        StopAllCoroutines();
        isPlaying = false;
    }

    private IEnumerator PlayCoroutine(float rotation, Action callback = null) {
        isPlaying = true;
        overlay.transform.rotation = Quaternion.Euler(new Vector3(0.0f, 0.0f, rotation));
        overlay.SetActive(true);
        float sceltaDurata = Application.isEditor ? durataSecondoInEditor : durataSecondo;
        tre.SetActive(true);
        due.SetActive(false);
        uno.SetActive(false);
        via.SetActive(false);
        yield return new WaitForSeconds(sceltaDurata);
        tre.SetActive(false);
        due.SetActive(true);
        yield return new WaitForSeconds(sceltaDurata);
        due.SetActive(false);
        uno.SetActive(true);
        yield return new WaitForSeconds(sceltaDurata);
        uno.SetActive(false);
        via.SetActive(true);
        yield return new WaitForSeconds(sceltaDurata);
        // The callback runs before isPlaying is cleared, and via and the overlay are still shown
        // at that point.
        if (callback != null) { callback(); }
        isPlaying = false;
    }

    private void Inizializza() {
        // riparte dallo stato iniziale: overlay e numeri nascosti
        overlay.SetActive(false);
        tre.SetActive(false);
        due.SetActive(false);
        uno.SetActive(false);
        via.SetActive(false);
    }
}
