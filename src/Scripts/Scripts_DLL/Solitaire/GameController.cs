using System;
using UnityEngine;

namespace CalveNor.TalviDex.Solitaire
{
	/// <summary>
	/// La partita di un gioco a un giocatore: ogni mossa del giocatore manda il suo punto (SendPoint); quella che risolve
	/// il gioco apre le congratulazioni (CongratulationsPopUp), una volta per partita.
	/// </summary>
	public class GameController : Singleton<GameController>
	{
		public static event Action CongratulationsPopUp;
		public static event Action SendPoint;

		[ReadOnly] public bool risolto;

		public void Inizializza() => risolto = false;

		public void Mossa(bool completato)
		{
			if (risolto) return;
			SendPoint?.Invoke();
			if (!completato) return;
			risolto = true;
			CongratulationsPopUp?.Invoke();
		}
	}
}
