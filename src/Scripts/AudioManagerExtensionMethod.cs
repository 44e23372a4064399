using UnityEngine;

/// <summary>
/// Metodi estesi alla classe AudioClip per la gestione del singolo clip o un elenco
/// di clip da riprodurre
/// </summary>
public static class AudioManagerExtensionMethod
{
    public static void Play(
        this AudioClip[] arrayClip,
        float pitch = 1f, 
        float randomPitch = 0f, 
        float volume = 1,
        int channel = 0,
        bool waitForComplete = false,
        bool playOnEmptyChannel = true
    )
    {
        // An AudioManager instance must exist in the scene.
        AudioManager.Instance.Play(arrayClip, pitch, randomPitch, volume, channel, waitForComplete, playOnEmptyChannel);
    }

    public static void Play(
        this AudioClip suono,
        float pitch = 1f, 
        float randomPitch = 0f, 
        float volume = 1,
        int channel = 0,
        bool waitForComplete = false,
        bool playOnEmptyChannel = true
    )
    {
        // All arguments are passed so the seven-parameter overload is chosen. The one-argument
        // Play calls this extension, so choosing it would recurse.
        AudioManager.Instance.Play(suono, pitch, randomPitch, volume, channel, waitForComplete, playOnEmptyChannel);
    }
}
