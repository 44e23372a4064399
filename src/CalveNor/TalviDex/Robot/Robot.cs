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

		/// <summary>
		/// L'area sicura più vicina al robot, nessuna se non ce ne sono
		/// </summary>
		public SafeZone TrovaSafeZonePiuVicina()
		{
			SafeZone piuVicina = null;
			foreach (SafeZone zona in controller.listaSafeZone)
			{
				// Only zones marked sicura count. On a tie in distance, the earlier zone in the
				// list is kept.
				if (zona.sicura && (piuVicina == null || Vector3.Distance(zona.posizione.position, transform.position) < Vector3.Distance(piuVicina.posizione.position, transform.position))) piuVicina = zona;
			}
			return piuVicina;
		}

		/// <summary>
		/// I cingoli si girano dove va il robot. La CPU ogni tanto sceglie l'area sicura più vicina, con un errore fino a
		/// raggioStupidita tanto più grande quanto è più facile, più spesso quanto è più difficile, e ci va
		/// </summary>
		private void Update()
		{
			timerDanno -= Time.deltaTime;
			timerCanTap -= Time.deltaTime;
			// Below a speed of 0.1 the tracks keep their heading, so they don't jitter when nearly
			// still.
			if (myRigid.velocity.sqrMagnitude > 0.01f) cingoli.up = Vector3.Lerp(cingoli.up, myRigid.velocity.normalized, 10f * Time.deltaTime);
			// Players drive through Muovi from outside. Only the CPU steers here.
			if (!CPU || !controller.canTap) return;

			timerAzioneCPU -= Time.deltaTime;
			if (timerAzioneCPU <= 0)
			{
				// For example, difficulty 0 rethinks every 1 s, 0.5 every 0.6 s, and 1 every 0.2
				// s.
				timerAzioneCPU = Mathf.Lerp(1f, 0.2f, controller.difficoltaCalcolata);
				SafeZone zona = TrovaSafeZonePiuVicina();
				// With no safe zone the previous target stays.
				if (zona != null) targetCPU = zona.posizione.position + (Vector3)Random.insideUnitCircle * raggioStupidita * controller.difficoltaCalcolataInversa;
			}
			direzioneCPU = targetCPU - transform.position;
			// Flattened so that z never adds to the direction.
			direzioneCPU.z = 0;
			// Clamped to length 1, like a joystick: full push when far, weaker near the target.
			Muovi(Vector2.ClampMagnitude(direzioneCPU, 1f));
		}

		/// <summary>
		/// Spinge il robot dove punta il joystick (la CPU alla sua velocità), fino alla velocità massima; non risponde
		/// mentre è spinto via da un urto o a partita finita
		/// </summary>
		public void Muovi(Vector2 direzione)
		{
			if (timerCanTap > 0 || !controller.canTap) return;
			myRigid.AddForce(direzione * (CPU ? velocitaAlternativa : velocita));
			myRigid.velocity = Vector2.ClampMagnitude(myRigid.velocity, velocitaMassima);
			// Tiny inputs leave the facing as it was rather than snapping to a near-zero
			// direction.
			if (direzione.sqrMagnitude > 0.01f) this.direzione.up = direzione;
		}

		/// <summary>
		/// Il robot perde vita, e il suo giocatore altrettanti punti: senza vita vince l'altro. Dopo un colpo è invulnerabile
		/// per tempoInvulnerabilita (laser e lame lo toccano a ogni frame), non a una palla di cannone
		/// </summary>
		private void PrendiDanno(int danno, bool cannone = false)
		{
			// Cannonballs ignore invulnerability, but they still need the robot alive and the game
			// running.
			if (vita <= 0 || !controller.canTap || (timerDanno > 0 && !cannone)) return;
			vita -= danno;
			timerDanno = tempoInvulnerabilita;
			scriptColore.Lampeggia();
			particelleScintille.Play();
			suoniRobot.Play();
			// The score drops by the same amount as health.
			controller.DiminuisciPunteggioGiocatore(giocatore, danno, true, null, 1f);
		}

		/// <summary>
		/// Una palla di cannone colpisce e sparisce
		/// </summary>
		public void OnTriggerEnter2D(Collider2D collider)
		{
			if (collider.GetComponent<ProiettileTorrettaCannone>() == null) return;
			PrendiDanno(1, true);
			Destroy(collider.gameObject);
		}

		/// <summary>
		/// Urtati, i due robot fanno scintille e si spingono via, senza comandi per tempoSpinta
		/// </summary>
		public void OnCollisionEnter2D(Collision2D collisione)
		{
			if (collisione.gameObject.GetComponent<Robot>() == null) return;
			// The velocity is replaced, not added to, and points away from the other robot. Both
			// robots run this, so they bounce apart.
			myRigid.velocity = (Vector2)(transform.position - collisione.transform.position).normalized * potenzaSpinta;
			// Muovi is ignored for this long, so input can't cancel the push.
			timerCanTap = tempoSpinta;
			particelleScintille.Play();
			suoniRobot.Play();
		}

		/// <summary>
		/// Il raggio di un laser acceso e le lame di una lama rotante fanno danno finché il robot ci sta sopra
		/// </summary>
		public void OnTriggerStay2D(Collider2D collider)
		{
			// GetComponentInParent lets child colliders of the beam or blades count too.
			if (collider.GetComponentInParent<TorrettaLaser>() != null || collider.GetComponentInParent<LamaRotante>() != null) PrendiDanno(1);
		}
	}
}
