using System.Collections.Generic;
using UnityEngine;

namespace CalveNor.TalviDex.SlidingPuzzle
{
	/// <summary>
	/// Mescola il puzzle: dà le posizioni della griglia (centrata, colonna per colonna dall'alto), una per tassello, dopo
	/// mosse a caso dello spazio vuoto (l'ultimo tassello) tra le caselle vicine: il puzzle resta risolvibile.
	/// </summary>
	public class Shuffler
	{
		private const int MOSSE_PER_TASSELLO = 2;

		public List<Vector3> Shuffle(float cols, float rows, float spacingX, float spacingY)
		{
			int colonne = (int) cols, righe = (int) rows, vuoto = colonne * righe - 1, precedente = -1;
			var caselle = new List<int>();
			for (int i = 0; i <= vuoto; i++) caselle.Add(i);

			for (int mossa = 0; mossa < MOSSE_PER_TASSELLO * caselle.Count; mossa++)
			{
				int x = caselle[vuoto] / righe, y = caselle[vuoto] % righe;
				var vicine = new List<int>();
				if (x > 0) vicine.Add(caselle[vuoto] - righe);
				if (x < colonne - 1) vicine.Add(caselle[vuoto] + righe);
				if (y > 0) vicine.Add(caselle[vuoto] - 1);
				if (y < righe - 1) vicine.Add(caselle[vuoto] + 1);
				vicine.Remove(precedente);

				// Il tassello sulla casella scelta passa dove era il vuoto
				int casella = vicine[Random.Range(0, vicine.Count)];
				precedente = caselle[vuoto];
				caselle[caselle.IndexOf(casella)] = precedente;
				caselle[vuoto] = casella;
			}

			var posizioni = new List<Vector3>();
			foreach (var casella in caselle)
				posizioni.Add(new Vector3((casella / righe - (colonne - 1) / 2f) * spacingX, ((righe - 1) / 2f - casella % righe) * spacingY, 0));
			return posizioni;
		}
	}
}
