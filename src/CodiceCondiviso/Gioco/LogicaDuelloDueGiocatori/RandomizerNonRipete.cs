using UnityEngine;

public class RandomizerNonRipete
{
	private int minimo;

	private int massimo;

	private int lunghezzaArray;

	private bool[] listaNumeriEstratti;

	private int ultimoNumeroEstratto;

	private int numeroEstrazioniEffettuate;

	private bool haEstrattoTuttiAlmenoUnaVolta;

	/// <summary>
	/// Estrae gli indici di un array lungo lunghezzaArray (da 0 se partiDaZero, altrimenti da 1)
	/// </summary>
	public RandomizerNonRipete(int lunghezzaArray, bool partiDaZero)
	{
		int primo = partiDaZero ? 0 : 1;
		AggiornaLimiti(primo, primo + lunghezzaArray - 1);
	}

	/// <summary>
	/// Estrae i numeri da minimo a massimo (compresi)
	/// </summary>
	public RandomizerNonRipete(int minimo, int massimo)
	{
		AggiornaLimiti(minimo, massimo);
	}

	public int GetUltimoNumeroEstratto() { return ultimoNumeroEstratto; }

	public int GetNumeroEstrazioniEffettuate() { return numeroEstrazioniEffettuate; }

	public bool HaEstrattoTuttiAlmenoUnaVolta() { return haEstrattoTuttiAlmenoUnaVolta; }

	public void AggiornaLimiti(int minimo, int massimo)
	{
		this.minimo = minimo;
		this.massimo = massimo;
		// Limits with massimo below minimo give an empty array.
		lunghezzaArray = Mathf.Max(0, massimo - minimo + 1);
		listaNumeriEstratti = new bool[lunghezzaArray];
		// One below the range, so the first draw excludes no number.
		ultimoNumeroEstratto = minimo - 1;
		numeroEstrazioniEffettuate = 0;
		haEstrattoTuttiAlmenoUnaVolta = false;
	}

	public void ResettaNumeriEstratti()
	{
		for (int i = 0; i < listaNumeriEstratti.Length; i++)
			listaNumeriEstratti[i] = false;
	}

	public void SetNumeroComeGiaEstratto(int indiceDaSegnare)
	{
		// Takes an index from 0, not a number in the range; the number is minimo + index.
		listaNumeriEstratti[indiceDaSegnare] = true;
		ControllaSeTuttiEstratti();
	}

	public int Estrai()
	{
		// indici non ancora estratti in questo giro (senza ripetere l'ultimo numero uscito se c'è altra scelta)
		System.Collections.Generic.List<int> disponibili = new System.Collections.Generic.List<int>();
		for (int i = 0; i < lunghezzaArray; i++)
		{
			// Skipping the last number also stops a repeat across the start of a new round.
			if (!listaNumeriEstratti[i] && minimo + i != ultimoNumeroEstratto)
				disponibili.Add(i);
		}
		// Only when the last number is the only one left, e.g. a range of one number, is it
		// allowed again.
		if (disponibili.Count == 0)
		{
			for (int i = 0; i < lunghezzaArray; i++)
			{
				if (!listaNumeriEstratti[i])
					disponibili.Add(i);
			}
		}

		int indice = disponibili[Random.Range(0, disponibili.Count)];
		listaNumeriEstratti[indice] = true;
		ultimoNumeroEstratto = minimo + indice;
		// Keeps counting across rounds; only AggiornaLimiti sets it back to zero.
		numeroEstrazioniEffettuate++;
		ControllaSeTuttiEstratti();
		return ultimoNumeroEstratto;
	}

	private void ControllaSeTuttiEstratti()
	{
		for (int i = 0; i < listaNumeriEstratti.Length; i++)
		{
			if (!listaNumeriEstratti[i]) return;
		}
		// estratti tutti: si ricomincia un nuovo giro
		haEstrattoTuttiAlmenoUnaVolta = true;
		// The round restarts as soon as its last number is drawn, so the next draw never finds an
		// empty list.
		ResettaNumeriEstratti();
	}
}
