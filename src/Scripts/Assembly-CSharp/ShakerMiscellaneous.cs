using System.Collections.Generic;
using UnityEngine;

public static class ShakerMiscellaneous
{
	/// <summary>
	/// Cerca i componenti nel GameObject, nei figli e nei padri (anche inattivi se richiesto); ritorna true se ne ha trovato almeno uno.
	/// </summary>
	public static bool GetComponents<T>(Transform trans, bool prendiAncheInattivi, out List<T> lista) where T : Component
	{
		lista = new List<T>(trans.GetComponentsInChildren<T>(prendiAncheInattivi));
		foreach (T componente in trans.GetComponentsInParent<T>(prendiAncheInattivi))
		{
			if (!lista.Contains(componente))
			{
				lista.Add(componente);
			}
		}
		return lista.Count > 0;
	}
}
