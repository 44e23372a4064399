/*
 * Runs the race level. On Start it collects and numbers the child waypoints, then initializes both
 * cars. Each completed lap becomes one point through the base scoring call, which is handed
 * Vittoria; Vittoria stops both cars before the base victory.
 */
using UnityEngine;

namespace CalveNor.TalviDex.Macchinina
{
	public class ControllerMacchinine : ControllerLivello
	{
		[Space(10f)]
		[SerializeField]
		[Header("Gameplay Macchinine")]
		[HeaderStackable]
		private bool inspector_header_7;

		[Tooltip("Mettere la quantità di checkpoint che ci sono nel circuito")]
		public int numeroCheckPoint;

		public WaypointMacchinina[] listaWaypoint;

		[Header("Players")]
		public Macchinina macchininaBlu;

		public Macchinina macchininaRossa;

		[Header("Audio")]
		public AudioClip suonoGiroCompletato;

		public override void Start()
		{
			base.Start();
			this.PrendiWaypoint();
			this.macchininaRossa.Inizializza();
			this.macchininaBlu.Inizializza();
		}

		public int PrendiNumeroCheckPoint()
		{
			return this.numeroCheckPoint;
		}

		public void PrendiWaypoint()
		{
			// I waypoint della pista, numerati nell'ordine in cui la CPU li percorre
			this.listaWaypoint = base.GetComponentsInChildren<WaypointMacchinina>();
			// Each waypoint's number is its index in hierarchy order, so the children must sit in
			// driving order. A car's target index wraps modulo this array's length.
			for (int i = 0; i < this.listaWaypoint.Length; i++)
			{
				this.listaWaypoint[i].numeroWaypoint = i;
			}
		}

		public void GiroCompletato(Giocatore giocatore)
		{
			// Un giro è un punto: chi completa per primo i giri vince
			AudioManager.Instance.Play(this.suonoGiroCompletato);
			base.AumentaPunteggioGiocatore(giocatore, 1, true, this.Vittoria);
		}

		private void Vittoria(Giocatore giocatore)
		{
			// Both cars stop before the base victory runs.
			this.macchininaRossa.Blocca();
			this.macchininaBlu.Blocca();
			base.Vittoria(giocatore, 1f);
		}
	}
}
