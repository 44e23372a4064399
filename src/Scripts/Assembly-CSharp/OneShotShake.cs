/*
 * Models one fading shake: Update moves progress from 0 to 1 over tempo seconds, and strength
 * falls linearly as one minus progress.
 */
using System;
using UnityEngine;

[Serializable]
public class OneShotShake
{
	public void Update()
	{
		// At tempo 0.15 and 60 fps, progress grows about 0.11 per frame and ends after about nine
		// frames.
		this.timerLifeTime += Time.deltaTime / this.tempo;
		if (this.timerLifeTime >= 1f)
		{
			this.timerLifeTime = 1f;
			this.terminato = true;
		}
		this.intensitaCorrente = 1f - this.timerLifeTime;
	}

	public float GetIntensitaCorrente()
	{
		return this.intensitaCorrente;
	}

	public float GetLifeTime()
	{
		return this.timerLifeTime;
	}

	public bool IsTerminato()
	{
		return this.terminato;
	}

	public float intensita;

	public float tempo;

	public AnimationCurve curva;

	private float intensitaCorrente;

	private float timerLifeTime;

	private bool terminato;
}
