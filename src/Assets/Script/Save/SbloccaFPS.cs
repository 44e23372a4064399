/*
 * Limits the application's target frame rate to maxFPS, capped at the screen's current refresh
 * rate, and applies it one second after the component starts.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SbloccaFPS : MonoBehaviour
{
    [Range(0, 120)] public int maxFPS;
    [SerializeField, ButtonInspector]private bool inspector_bottone_15;

    IEnumerator Start()
    {
        yield return new WaitForSeconds(1);
        ApplicaFPS();
    }

    /// <summary>
    /// Applica i fps selezionati.
    /// </summary>
    public void ApplicaFPS()
    {
        float refFPS = Screen.currentResolution.refreshRate;
        // With maxFPS 120 on a 60 Hz screen the target becomes 60.
        if (maxFPS > refFPS)
        {
            Application.targetFrameRate = (int)refFPS;
        }
        else
            Application.targetFrameRate = maxFPS;
    }
}
