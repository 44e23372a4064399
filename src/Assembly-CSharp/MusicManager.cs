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
	}

	private void PlayInspector()
	{
	}

	private void StopInspector()
	{
	}

	private void PausaInspector()
	{
	}

	private void RiprendiInspector()
	{
	}

	private void ImpostaVolumeMassimoInspector()
	{
	}

	private void CambiaTracciaInspector()
	{
	}

	private void FermaCoroutineMultimedia()
	{
	}

	public void Stop([Optional, DefaultParameterValue(0f)] float durataFadeOut, [Optional, DefaultParameterValue(false)] bool chiamaGarbageCollector, [Optional] Action callbackCompletata)
	{
	}

	private System.Collections.IEnumerator StopCoroutine([Optional, DefaultParameterValue(0f)] float durataFadeOut, [Optional, DefaultParameterValue(false)] bool chiamaGarbageCollector, [Optional] Action callbackCompletata)
	{
		return null;
	}

	private System.Collections.IEnumerator StopGenericCoroutine(float durataFadeOut = 0f, bool chiamaGarbageCollector = false)
	{
		return null;
	}

	public void Play(string nomeTraccia, [Optional, DefaultParameterValue(0f)] float durataFadeIn, [Optional] Action callbackCompletata)
	{
	}

	private System.Collections.IEnumerator PlayCoroutine(string nomeTraccia, [Optional, DefaultParameterValue(0f)] float durataFadeIn, [Optional] Action callbackCompletata)
	{
		return null;
	}

	private System.Collections.IEnumerator PlayGenericCouroutine(string nomeTraccia, float durataFadeIn = 0f)
	{
		return null;
	}

	public void TogglePausa([Optional, DefaultParameterValue(0f)] float durataFade, [Optional] Action callbackCompletata)
	{
	}

	public void Pausa([Optional, DefaultParameterValue(0f)] float durataFade, [Optional] Action callbackCompletata)
	{
	}

	private System.Collections.IEnumerator PausaCoroutine([Optional, DefaultParameterValue(0f)] float durataFade, [Optional] Action callbackCompletata)
	{
		return null;
	}

	public void Riprendi([Optional, DefaultParameterValue(0f)] float durataFade, [Optional] Action callbackCompletata)
	{
	}

	private System.Collections.IEnumerator RiprendiCoroutine([Optional, DefaultParameterValue(0f)] float durataFade, [Optional] Action callbackCompletata)
	{
		return null;
	}

	public void CambiaTraccia(string nomeTraccia, [Optional, DefaultParameterValue(0f)] float durataFadeOut, [Optional, DefaultParameterValue(0f)] float durataFadeIn, [Optional, DefaultParameterValue(false)] bool chiamaGarbageCollector, [Optional] Action callbackCompletata)
	{
	}

	private System.Collections.IEnumerator CambiaTracciaCoroutine(string nomeTraccia, [Optional, DefaultParameterValue(0f)] float durataFadeOut, [Optional, DefaultParameterValue(0f)] float durataFadeIn, [Optional, DefaultParameterValue(false)] bool chiamaGarbageCollector, [Optional] Action callbackCompletata)
	{
		return null;
	}

	public void ImpostaVolumeMassimo(float volume, [Optional, DefaultParameterValue(0f)] float durataTransizione, [Optional] Action callbackCompletata)
	{
	}

	private System.Collections.IEnumerator ImpostaVolumeMassimoCoroutine(float volume, [Optional, DefaultParameterValue(0f)] float durataTransizione, [Optional] Action callbackCompletata)
	{
		return null;
	}

	private void SetIsPaused(bool valore)
	{
	}

	private void SetIsPlaying(bool valore)
	{
	}

	private void Reset()
	{
	}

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
