using System.Collections;
using UnityEngine;

namespace CalveNor.TalviDex.Sottacqua
{
	public class PesceSottacqua : MonoBehaviour
	{
		public void Inizializza()
		{
		}

		public void Update()
		{
		}

		public void Muovi(Vector2 direzione)
		{
		}

		private void FixedUpdate()
		{
		}

		private float PrendiFrequenzaControlloCPU()
		{
			return 0f;
		}

		private Transform PrendiCheckPoint(float distanzaMassimaRicerca = 2f)
		{
			return null;
		}

		private void LimitaVelocita()
		{
		}

		public void OnCollisionStay2D(Collision2D collisione)
		{
		}

		public void PrendiDanno(int danno, Vector3 posizione, Vector2 posizioneContatto, PesceSottacqua.TipoDanno tipoDanno)
		{
		}

		private IEnumerator PrendiDannoCoroutine(int danno, Vector3 posizione, Vector2 posizioneContatto, PesceSottacqua.TipoDanno tipoDanno)
		{
			return null;
		}

		[Header("Parametri Movimento")]
		public float velocitaRotazione;

		public Giocatore giocatore;

		[ReadOnly]
		public int vita;

		public float velocitaAccelerazione;

		public float velocitaMassima;

		public float durataInvicibilitaDanno;

		public float velocitaLampeggia;

		public Color coloreLampeggia;

		public int dannoPirana;

		public int dannoCorallo;

		public float potenzaSbalzo;

		public Vector2 intervalloVelocitaPendolo;

		public float frequenzaControlloCPU;

		private float timerControlloCPU;

		public float distanzaMassimaCheckpoint;

		public Transform checkpointSenzaMeta;

		[Header("Suoni")]
		public AudioClip[] suonoBolla;

		public AudioClip[] suonoMorso;

		public AudioClip[] suonoDannoCorallo;

		public ControllerSottacqua controller;

		public Rigidbody2D rigidbodyPesce;

		public Transform pesce;

		public SpriteRenderer spriteCorpo;

		public Pendolo pendoloCoda;

		public Pendolo pendoloCorpo;

		[Header("Debug Velocita")]
		[ReadOnly]
		public float velocitaAttuale;

		private Vector3 direzioneAttuale;

		private bool isPrendendoDanno;

		private Color coloreOriginale;

		public enum TipoDanno
		{
			Corallo,
			Pirana
		}
	}
}
