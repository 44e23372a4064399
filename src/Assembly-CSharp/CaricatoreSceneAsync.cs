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

	public bool ScenaCaricata { get; }

	public void AttivaScena(Action callbackSuccesso = null, Action callbackFallimento = null) { }

	public IEnumerator CoroutineCaricaScenaAsync(string nomeScena, bool attivaScenaAlCompletamento = false, bool additiva = false, Action callbackOnCaricata = null, Action<float> callbackOnUpdate = null) { return null; }
}
