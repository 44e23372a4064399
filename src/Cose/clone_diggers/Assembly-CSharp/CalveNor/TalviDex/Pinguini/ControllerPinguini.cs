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

		public override void Inizializza()
		{
		}

		public PescePinguni PrendiPesceEdibilePiuVicino(Vector3 posizione)
		{
			return null;
		}

		public void PoolInizializzato()
		{
		}

		private PescePinguni PrendiScriptPesce(GameObject pesceObj)
		{
			return null;
		}

		private void Update()
		{
		}

		public void PescePreso(PescePinguni pesce)
		{
		}

		public override void Vittoria(Giocatore? giocatore, float tempoAttesa = 0f)
		{
		}

		public void LanciaFuoriPesce()
		{
		}

		private void OnDrawGizmosSelected()
		{
		}

		public ControllerPinguini()
		{
		}
	}
}
