/*
 * Plays background music on one AudioSource, loading each track by name from Resources and fading
 * the volume in or out with coroutines that run on unscaled time. Each public action (Play, Stop,
 * Pausa, Riprendi, CambiaTraccia) first cancels the running action through
 * FermaCoroutineMultimedia, then starts its own coroutine in the single coroutineMultimedia slot,
 * so only the latest request keeps running. The private Generic coroutines hold the shared stop
 * and play steps, and CambiaTraccia chains them in order. volumeMassimo is the level that fade-ins
 * and resumes aim for, and ImpostaVolumeMassimo changes it on a coroutine slot of its own.
 */
using System;
using System.Runtime.InteropServices;
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class MusicManager : SingletonIstanziabile<MusicManager>
{
	[Tooltip("La MusicManager.")]
	public AudioSource audioSource;

	[Header("PARAMETRI:"), ReadOnly]
	[SerializeField]
	private float volumeMassimo;

	[ReadOnly]
	[SerializeField]
	private bool isPaused;

	[ReadOnly]
	[SerializeField]
	private bool isPlaying;

	private ResourceRequest richiestaCaricamentoRisorsa;

	[ReadOnly]
	public bool isAzioneInCorso;

	private Coroutine coroutineMultimedia;

	/// <summary>
	/// Kept apart from coroutineMultimedia, so changing the maximum volume does not cancel a play,
	/// stop or pause in progress.
	/// </summary>
	private Coroutine coroutineVolume;

	[Header("DEBUG:")]
	public MusicManager.Debug debug;

	[SerializeField]
	[ButtonInspector]
	[EnableInPlayMode]
	private bool inspector_bottone_17;

	[SerializeField]
	[ButtonInspector]
	[EnableInPlayMode]
	private bool inwqespector_bottone_17;

	[SerializeField]
	[ButtonInspector]
	[EnableInPlayMode]
	private bool i1nspector_bottone_17;

	[SerializeField]
	[ButtonInspector]
	[EnableInPlayMode]
	private bool i1nspector_botstone_17;

	[SerializeField]
	[ButtonInspector]
	[EnableInPlayMode]
	private bool ias1nspector_botstone_17;

	[SerializeField]
	[ButtonInspector]
	[EnableInPlayMode]
	private bool i1nspecator_botstone_17;

	public override void Awake()
	{
		base.Awake();
		// If the field was left empty in the inspector, the AudioSource that RequireComponent puts
		// on the same object is used.
		if (audioSource == null) audioSource = GetComponent<AudioSource>();
		// The volume set on the component at start becomes the maximum level, so fades return to
		// it.
		volumeMassimo = audioSource.volume;
		SetIsPlaying(audioSource.isPlaying);
		SetIsPaused(false);
	}

	private void PlayInspector()
	{
		Play(debug.nomeTraccia, debug.durataTransizione);
	}

	private void StopInspector()
	{
		Stop(debug.durataTransizione);
	}

	private void PausaInspector()
	{
		Pausa(debug.durataTransizione);
	}

	private void RiprendiInspector()
	{
		Riprendi(debug.durataTransizione);
	}

	private void ImpostaVolumeMassimoInspector()
	{
		ImpostaVolumeMassimo(debug.volumeDaImpostare, debug.durataTransizione);
	}

	private void CambiaTracciaInspector()
	{
		// The same duration is passed as both fade-out and fade-in.
		CambiaTraccia(debug.nomeTracciaSuccessiva, debug.durataTransizione, debug.durataTransizione);
	}

	private void FermaCoroutineMultimedia()
	{
		// una sola azione (play, stop, pausa...) alla volta: la nuova prende il posto di quella in corso
		if (coroutineMultimedia != null) StopCoroutine(coroutineMultimedia);
		// Clearing the reference keeps a second call from stopping a coroutine handle that was
		// already stopped.
		coroutineMultimedia = null;
		isAzioneInCorso = false;
	}

	public void Stop([Optional, DefaultParameterValue(0f)] float durataFadeOut, [Optional, DefaultParameterValue(false)] bool chiamaGarbageCollector, [Optional] Action callbackCompletata)
	{
		FermaCoroutineMultimedia();
		coroutineMultimedia = StartCoroutine(StopCoroutine(durataFadeOut, chiamaGarbageCollector, callbackCompletata));
	}

	/// <summary>
	/// This private overload takes a float first, so StopCoroutine(coroutineMultimedia) with a
	/// Coroutine argument still resolves to Unity's MonoBehaviour.StopCoroutine.
	/// </summary>
	private System.Collections.IEnumerator StopCoroutine([Optional, DefaultParameterValue(0f)] float durataFadeOut, [Optional, DefaultParameterValue(false)] bool chiamaGarbageCollector, [Optional] Action callbackCompletata)
	{
		isAzioneInCorso = true;
		yield return StopGenericCoroutine(durataFadeOut, chiamaGarbageCollector);
		isAzioneInCorso = false;
		// Cleared on normal completion so a later FermaCoroutineMultimedia does not act on a
		// finished coroutine.
		coroutineMultimedia = null;
		if (callbackCompletata != null) callbackCompletata();
	}

	private System.Collections.IEnumerator StopGenericCoroutine(float durataFadeOut = 0f, bool chiamaGarbageCollector = false)
	{
		// With durataFadeOut 0 the fade loop is skipped and the volume drops straight to 0. It
		// stays at 0 after stopping, and PlayGenericCouroutine sets it again before playing.
		yield return SfumaVolumeCoroutine(0f, durataFadeOut);
		audioSource.Stop();
		SetIsPlaying(false);
		SetIsPaused(false);
		if (chiamaGarbageCollector)
		{
			// libera la traccia caricata
			audioSource.clip = null;
			richiestaCaricamentoRisorsa = null;
			// The clip reference is cleared first, so the unload finds it unreferenced; the unload
			// is awaited before GC.Collect runs.
			yield return Resources.UnloadUnusedAssets();
			GC.Collect();
		}
	}

	public void Play(string nomeTraccia, [Optional, DefaultParameterValue(0f)] float durataFadeIn, [Optional] Action callbackCompletata)
	{
		FermaCoroutineMultimedia();
		coroutineMultimedia = StartCoroutine(PlayCoroutine(nomeTraccia, durataFadeIn, callbackCompletata));
	}

	private System.Collections.IEnumerator PlayCoroutine(string nomeTraccia, [Optional, DefaultParameterValue(0f)] float durataFadeIn, [Optional] Action callbackCompletata)
	{
		isAzioneInCorso = true;
		yield return PlayGenericCouroutine(nomeTraccia, durataFadeIn);
		isAzioneInCorso = false;
		coroutineMultimedia = null;
		if (callbackCompletata != null) callbackCompletata();
	}

	private System.Collections.IEnumerator PlayGenericCouroutine(string nomeTraccia, float durataFadeIn = 0f)
	{
		// la traccia si carica dalle Resources con il suo nome
		richiestaCaricamentoRisorsa = Resources.LoadAsync<AudioClip>(nomeTraccia);
		// Yielding the ResourceRequest waits until the asynchronous load finishes.
		yield return richiestaCaricamentoRisorsa;
		audioSource.clip = richiestaCaricamentoRisorsa.asset as AudioClip;
		// With a fade the track starts silent and rises to volumeMassimo; with durataFadeIn 0 it
		// starts at full level and the fade below only sets the same value.
		audioSource.volume = durataFadeIn > 0f ? 0f : volumeMassimo;
		audioSource.Play();
		SetIsPlaying(true);
		SetIsPaused(false);
		yield return SfumaVolumeCoroutine(volumeMassimo, durataFadeIn);
	}

	public void TogglePausa([Optional, DefaultParameterValue(0f)] float durataFade, [Optional] Action callbackCompletata)
	{
		// The choice rests only on isPaused, so calling this when nothing is playing goes to
		// Pausa.
		if (isPaused) Riprendi(durataFade, callbackCompletata);
		else Pausa(durataFade, callbackCompletata);
	}

	public void Pausa([Optional, DefaultParameterValue(0f)] float durataFade, [Optional] Action callbackCompletata)
	{
		FermaCoroutineMultimedia();
		coroutineMultimedia = StartCoroutine(PausaCoroutine(durataFade, callbackCompletata));
	}

	private System.Collections.IEnumerator PausaCoroutine([Optional, DefaultParameterValue(0f)] float durataFade, [Optional] Action callbackCompletata)
	{
		isAzioneInCorso = true;
		yield return SfumaVolumeCoroutine(0f, durataFade);
		// The volume stays at 0 while paused, so Riprendi fades up from silence.
		audioSource.Pause();
		SetIsPaused(true);
		isAzioneInCorso = false;
		coroutineMultimedia = null;
		if (callbackCompletata != null) callbackCompletata();
	}

	public void Riprendi([Optional, DefaultParameterValue(0f)] float durataFade, [Optional] Action callbackCompletata)
	{
		FermaCoroutineMultimedia();
		coroutineMultimedia = StartCoroutine(RiprendiCoroutine(durataFade, callbackCompletata));
	}

	private System.Collections.IEnumerator RiprendiCoroutine([Optional, DefaultParameterValue(0f)] float durataFade, [Optional] Action callbackCompletata)
	{
		isAzioneInCorso = true;
		// Unpausing before the fade lets the volume rise while the track can be heard.
		audioSource.UnPause();
		SetIsPaused(false);
		yield return SfumaVolumeCoroutine(volumeMassimo, durataFade);
		isAzioneInCorso = false;
		coroutineMultimedia = null;
		if (callbackCompletata != null) callbackCompletata();
	}

	public void CambiaTraccia(string nomeTraccia, [Optional, DefaultParameterValue(0f)] float durataFadeOut, [Optional, DefaultParameterValue(0f)] float durataFadeIn, [Optional, DefaultParameterValue(false)] bool chiamaGarbageCollector, [Optional] Action callbackCompletata)
	{
		FermaCoroutineMultimedia();
		coroutineMultimedia = StartCoroutine(CambiaTracciaCoroutine(nomeTraccia, durataFadeOut, durataFadeIn, chiamaGarbageCollector, callbackCompletata));
	}

	private System.Collections.IEnumerator CambiaTracciaCoroutine(string nomeTraccia, [Optional, DefaultParameterValue(0f)] float durataFadeOut, [Optional, DefaultParameterValue(0f)] float durataFadeIn, [Optional, DefaultParameterValue(false)] bool chiamaGarbageCollector, [Optional] Action callbackCompletata)
	{
		isAzioneInCorso = true;
		// The stop finishes completely, including any unload, before the new track starts loading.
		yield return StopGenericCoroutine(durataFadeOut, chiamaGarbageCollector);
		yield return PlayGenericCouroutine(nomeTraccia, durataFadeIn);
		isAzioneInCorso = false;
		coroutineMultimedia = null;
		if (callbackCompletata != null) callbackCompletata();
	}

	public void ImpostaVolumeMassimo(float volume, [Optional, DefaultParameterValue(0f)] float durataTransizione, [Optional] Action callbackCompletata)
	{
		if (coroutineVolume != null) StopCoroutine(coroutineVolume);
		coroutineVolume = StartCoroutine(ImpostaVolumeMassimoCoroutine(volume, durataTransizione, callbackCompletata));
	}

	private System.Collections.IEnumerator ImpostaVolumeMassimoCoroutine(float volume, [Optional, DefaultParameterValue(0f)] float durataTransizione, [Optional] Action callbackCompletata)
	{
		// Stored even when nothing is playing, so the next Play or Riprendi uses it.
		volumeMassimo = volume;
		// la musica che sta suonando passa al nuovo volume
		if (isPlaying && !isPaused)
		{
			// Paused or stopped music keeps its current volume and only the stored target changes.
			yield return SfumaVolumeCoroutine(volumeMassimo, durataTransizione);
		}
		coroutineVolume = null;
		if (callbackCompletata != null) callbackCompletata();
	}

	/// <summary>
	/// Porta il volume della musica dal valore attuale a volumeFinale in durata secondi (tempo non scalato)
	/// </summary>
	private System.Collections.IEnumerator SfumaVolumeCoroutine(float volumeFinale, float durata)
	{
		// Fades start from the current volume, not from volumeMassimo, so a fade that was cut off
		// continues from wherever it stopped. Example: from 0.8 to 0 over 2 seconds, at t = 1 the
		// volume is Lerp(0.8, 0, 0.5) = 0.4.
		float volumePartenza = audioSource.volume;
		// Unscaled time keeps fades moving when Time.timeScale is 0.
		for (float t = 0f; t < durata; t += Time.unscaledDeltaTime)
		{
			audioSource.volume = Mathf.Lerp(volumePartenza, volumeFinale, t / durata);
			yield return null;
		}
		// t can overshoot durata by part of a frame, so the target is set exactly at the end; with
		// durata 0 or less this is the only assignment.
		audioSource.volume = volumeFinale;
	}

	private void SetIsPaused(bool valore)
	{
		isPaused = valore;
	}

	private void SetIsPlaying(bool valore)
	{
		isPlaying = valore;
	}

	private void Reset()
	{
		// Unity calls Reset when the component is added or reset in the editor, which fills in the
		// reference automatically.
		audioSource = GetComponent<AudioSource>();
	}

	/// <summary>
	/// Serializable so its fields appear in the inspector under the debug field.
	/// </summary>
	[Serializable]
	public class Debug
	{
		public string nomeTraccia;

		public string nomeTracciaSuccessiva;

		public float durataTransizione;

		[Range(0f, 1f)]
		public float volumeDaImpostare;
	}
}
