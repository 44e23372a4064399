using UnityEngine;

public class AudioManager : Singleton<AudioManager>
{
    [Header("Numero totale di suoni riproducibili contemporaneamente")]
    public int numeroCanali = 10;

    [Header("Limita il numero dei suoni suonati contemporaneamente")]
    public bool limitaSuoniContemporanei = false;
    [EnableIf(nameof(limitaSuoniContemporanei))]
    public int maxSuoniContemporanei = 10;

    [Header("I suoni della pressione di una bolla del Pop It, fra cui scegliere (nomi in Resources)")]
    public System.Collections.Generic.List<string> soundEffectsSubstitutePopItPress;

    private AudioSource[] canali;

    #region Metodi di Unity
    /// <summary>
    /// Predispongo i canali audio su cui riprodurre i suoni
    /// </summary>
    public override void Awake()
    {
        base.Awake();
        // A negative count gives no channels, and then Play does nothing.
        canali = new AudioSource[Mathf.Max(0, numeroCanali)];
        for (int i = 0; i < canali.Length; i++)
        {
            canali[i] = gameObject.AddComponent<AudioSource>();
            canali[i].playOnAwake = false;
        }
    }
    #endregion

    #region Metodi di utility scripting
    #region Play
    /// <summary>
    /// Play del suono che vogliamo nel canale predefinito (0 default)
    /// </summary>
    public void Play(
        AudioClip clip, 
        float pitch = 1, 
        float randomPitch = 0, 
        float volume = 1f,
        int channel = 0,
        bool waitForComplete = false,
        bool playOnEmptyChannel = true 
    )
    {        
        if (clip == null || canali == null || canali.Length == 0) return;

        if (limitaSuoniContemporanei)
        {
            int suoniInRiproduzione = 0;
            foreach (AudioSource canale in canali)
            {
                if (canale.isPlaying) suoniInRiproduzione++;
            }
            // Every channel is counted, so a limit at or above the channel count has no effect,
            // and a limit of 0 or less blocks every sound.
            if (suoniInRiproduzione >= maxSuoniContemporanei) return;
        }

        // An out-of-range channel is clamped. Example: -3 becomes 0, and 99 becomes the last
        // channel.
        AudioSource canaleScelto = canali[Mathf.Clamp(channel, 0, canali.Length - 1)];
        // If every channel is busy, the requested one is kept.
        if (canaleScelto.isPlaying && playOnEmptyChannel)
        {
            foreach (AudioSource canale in canali)
            {
                if (!canale.isPlaying)
                {
                    canaleScelto = canale;
                    break;
                }
            }
        }
        // Without waitForComplete, a busy channel is interrupted by the new clip.
        if (canaleScelto.isPlaying && waitForComplete) return;

        // Both ends are included. Example: pitch 1 and random 0.1 give a pitch between 0.9 and
        // 1.1.
        canaleScelto.pitch = pitch + Random.Range(-randomPitch, randomPitch);
        canaleScelto.volume = volume;
        canaleScelto.clip = clip;
        canaleScelto.Play();
    }

    /// <summary>
    /// Play del suono che vogliamo nel canale predefinito (0 default)
    /// </summary>
    public void Play(
        AudioClip[] arrayClip,
        float pitch = 1,
        float randomPitch = 0,
        float volume = 1f,
        int channel = 0,
        bool waitForComplete = false,
        bool playOnEmptyChannel = true)
    {
        if (arrayClip == null || arrayClip.Length == 0) return;

        Play(
            arrayClip[Random.Range(0, arrayClip.Length)],
            pitch,
            randomPitch,
            volume,
            channel,
            waitForComplete,
            playOnEmptyChannel
        );
    }

    /// <summary>
    /// Play del suono che vogliamo nel canale predefinito (0 default)
    /// </summary>
    public void Play(AudioClip suono)
    {
        // This resolves to the extension method, which calls back into the full overload with
        // default values.
        suono.Play();
    }

    /// <summary>
    /// Play del suono che vogliamo nel canale predefinito (0 default)
    /// </summary>
    public void PlayWithRandomPitch(AudioClip suono)
    {
        suono.Play();
    }
    #endregion

    /// <summary>
    /// Suono dell'interfaccia: la clip di quel nome in Resources/Suoni
    /// </summary>
    public void InterfaceSound(Suoni suono)
    {
        // The clip name comes from the enum value. A missing clip loads as null and plays nothing.
        Play(Resources.Load<AudioClip>("Suoni/" + suono));
    }

    /// <summary>
    /// Ferma i suoni in corso, perché si senta solo quello che segue (il fischio, il clacson)
    /// </summary>
    public void InClaxonOnly()
    {
        foreach (AudioSource canale in canali) canale.Stop();
    }

    public bool IsChannelPlaying(int canaleDaControllare)
    {
        // Unlike Play, an out-of-range channel is not clamped here; it reports false.
        return canali != null
            && canaleDaControllare >= 0
            && canaleDaControllare < canali.Length
            && canali[canaleDaControllare].isPlaying;
    }
    #endregion
}
