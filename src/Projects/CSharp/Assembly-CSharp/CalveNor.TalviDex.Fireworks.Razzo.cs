using System.Collections;
using UnityEngine;

namespace CalveNor.TalviDex.Fireworks
{
	public class Razzo : MonoBehaviour
	{
		public void Inizializza(Giocatore giocatore)
		{
		}

		public void Pronto()
		{
		}

		public void Spawna()
		{
		}

		private void Update()
		{
		}

		private void Reset()
		{
		}

		public void Parti()
		{
		}

		public void Esplodi()
		{
		}

		private IEnumerator EsplodiCoroutine()
		{
			return null;
		}

		private void OnTriggerEnter2D(Collider2D collider)
		{
		}

		[Header("---PARAMETRI---")]
		public float velocitaRazzo;

		public float velocitaCorrezione;

		[ReadOnly]
		public Giocatore giocatore;

		[Header("---RIFERIMENTI---")]
		public Transform myTransform;

		public Rigidbody2D myRigid;

		public ParticleSystem particelleEsplosione;

		public ParticleSystem particelleFuoco;

		public BoxCollider2D myCollider;

		public GameObject mesh;

		public SpriteRenderer spriteRazzo;

		public AudioClip[] suoniEsplosione;

		public AudioClip suonoPartenza;

		public AudioSource suonoSibilo;

		public GirandolaRazzi girandola;

		private bool isEsplodendo;

		private bool isPartito;

		private string tagAvversario;

		private string tagAmica;

		private bool inizializzato;

		private bool bloccato;

		[SerializeField]
		[ButtonInspector]
		private bool inspector_bottone_24;
	}
}
