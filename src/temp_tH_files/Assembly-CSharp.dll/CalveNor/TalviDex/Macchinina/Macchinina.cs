using UnityEngine;

namespace CalveNor.TalviDex.Macchinina
{
	public class Macchinina : MonoBehaviour
	{
		public Rigidbody2D myRigid;

		public Transform myTransform;

		public Joystick joystick;

		[Header("Sistema")]
		public bool CPU;

		[Space(10f)]
		[Header("Giocatore")]
		public Giocatore giocatore;

		public float accelerazione;

		public float velocitaMassima;

		public float potenzaSterzo;

		public float sogliaEmissioneScia;

		public float modificatoreVolumeMotore;

		public float lerpVolumeMotore;

		[ReadOnly]
		public bool sterrato;

		[ReadOnly]
		public int ultimoCheckPointToccato;

		[ReadOnly]
		public int ultimoWaypointToccato;

		public int waypointDaRaggiungere;

		[Header("Gameplay")]
		public ControllerMacchinine controllerMacchinine;

		public TrailRenderer sciaDx;

		public TrailRenderer sciaSx;

		public AudioSource motore;

		public AudioSource motoreSterrato;

		private float oldAngolo;

		private float deltaTime;

		private float velocitaMassimaIniziale;

		public void Inizializza()
		{
		}

		private void Update()
		{
		}

		private void SetScia(bool valore)
		{
		}

		private void FixedUpdate()
		{
		}

		public void Guida()
		{
		}

		private void OnTriggerEnter2D(Collider2D collider)
		{
		}

		private void OnTriggerExit2D(Collider2D collider)
		{
		}

		public void Blocca()
		{
		}
	}
}
