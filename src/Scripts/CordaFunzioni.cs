using System;
using UnityEngine;

public partial class Corda
{
	/// <summary>
	/// Porta il valore tra minimo e massimo nell'intervallo 0-1.
	/// </summary>
	float NormalizzaDa01(float minimo, float massimo, float valore)
	{
		return Mathf.InverseLerp(minimo, massimo, valore);
	}

	/// <summary>
	/// Punto i della corda: sulla retta tra inizio e fine, spostato lungo la direzione di offset da un'onda seno
	/// con frequenzaCreste creste; l'onda si spegne quando la corda arriva alla sua estensione massima.
	/// </summary>
	Vector3 ottieniPuntoFunzioneSenoCorda(int i)
	{
		float t = risoluzione > 1 ? (float)i / (risoluzione - 1) : 0f;
		Vector3 punto = Vector3.Lerp(puntoIniziale.position, puntoFinale.position, t);
		float onda = Mathf.Sin(t * frequenzaCreste * Mathf.PI) * ampiezza * curvaAmpiezza.Evaluate(t) * (1f - lunghezzaCordaNormalizzata);
		return punto + direzioneOffset * onda;
	}

	[Header("Movimento della fine")]
	[Tooltip("Il punto che la fine della corda raggiunge")]
	public Transform lerpPoint;
	[Tooltip("I secondi per arrivarci (per unità di distanza con LinkToVelocity)")]
	public float duration;
	[Tooltip("Avanti la fine va al lerpPoint, indietro torna al punto iniziale")]
	public bool forwardMode = true;
	[Tooltip("La fine si sposta in duration secondi, altrimenti arriva subito")]
	public bool onTime = true;
	[Tooltip("La durata cresce con la distanza: la fine va a velocità costante")]
	public bool LinkToVelocity;

	/// <summary>
	/// Chiamato a ogni frame in cui la fine è sul punto da raggiungere.
	/// </summary>
	public event Action OnPoint;

	Transform destinazione;
	Vector3 partenza;
	float tempoMovimento;

	/// <summary>
	/// Porta la fine della corda verso il lerpPoint (indietro: verso il punto iniziale); a ogni cambio di destinazione
	/// riparte da dove si trova.
	/// </summary>
	void MuoviFine()
	{
		Transform verso = forwardMode ? lerpPoint : puntoIniziale;
		if (verso == null) return;
		if (verso != destinazione)
		{
			destinazione = verso;
			partenza = puntoFinale.position;
			tempoMovimento = 0f;
		}
		tempoMovimento += Time.deltaTime;
		float durata = LinkToVelocity ? duration * Vector3.Distance(partenza, verso.position) : duration;
		float t = onTime && durata > 0f ? tempoMovimento / durata : 1f;
		puntoFinale.position = Vector3.Lerp(partenza, verso.position, t);
		if (t >= 1f) OnPoint?.Invoke();
	}
}
