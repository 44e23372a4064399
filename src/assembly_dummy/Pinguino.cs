using UnityEngine;
using System.Collections;

namespace CalveNor.TalviDex.Pinguini
{
	public class Pinguino : MonoBehaviour
	{
		public enum Stato
		{
			Camminata = 0,
			Scivolata = 1
		}

		public Giocatore giocatore;

		public Color coloreRosso;

		public Color coloreBlu;

		public float velocitaCamminata;

		public float velocitaCamminataCPU;

		public float velocitaScivolata;

		public float sogliaFermo;

		public float velocitaLerpRotazione;

		public float velocitaMassimaCamminata;

		public float velocitaMassimaScivolata;

		public LayerMask layerBuco;

		[ReadOnly]
		public PescePinguni bersaglioCPU;

		[ReadOnly]
		public Stato stato;

		[ReadOnly]
		public bool isFermo;

		[ReadOnly]
		public bool canTap;

		[ReadOnly]
		public bool CPU;

		[ReadOnly]
		public float velocitaIstantanea;

		private bool wasFermo;

		public Transform ombra;

		public ControllerPinguini controller;

		public SpriteRenderer[] partiDaColorare;

		public Animator animator;

		public Transform pernoRotazione;

		public Rigidbody2D myRigid;

		public CircleCollider2D collisore;

		public PhysicsMaterial2D materialeScivolata;

		public PhysicsMaterial2D materialeCamminata;

		public TrailRenderer scia;

		public AudioSource audioCamminata;

		public AudioSource audioScivolata;

		public Transform corpo;

		public Transform pernoScia;

		public CircleCollider2D myCollider;

		public AudioClip[] suoniZampe;

		public AudioClip[] suoniRimbalzo;

		public AudioClip[] suoniPescePreso;

		public AudioClip[] suoniSplash;

		public AudioClip[] suoniCaduta;

		public AudioClip[] suoniMangia;

		private Vector3 posizionePartenza;

		private Tween tweenFadeInAudioScivolata;

		private Tween tweenFadeOutAudioScivolata;

		private Tween tweenFadeInAudioCamminata;

		private Tween tweenFadeOutAudioCamminata;

		private Tween tweenCaduta;

		private bool isAggiustandoPosizione;

		[SerializeField]
		private float sogliaAzioneCPU;

		[SerializeField]
		private float timerAzioneCPU;

		public JoystickMobile joystick;

		[SerializeField]
		[ButtonInspector]
		private bool inspector_bottone_68;

		[SerializeField]
		[ButtonInspector]
		private bool inspector_bottone_61;

		private bool isCadendo;

		private bool isRinascendo;

		private bool IsModalitaScivolata()
		{
			return false;
		}

		private bool IsModalitaCamminata()
		{
			return false;
		}

		private void Start()
		{
		}

		public void Inizializza(bool CPU = false)
		{
		}

		private void Colora()
		{
		}

		public void TogliBersaglio()
		{
		}

		private void InseguiBersaglio()
		{
		}

		private void FixedUpdate()
		{
		}

		private void Update()
		{
		}

		private void CalcolaSogliaAzioneCPU()
		{
		}

		private void LateUpdate()
		{
		}

		private void FadeInScivolata(float durata = 0.4f)
		{
		}

		private void FadeOutScivolata(float durata = 0.4f)
		{
		}

		private void FadeInCamminata(float durata = 0.4f)
		{
		}

		private void FadeOutCamminata(float durata = 0.2f)
		{
		}

		public void Blocca()
		{
		}

		public void SetStato(Stato stato)
		{
		}

		public void SetFermo(bool valore)
		{
		}

		public void OnJoystickPress()
		{
		}

		public void OnJoystickKeep(Vector2 direzione)
		{
		}

		public void OnJoystickRelease()
		{
		}

		public void OnCollisionEnter2D(Collision2D collisione)
		{
		}

		public void OnTriggerStay2D(Collider2D oggetto)
		{
		}

		public void OnTriggerEnter2D(Collider2D oggetto)
		{
		}

		public void Cadi()
		{
		}

		private IEnumerator CadiCoroutine()
		{
			return null;
		}

		public void Rinasci()
		{
		}

		private IEnumerator RinasciCoroutine()
		{
			return null;
		}

		private void OnDrawGizmos()
		{
		}
	}
}
