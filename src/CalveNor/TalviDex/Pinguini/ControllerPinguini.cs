/*
 * Throws fish out of a hole in the ice at random intervals for two penguins to compete over; the
 * intervals are drawn from a range that moves from the minimum toward the maximum as play time
 * grows. Fish exist only once the pool reports in through PoolInizializzato; until then Update
 * does nothing and nearest-fish lookups return null. Victory freezes both penguins and returns
 * every fish to the pool.
 */
using UnityEngine;

namespace CalveNor.TalviDex.Pinguini
{
	public class ControllerPinguini : ControllerLivello
	{
		public Pinguino giocatoreRosso;

		public Pinguino giocatoreBlu;

		public float raggioBuco;

		public float tempoGiocoPerPesciMassimi;

		public ParticleSystem spruzzoBuco;

		public PoolSystem poolPesci;

		public AudioClip[] souniSchizzo;

		public ParticleSystem particelleSchizzo;

		/// <summary>
		/// Current range, recomputed every frame in Update, from which each wait before the next
		/// fish is drawn (x lower, y upper bound).
		/// </summary>
		[ReadOnly]
		public Vector2 intervalloSogliaLanciaPesce;

		public Vector2 intervalloSogliaLanciaPesceMinimo;

		public Vector2 intervalloSogliaLanciaPesceMassimo;

		public Box areaDiGioco;

		private float sogliaLanciaPesce;

		private float tempoDiGioco;

		[SerializeField]
		private bool inspector_bottone_12;

		private float timerLanciaPesce;

		private PescePinguni[] listaPesci;

		public Sprite Sprite_Preso_Corpo;

		public Sprite Sprite_Preso_Coda;

		public AudioClip Sound_Lancio;

		public override void Inizializza()
		{
			base.Inizializza();
			giocatoreRosso.Inizializza();
			// Blue is initialized with the CPU flag, while red is not.
			giocatoreBlu.Inizializza(CPU);
			tempoDiGioco = 0f;
			timerLanciaPesce = 0f;
			intervalloSogliaLanciaPesce = intervalloSogliaLanciaPesceMinimo;
			// The first wait is drawn from the minimum range, because no play time has elapsed
			// yet.
			sogliaLanciaPesce = Random.Range(intervalloSogliaLanciaPesce.x, intervalloSogliaLanciaPesce.y);
		}

		public PescePinguni PrendiPesceEdibilePiuVicino(Vector3 posizione)
		{
			PescePinguni piuVicino = null;
			float distanzaMinima = float.MaxValue;
			// Stays null until PoolInizializzato has run.
			if (listaPesci == null) return null;
			foreach (PescePinguni pesce in listaPesci)
			{
				if (!pesce.gameObject.activeInHierarchy || !pesce.isEdibile) continue;
				float distanza = Vector2.Distance(posizione, pesce.transform.position);
				// The strict comparison means that on a tie in distance the fish found earlier in
				// the array is kept.
				if (distanza >= distanzaMinima) continue;
				distanzaMinima = distanza;
				piuVicino = pesce;
			}
			return piuVicino;
		}

		public void PoolInizializzato()
		{
			listaPesci = System.Array.ConvertAll(poolPesci.oggettiPool, PrendiScriptPesce);
		}

		private PescePinguni PrendiScriptPesce(GameObject pesceObj)
		{
			return pesceObj.GetComponent<PescePinguni>();
		}

		private void Update()
		{
			if (!inizializzato || vinto || listaPesci == null) return;
			// Col tempo di gioco i pesci escono dal buco sempre più spesso
			tempoDiGioco += Time.deltaTime;
			// Vector2.Lerp clamps t to 1; e.g. minimum (2,4), maximum (0.5,1) and 60 seconds for
			// the maximum give (1.25,2.5) after 30 seconds.
			intervalloSogliaLanciaPesce = Vector2.Lerp(intervalloSogliaLanciaPesceMinimo, intervalloSogliaLanciaPesceMassimo, tempoDiGioco / tempoGiocoPerPesciMassimi);
			timerLanciaPesce += Time.deltaTime;
			if (timerLanciaPesce < sogliaLanciaPesce) return;
			timerLanciaPesce = 0f;
			// The next threshold is drawn only after a launch, from the range as it stands at that
			// moment.
			sogliaLanciaPesce = Random.Range(intervalloSogliaLanciaPesce.x, intervalloSogliaLanciaPesce.y);
			LanciaFuoriPesce();
		}

		/// <summary>
		/// Un pinguino ha mangiato il pesce: torna nella pool e la CPU che lo inseguiva ne cerca un altro
		/// </summary>
		public void PescePreso(PescePinguni pesce)
		{
			poolPesci.Ricicla(pesce.gameObject);
			if (giocatoreRosso.bersaglioCPU == pesce) giocatoreRosso.TogliBersaglio();
			if (giocatoreBlu.bersaglioCPU == pesce) giocatoreBlu.TogliBersaglio();
		}

		public override void Vittoria(Giocatore? giocatore, float tempoAttesa = 0f)
		{
			giocatoreRosso.Blocca();
			giocatoreBlu.Blocca();
			// Covers every fish in the pool, whether or not it is active.
			foreach (PescePinguni pesce in listaPesci) poolPesci.Ricicla(pesce.gameObject);
			base.Vittoria(giocatore, tempoAttesa);
		}

		/// <summary>
		/// Un pesce della pool salta fuori dal buco e atterra sul ghiaccio, in un punto a caso dell'area di gioco fuori dal buco
		/// </summary>
		public void LanciaFuoriPesce()
		{
			GameObject pesceObj = poolPesci.GetItemDisponibile();
			if (pesceObj == null) return;
			Vector3 buco = spruzzoBuco.transform.position;
			Vector3 arrivo;
			// Redraws random points until one lies at least raggioBuco from the hole.
			do arrivo = areaDiGioco.Random(); while (Vector2.Distance(arrivo, buco) < raggioBuco);
			pesceObj.transform.position = buco;
			pesceObj.SetActive(true);
			PescePinguni pesce = PrendiScriptPesce(pesceObj);
			pesce.Preso();
			pesce.Lancia(arrivo, 5f, this);
			spruzzoBuco.Play();
			souniSchizzo.Play();
		}

		private void OnDrawGizmosSelected()
		{
		}

		public ControllerPinguini()
		{
		}
	}
}
