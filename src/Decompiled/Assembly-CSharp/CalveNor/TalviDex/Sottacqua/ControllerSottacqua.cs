using UnityEngine;

namespace CalveNor.TalviDex.Sottacqua
{
	public class ControllerSottacqua : ControllerLivello
	{
		public override void Start()
		{
		}

		public void CreaBlocco()
		{
		}

		public void RandomizzaPirana()
		{
		}

		public void Update()
		{
		}

		public void LateUpdate()
		{
		}

		public ControllerSottacqua()
		{
		}

		[Header("Parametri Giocatore")]
		public float velocitaMovimentoCamera;

		public int vitaMassima;

		public float distanzaBlocchi;

		public int numeroBlocchiConsecutiviDaCreare;

		public float secondiPerDifficoltaMassima;

		public Vector2 intervalloVelocitaCamera;

		public float frequenzaControlloCPUEasy;

		public float frequenzaControlloCPUMedium;

		public float frequenzaControlloCPUHard;

		public AnimationCurve curvaVelocitaCamera;

		[ReadOnly]
		public float timerGioco;

		[ReadOnly]
		public float difficoltaPercorso;

		[Header("Riferimenti")]
		public Transform containerBolle;

		public PesceSottacqua pesceRosso;

		public PesceSottacqua pesceBlu;

		public Transform containerCamera;

		public Transform posizioneBordoSinistro;

		public Shaker shakerCamera;

		public Muovi[] listaMovimentoPirana;

		public Transform containerBlocchi;

		public GameObject[] prefabBlocchiFacili;

		public GameObject[] prefabBlocchiMedi;

		public GameObject[] prefabBlocchiDifficili;

		private int blocchiCreati;

		public Vector3 spawnerBlocchi;

		[ButtonInspector]
		[SerializeField]
		private bool inspector_bottone_12;
	}
}
