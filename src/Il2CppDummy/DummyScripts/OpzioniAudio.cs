using UnityEngine;

[System.Serializable]
public class OpzioniAudio : Opzioni
{

    // Fields
    [Range(0f, 1f)]
    public float volume; // 0x10
    [Range(0f, 1f)]
    public float volumeMusica; // 0x14
    [Range(0f, 1f)]
    public float volumeSFX; // 0x18

    // RVA: 0x89CBF0 Offset: 0x89CBF0 VA: 0x89CBF0
    public OpzioniAudio() {
        // Key identifying these settings. Keep it distinct from the OpzioniGrafiche key.
        _keyPlayerPrefs = "OpzioniAudio";
    }
}
