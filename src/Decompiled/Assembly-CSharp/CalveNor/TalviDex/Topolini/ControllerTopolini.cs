using UnityEngine;

namespace CalveNor.TalviDex.Topolini
{
	public class ControllerTopolini : ControllerLivello
	{
		public override void Start()
		{
		}

		public override void Inizializza()
		{
		}

		public bool IsFormaggioAttivo()
		{
			return default(bool);
		}

		public void Punto(Giocatore giocatore)
		{
		}

		private void Update()
		{
		}

		private void PrendiSogliaZampa()
		{
		}

		public void EntraZampa()
		{
		}

		public ControllerTopolini()
		{
		}

		[Header("Parametri Gioco")]
		public Vector2 intervalloTimerZampe;

		public float tempoMatchPerDifficoltaMassima;

		public float sogliaFormaggio;

		public AudioClip suonoFormaggioSpawnato;

		public GameObject containerZampe;

		[ReadOnly]
		public float progressoMatch;

		public Box areaFormaggio;

		public Topolino topoRosso;

		public Topolino topoBlu;

		public ZampaGatto[] zampe;

		public FormaggioTopolini formaggio;

		private float timerZampa;

		private float timerDifficoltaMassima;

		private float sogliaTimerZampa;

		private float timerFormaggio;
	}
}
