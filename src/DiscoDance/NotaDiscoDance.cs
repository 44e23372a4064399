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

		[Header("Verso il centro dell'altoparlante")]
		[Tooltip("I due punti che danno la direzione in cui la nota avanza")]
		public Transform[] punti;
		public ControllerAnimazioneNotaDiscoDance controllerAnimazioneNotaDiscoDance;
		[ReadOnly] public bool suonato;
		[ReadOnly] public bool effettoPraticaAttivo;

		/// <summary>
		/// La pool della nota è pronta: la nota sa dove tornare
		/// </summary>
		public void CallbackPoolInizializzato(PoolSystem pool)
		{
			transizione.pool = pool;
		}

		/// <summary>
		/// Spegne la nota senza distruggerla
		/// </summary>
		public void Spegni()
		{
			// The object stays in the scene. Only Disattiva returns it to the pool.
			attivo = false;
			centro.color = Color.clear;
		}

		/// <summary>
		/// In pratica la nota si spegne prima di arrivare al centro
		/// </summary>
		public void SpegniNotaInPratica()
		{
			effettoPraticaAttivo = false;
			Spegni();
		}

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
			// Needs CallbackPoolInizializzato to have run first, or transizione.pool is unset.
			transizione.pool.Ricicla(gameObject);
		}
	}
}
