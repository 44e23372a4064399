using UnityEngine;

namespace CalveNor.TalviDex.DiscoDance
{
	/// <summary>
	/// Attrezzi della Disco Dance per gli effetti in scena
	/// </summary>
	public static class GenericTools
	{
		/// <summary>
		/// Crea nel punto (e dentro di lui) un elemento a caso della lista; con una durata positiva lo distrugge dopo
		/// durata secondi, altrimenti resta
		/// </summary>
		public static GameObject InstantiateFromList(GameObject[] lista, Transform punto, float durata)
		{
			GameObject oggetto = Object.Instantiate(lista[Random.Range(0, lista.Length)], punto.position, punto.rotation, punto);
			oggetto.SetActive(true);
			if (durata > 0)
				Object.Destroy(oggetto, durata);
			return oggetto;
		}
	}
}
