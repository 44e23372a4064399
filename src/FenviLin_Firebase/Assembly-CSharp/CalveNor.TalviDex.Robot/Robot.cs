using UnityEngine;
using static CalveNor.TalviDex.Robot.ControllerRobotArena;
using static PartiDaColorare;

namespace CalveNor.TalviDex.Robot
{
	public class Robot : MonoBehaviour
	{
		public bool CPU;
		public float velocitaAlternativa;
		public float raggioStupidita;
		public int vita;
		public float tempoSpinta;
		public float potenzaSpinta;
		public Giocatore giocatore;
		public float velocita;
		public float velocitaMassima;
		public float tempoInvulnerabilita;
		public ControllerRobotArena controller;
		public Rigidbody2D myRigid;
		public Transform direzione;
		public Transform cingoli;
		public PartiDaColorare scriptColore;
		public ParticleSystem particelleScintille;
		public AudioClip[] suoniRobot;
		private float timerDanno;
		private float timerCanTap;
		private float timerAzioneCPU;
		private Vector3 direzioneCPU;
		private Vector3 targetCPU;

		public SafeZone TrovaSafeZonePiuVicina()
		{
			return null;
		}

		private void Update()
		{
		}

		public void Muovi(Vector2 direzione)
		{
		}

		private void PrendiDanno(int danno, bool cannone = false)
		{
		}

		public void OnTriggerEnter2D(Collider2D collider)
		{
		}

		public void OnCollisionEnter2D(Collision2D collisione)
		{
		}

		public void OnTriggerStay2D(Collider2D collider)
		{
		}
	}
}
