using System;
using UnityEngine;

[Serializable]
public class OneShotShake
{
	public void Update()
	{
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
