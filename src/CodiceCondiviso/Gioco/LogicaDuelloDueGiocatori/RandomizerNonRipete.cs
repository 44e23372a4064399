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

	public int GetUltimoNumeroEstratto() { return default(int); }

	public int GetNumeroEstrazioniEffettuate() { return default(int); }

	public bool HaEstrattoTuttiAlmenoUnaVolta() { return default(bool); }

	public void AggiornaLimiti(int minimo, int massimo) { }

	public void ResettaNumeriEstratti() { }

	public void SetNumeroComeGiaEstratto(int indiceDaSegnare) { }

	public int Estrai() { return default(int); }

	private void ControllaSeTuttiEstratti() { }
}
