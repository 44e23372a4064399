using System.Collections.Generic;

/// <summary>
/// Gestore dell'audio dell'app per canali (master, effetti, musica) e tracce con nome (es. "BGM_Level"):
/// tiene i volumi impostati e quali tracce stanno suonando.
/// </summary>
public static class TemarioAudioManager
{
    /// <summary>
    /// Volumes are stored as given, without clamping. Nothing here applies them to an audio source.
    /// </summary>
    public static float VolumeMaster { get; private set; } = 1f;
    public static float VolumeSFX { get; private set; } = 1f;
    public static float VolumeMusic { get; private set; } = 1f;

    /// <summary>
    /// A set, so playing a track already playing adds nothing, and stopping an unknown track does
    /// nothing.
    /// </summary>
    private static readonly HashSet<string> tracceInRiproduzione = new HashSet<string>();

    public static void SetVolumeMaster(float volume)
    {
        VolumeMaster = volume;
    }

    public static void SetVolumeSFX(float volume)
    {
        VolumeSFX = volume;
    }

    public static void SetVolumeMusic(float volume)
    {
        VolumeMusic = volume;
    }

    /// <summary>
    /// Fa partire la traccia, o la lascia continuare se sta già suonando
    /// </summary>
    public static void PlayOrResume(string traccia)
    {
        tracceInRiproduzione.Add(traccia);
    }

    public static void Stop(string traccia)
    {
        tracceInRiproduzione.Remove(traccia);
    }
}
