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
		}

		public int PrendiNumeroCheckPoint()
		{
			int numero = default(int);
			return numero;
		}

		public void PrendiWaypoint()
		{
		}

		public void GiroCompletato(Giocatore giocatore)
		{
		}

		private void Vittoria(Giocatore giocatore)
		{
		}
	}
}
