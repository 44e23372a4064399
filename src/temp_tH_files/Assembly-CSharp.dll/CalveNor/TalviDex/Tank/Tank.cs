using UnityEngine;

namespace CalveNor.TalviDex.Tank
{
	public class Tank : MonoBehaviour
	{
		public Rigidbody2D myRigid;

		public Transform myTransform;

		public Joystick joystick;

		public Joystick joystickSparo;

		[Header("Gameplay")]
		public int vitaIniziale;

		[ReadOnly]
		public int vita;

		[Header("Sistema")]
		public bool CPU;

		public PoolSystem poolSystemProiettiliAvversari;

		public float sogliaSchivataProiettile;

		public Rigidbody2D nemico;

		[Header("Giocatore")]
		[Space(10f)]
		public Giocatore giocatore;

		public float accelerazione;

		public float velocitaMassima;

		public float potenzaSterzo;

		public float potenzaGirataTorretta;

		public float sogliaEmissioneScia;

		public float modificatoreVolumeMotore;

		public float lerpVolumeMotore;

		public float sogliaSparo;

		public Color coloreFumoNero;

		public Color coloreFumoBianco;

		[ReadOnly]
		public bool sterrato;

		[ReadOnly]
		public int ultimoCheckPointToccato;

		[ReadOnly]
		public int ultimoWaypointToccato;

		public int waypointDaRaggiungere;

		[Header("Audio")]
		public AudioClip suonoSparo;

		public AudioClip suonoColpito;

		public PoolSystem poolProiettili;

		public ControllerTank controllerTank;

		public TrailRenderer sciaDx;

		public TrailRenderer sciaSx;

		public Transform baseCarro;

		public Transform torretta;

		public Transform torrettaMesh;

		public Transform canna;

		public AudioSource motore;

		public AudioSource motoreSterrato;

		public Transform posizioneDaDoveEsconoColpi;

		public Transform direzione;

		public ParticleSystem fumo;

		private float oldAngolo;

		private float deltaTime;

		private bool isShooting;

		private Transform proiettilePiuVicino;

		private ParticleSystem.EmissionModule moduloEmissioneFumo;

		private ParticleSystem.MainModule moduloMainFumo;

		private float timerSparo;

		private void Start()
		{
		}

		public void Inizializza()
		{
		}

		public void AzzeraScalaProiettili()
		{
		}

		private void Update()
		{
		}

		public Transform ProiettileNelleVicinanze()
		{
			return null;
		}

		private void SetScia(bool valore)
		{
		}

		private void FixedUpdate()
		{
		}

		public void OnPress()
		{
		}

		public void OnRelease()
		{
		}

		public void OnKeep()
		{
		}

		public void Spara()
		{
		}

		private void AnimazioneSparo()
		{
		}

		public void Guida()
		{
		}

		private void OnTriggerEnter2D(Collider2D collider)
		{
		}

		private void OnCollisionEnter2D(Collision2D collisione)
		{
		}

		private void Colpito()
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
