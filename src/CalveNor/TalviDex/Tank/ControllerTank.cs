using CalveNor.TalviDex.Macchinina;
using UnityEngine;

namespace CalveNor.TalviDex.Tank
{
	public class ControllerTank : ControllerLivello
	{
		[Header("Players")]
		public Tank tankRosso;

		public Tank tankBlu;

		[Header("Gameplay Tank")]
		public float velocitaProiettili;

		public WaypointMacchinina[] listaWaypoint;

		/// <summary>
		/// Si gioca a vite: i punti di ogni giocatore sono la vita del suo carro, e chi resta senza perde
		/// </summary>
		public override void Start()
		{
			base.Start();
			this.tankRosso.Inizializza();
			this.tankBlu.Inizializza();
			// Scores mirror the lives that Tank.Inizializza sets, so both tanks must be
			// initialized first.
			this.punteggioRosso = this.tankRosso.vita;
			this.punteggioBlu = this.tankBlu.vita;
			this.controller.Punto(Giocatore.Rosso, this.punteggioRosso, false);
			this.controller.Punto(Giocatore.Blu, this.punteggioBlu, false);
		}

		public override void Vittoria(Giocatore? giocatore, float tempoAttesa = 0)
		{
			// Both tanks stop before the base victory logic runs.
			this.tankRosso.Blocca();
			this.tankBlu.Blocca();
			base.Vittoria(giocatore, tempoAttesa);
		}
	}
}
