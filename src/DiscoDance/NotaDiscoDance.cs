using UnityEngine;

namespace CalveNor.TalviDex.DiscoDance
{
	public class NotaDiscoDance : MonoBehaviour
	{
		public SpriteRenderer centro;
		public Transizione transizione;
		[ReadOnly] public bool attivo;
		[ReadOnly] public bool identificata;
		[ReadOnly] public Giocatore giocatore;

		public void Inizializza(Giocatore giocatore, Color colore)
		{
			this.giocatore = giocatore;
		}

		public void Parti()
		{
			attivo = true;
		}

		public void Presa()
		{
			Disattiva();
		}

		public void Disattiva()
		{
			transizione.pool.Disattiva(gameObject);
		}
	}
}
