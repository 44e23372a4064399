/*
 * Runs the underwater level. The camera container scrolls right at a speed that rises with elapsed
 * time. Blocks are spawned ahead of it from prefab sets picked by the same difficulty value. Each
 * LateUpdate gives the point away when a fish runs out of life or drops behind the left edge.
 * Start initializes both fish and fills the lookahead before Update starts adding blocks. The fish
 * read vitaMassima, the CPU frequencies, containerBlocchi and shakerCamera from here.
 */
using UnityEngine;

namespace CalveNor.TalviDex.Sottacqua
{
	public class ControllerSottacqua : ControllerLivello
	{
		public override void Start()
		{
			base.Start();
			pesceRosso.Inizializza();
			pesceBlu.Inizializza();
			// Fills the lookahead first: with 3 blocks kept and distanzaBlocchi 10, blocks appear
			// at spawner x plus 0, 10 and 20.
			for (int i = 0; i < numeroBlocchiConsecutiviDaCreare; i++)
			{
				CreaBlocco();
			}
		}

		public void CreaBlocco()
		{
			//Dopo l'ultimo blocco, facile, medio o difficile secondo la difficoltà del percorso
			GameObject[] prefabBlocchi = difficoltaPercorso < 1f / 3f ? prefabBlocchiFacili : (difficoltaPercorso < 2f / 3f ? prefabBlocchiMedi : prefabBlocchiDifficili);
			GameObject blocco = Instantiate(prefabBlocchi[Random.Range(0, prefabBlocchi.Length)], spawnerBlocchi + Vector3.right * distanzaBlocchi * blocchiCreati, Quaternion.identity, containerBlocchi);
			blocchiCreati++;
			// This list is overwritten for each block, so only the newest block's pirana are
			// randomized.
			listaMovimentoPirana = blocco.GetComponentsInChildren<Muovi>();
			RandomizzaPirana();
		}

		public void RandomizzaPirana()
		{
			//I piranha del blocco nuovo nuotano ognuno da un punto diverso del suo giro
			foreach (Muovi pirana in listaMovimentoPirana)
			{
				pirana.offsetAnimazione = Random.value;
				pirana.isPlaying = true;
			}
		}

		public void Update()
		{
			if (!inizializzato || vinto)
			{
				return;
			}
			//La vista scorre a destra sempre più veloce, fino alla velocità massima dopo secondiPerDifficoltaMassima
			timerGioco += Time.deltaTime;
			// The value is clamped, so after the maximum time the difficulty stays at 1 and only
			// hard blocks spawn.
			difficoltaPercorso = Mathf.Clamp01(timerGioco / secondiPerDifficoltaMassima);
			velocitaMovimentoCamera = Mathf.Lerp(intervalloVelocitaCamera.x, intervalloVelocitaCamera.y, curvaVelocitaCamera.Evaluate(difficoltaPercorso));
			containerCamera.position += Vector3.right * velocitaMovimentoCamera * Time.deltaTime;
			//Davanti alla vista restano sempre numeroBlocchiConsecutiviDaCreare blocchi
			if (containerCamera.position.x > spawnerBlocchi.x + distanzaBlocchi * (blocchiCreati - numeroBlocchiConsecutiviDaCreare))
			{
				// The threshold is the start of the oldest block still counted. With 3 kept, 10
				// apart and 4 created, it sits at x 10, so passing it adds a fifth block at x 40.
				CreaBlocco();
			}
		}

		public void LateUpdate()
		{
			if (!inizializzato || vinto)
			{
				return;
			}
			//Il pesce rimasto senza vita o dietro il bordo sinistro della vista perde: il punto va all'altro
			foreach (PesceSottacqua pesce in new PesceSottacqua[] { pesceRosso, pesceBlu })
			{
				// Red is checked first and the loop returns, so only one point is given per frame
				// even if both fish lose.
				if (pesce.vita <= 0 || pesce.transform.position.x < posizioneBordoSinistro.position.x)
				{
					AumentaPunteggioGiocatore(pesce.giocatore.Inverso());
					return;
				}
			}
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
