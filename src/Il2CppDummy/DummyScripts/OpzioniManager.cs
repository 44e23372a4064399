using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Rendering;
using UnityEngine.Rendering.Universal;

public class OpzioniManager : Singleton<OpzioniManager>
{
    // Fields
    [SerializeField]
    private UniversalRenderPipelineAsset impostazioniRenderPipeline;
    [Header("Opzioni")]
    public OpzioniGrafiche opzioniGrafiche; // 0x20
    public OpzioniAudio opzioniAudio; // 0x28
    public UnityEvent eventoApplicaImpostazioni; // 0x30
    [SerializeField]
    [Space]
    [ButtonInspector("Salva", "SalvaImpostazioni")]
    [ButtonInspector("Carica", "CaricaImpostazioni")]
    bool inspector_bottone_21;

    // RVA: 0x89CC24 Offset: 0x89CC24 VA: 0x89CC24
    private IEnumerator Start() {
        // Loading also applies and saves, so stored values take effect at startup.
        CaricaImpostazioni();

        yield break;
    }

    // RVA: 0x89CC90 Offset: 0x89CC90 VA: 0x89CC90
    public void SetRenderScale(float renderScale) {
        // Each setter applies and saves at once.
        opzioniGrafiche.renderScale = renderScale;
        ApplicaImpostazioni();
    }

    // RVA: 0x89CCAC Offset: 0x89CCAC VA: 0x89CCAC
    public void SetFpsMassimi(int fpsMassimi) {
        opzioniGrafiche.fpsMassimi = fpsMassimi;

        ApplicaImpostazioni();
    }

    // RVA: 0x89CCC8 Offset: 0x89CCC8 VA: 0x89CCC8
    public void SetFpsMassimi(float fpsMassimi) {
        // Float overload for UI callbacks. The cast truncates, so 59.9 becomes 59.
        opzioniGrafiche.fpsMassimi = (int)fpsMassimi;

        ApplicaImpostazioni();
    }

    // RVA: 0x89CD00 Offset: 0x89CD00 VA: 0x89CD00
    public void SetVolumeGlobale(float volume) {
        opzioniAudio.volume = volume;
        ApplicaImpostazioni();
    }

    // RVA: 0x89CD1C Offset: 0x89CD1C VA: 0x89CD1C
    public void SetVolumeMusica(float volume) {
        opzioniAudio.volumeMusica = volume;
        ApplicaImpostazioni();
    }

    // RVA: 0x89CD38 Offset: 0x89CD38 VA: 0x89CD38
    public void SetVolumeSFX(float volume) {
        opzioniAudio.volumeSFX = volume;
        ApplicaImpostazioni();
    }

    // RVA: 0x89CD54 Offset: 0x89CD54 VA: 0x89CD54
    public void ApplicaImpostazioni() {
        Application.targetFrameRate = opzioniGrafiche.fpsMassimi;
        // Unity ignores targetFrameRate while vSync is on.
        QualitySettings.vSyncCount = 0;

        // Written to the shared pipeline asset, so every camera using it changes.
        impostazioniRenderPipeline.renderScale = opzioniGrafiche.renderScale;
        // MsaaQuality values are sample counts, so the cast gives 1, 2, 4 or 8.
        impostazioniRenderPipeline.msaaSampleCount = (int)opzioniGrafiche.antialias;

        // Only the global volume is applied here. Music and SFX volumes are left to the event's
        // listeners.
        AudioListener.volume = opzioniAudio.volume;

        eventoApplicaImpostazioni.Invoke();
        SalvaImpostazioni(); // le impostazioni applicate restano alla prossima accensione
    }

    // RVA: 0x89CDB4 Offset: 0x89CDB4 VA: 0x89CDB4
    public void SalvaImpostazioni() {
        opzioniGrafiche.Salva();
        opzioniAudio.Salva();
    }

    // RVA: 0x89CE90 Offset: 0x89CE90 VA: 0x89CE90
    public void CaricaImpostazioni() {
        opzioniGrafiche.Carica();
        opzioniAudio.Carica();

        ApplicaImpostazioni();
    }

}
