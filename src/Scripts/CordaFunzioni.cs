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
}
