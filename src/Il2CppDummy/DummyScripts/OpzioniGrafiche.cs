using UnityEngine;
using UnityEngine.Rendering.Universal;

[System.Serializable]
public class OpzioniGrafiche : Opzioni
{
    // Fields
    public int fpsMassimi; // 0x10
    [Range(0.1f, 2f)]
    public float renderScale; // 0x14
    public MsaaQuality antialias; // 0x18

    // RVA: 0x89CC08 Offset: 0x89CC08 VA: 0x89CC08
    public OpzioniGrafiche() {
        // Key identifying these settings. Keep it distinct from the OpzioniAudio key.
        _keyPlayerPrefs = "OpzioniGrafiche";
    }
}
