/*
 * Samples frame rate and frame time at a fixed interval, builds display strings and sends the FPS
 * string through the UnityEvent. Update throttles sampling with a countdown timer, Aggiorna
 * computes and formats the values, and OnGUI draws whichever strings the two toggles select.
 */
using System;
using TMPro;
using UnityEngine;

public class FpsCounter : MonoBehaviour
{
    /// <summary>
    /// il timer per lo sleep della routine in secondi
    /// </summary>
    [Range(0.05f, 1f)]
    [Tooltip("Round del Timer in secondi")]
    public float sogliaTimer;
    [Tooltip("Normalizza gli FPS al Target Frame Rate (e alla risoluzione del monitor in caso di VSync)")]
    public bool normalizzaFPS;
    [Tooltip("Mostra gli FPS")]
    public bool mostraFPS;
    [Tooltip("Mostra i Millisecondi")]
    public bool mostraMillisecondi;
    [EnableIf(nameof(mostraFPS)), RangeStackable(0.1f, 5f)]
    public float percentualeGrandezzaFont;
    [Tooltip("Evento chiamato ogniqualvolta si Aggiornano i testi")]
    public UnityEventStringa eventoAggiornaScritta;


#region Private & Protected
    [ReadOnly] public int fps;
    public int fpsNormalizzati;
    private float timer;
    string stringaFps;
    string stringaMillisecondi;

    void Update()
    {
        // With both displays off, sampling stops and fps reads 0.
        if (!mostraFPS && !mostraMillisecondi)
        {
            fps = 0;
            return;
        }
        timer -= Time.deltaTime;
        if (timer > 0)
            return;
        Aggiorna();
        // Adding the interval instead of resetting keeps the overshoot: with sogliaTimer 0.25 and
        // timer at -0.02, the next sample comes 0.23s later.
        timer += sogliaTimer;
    }


    void Aggiorna()
    {
        fps = (int)(1f / Time.smoothDeltaTime);
        float millisecondi = Time.deltaTime * 1000;
        stringaMillisecondi = string.Format(Settings.Cultura, "{0:f4}ms", millisecondi);
        // Values of 999 or more get a plus sign.
        string formattoIntero = fps >= 999 ? "{0}+fps" : "{0}fps";
        stringaFps = string.Format(Settings.Cultura, formattoIntero, fps);
        // Scales to a 60 baseline: 120 fps with targetFrameRate 120 gives 60.
        fpsNormalizzati = (int)((float)fps / Application.targetFrameRate * 60);
        eventoAggiornaScritta.Invoke(stringaFps);
    }


    private void OnGUI()
    {
        if (mostraFPS || mostraMillisecondi)
        {
            string testo;
            if (mostraFPS && !mostraMillisecondi)
            {
                testo = $"{stringaFps}";
            }
            else if (!mostraFPS && mostraMillisecondi)
            {
                testo = $"{stringaMillisecondi}";
            }
            else
            {
                testo = $"{stringaFps} - {stringaMillisecondi}";
            }
            Utility.DisegnaTesto(testo, 0.01f, percentualeGrandezzaFont);// x%
        }
    }
    #endregion
}
