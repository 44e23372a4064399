using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class CaricatoreSceneAsync
{
	private AsyncOperation operazioneAsincrona;

	public float progresso;

	private bool scenaCaricata;

	public bool ScenaCaricata { get { return scenaCaricata; } }

	/// <summary>
	/// Attiva la scena caricata che aspettava (caricata senza attivarla al completamento).
	/// </summary>
	public void AttivaScena(Action callbackSuccesso = null, Action callbackFallimento = null)
	{
		// Fails if no load was started or it has not reached the ready point yet.
		if (operazioneAsincrona == null || scenaCaricata == false)
		{
			callbackFallimento?.Invoke();
			return;
		}

		operazioneAsincrona.allowSceneActivation = true;
		callbackSuccesso?.Invoke();
	}

	/// <summary>
	/// Carica la scena in background aggiornando il progresso (da 0 a 1) ad ogni frame.
	/// Se non la attiva al completamento la scena resta pronta (Unity si ferma a 0.9) finché non si chiama AttivaScena.
	/// </summary>
	public IEnumerator CoroutineCaricaScenaAsync(string nomeScena, bool attivaScenaAlCompletamento = false, bool additiva = false, Action callbackOnCaricata = null, Action<float> callbackOnUpdate = null)
	{
		scenaCaricata = false;
		progresso = 0f;

		operazioneAsincrona = SceneManager.LoadSceneAsync(nomeScena, additiva ? LoadSceneMode.Additive : LoadSceneMode.Single);
		operazioneAsincrona.allowSceneActivation = attivaScenaAlCompletamento;

		// With activation deferred, isDone stays false until AttivaScena runs, so the 0.9 break is
		// the only way out of this loop.
		while (operazioneAsincrona.isDone == false)
		{
			//caricata ma in attesa di essere attivata:
			if (attivaScenaAlCompletamento == false && operazioneAsincrona.progress >= 0.9f)
				break;

			// Unity reports loading only up to 0.9 until activation, so this rescales it to 0–1:
			// 0.45 becomes 0.5. Clamp01 caps later values, e.g. 1.0 / 0.9.
			progresso = Mathf.Clamp01(operazioneAsincrona.progress / 0.9f);
			callbackOnUpdate?.Invoke(progresso);
			yield return null;
		}

		// Reported as complete even when stopped at 0.9 waiting for activation.
		progresso = 1f;
		scenaCaricata = true;
		callbackOnUpdate?.Invoke(progresso);
		callbackOnCaricata?.Invoke();
	}
}
