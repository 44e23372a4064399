using CalveNor.TalviDex.Macchinina;
using UnityEngine;

namespace CalveNor.TalviDex.Tank
{
	/// <summary>
	/// A tank driven by joystick or by the CPU. Its score is its life, and it fires bullets from a
	/// pool.
	/// </summary>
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
			// Il fumo del motore parte bianco
			this.moduloEmissioneFumo = this.fumo.emission;
			this.moduloMainFumo = this.fumo.main;
			this.moduloMainFumo.startColor = this.coloreFumoBianco;
		}

		public void Inizializza()
		{
			// Il carro parte con tutta la vita; la CPU guida il carro Blu solo contro la CPU
			this.vita = this.vitaIniziale;
			// Only the blue tank can be CPU-driven.
			this.CPU = this.controllerTank.CPU && this.giocatore == Giocatore.Blu;
			// Seeding the angle keeps the first frame from reading as a sharp turn.
			this.oldAngolo = this.baseCarro.eulerAngles.z;
			this.SetScia(false);
			this.motore.Play();
			this.motoreSterrato.Play();
		}

		public void AzzeraScalaProiettili()
		{
			// I proiettili ancora in volo spariscono
			foreach (GameObject proiettile in this.poolProiettili.oggettiPool)
			{
				if (proiettile != null) proiettile.transform.localScale = Vector3.zero;
			}
		}

		private void Update()
		{
			// I cingoli lasciano le tracce sullo sterrato e quando il carro gira forte
			this.deltaTime = Time.deltaTime;
			float angolo = this.baseCarro.eulerAngles.z;
			// This compares the turn rate in degrees per second. DeltaAngle reads 359 to 1 as 2
			// degrees, and the deltaTime check avoids dividing by zero while paused.
			this.SetScia(this.sterrato || (this.deltaTime > 0f && Mathf.Abs(Mathf.DeltaAngle(this.oldAngolo, angolo)) / this.deltaTime > this.sogliaEmissioneScia));
			this.oldAngolo = angolo;
			// Il motore suona più forte più si va veloce: sullo sterrato suona quello dello sterrato
			float volume = this.myRigid.velocity.magnitude * this.modificatoreVolumeMotore;
			// When lerpVolumeMotore * deltaTime reaches 1, Lerp clamps and the volume snaps to its
			// target.
			this.motore.volume = Mathf.Lerp(this.motore.volume, this.sterrato ? 0f : volume, this.lerpVolumeMotore * this.deltaTime);
			this.motoreSterrato.volume = Mathf.Lerp(this.motoreSterrato.volume, this.sterrato ? volume : 0f, this.lerpVolumeMotore * this.deltaTime);
			// I proiettili usciti dallo schermo tornano nella pool
			foreach (GameObject proiettile in this.poolProiettili.oggettiPool)
			{
				// Null or inactive items map to the viewport centre, so only active bullets
				// outside 0..1 on either axis get recycled.
				Vector3 punto = proiettile != null && proiettile.activeSelf ? Camera.main.WorldToViewportPoint(proiettile.transform.position) : new Vector3(0.5f, 0.5f);
				if (punto.x < 0f || punto.x > 1f || punto.y < 0f || punto.y > 1f)
				{
					this.poolProiettili.Ricicla(proiettile);
				}
			}
			// Before play can start, trails, engine sound and recycling still run, but aiming,
			// shooting and driving do not.
			if (!this.controllerTank.canTap)
			{
				return;
			}
			// La CPU cerca il proiettile da schivare, gira la torretta verso il nemico e spara sempre
			if (this.CPU)
			{
				this.proiettilePiuVicino = this.ProiettileNelleVicinanze();
				this.isShooting = true;
				this.OnKeep();
			}
			// Finché si tiene il joystick di sparo parte un colpo ogni sogliaSparo secondi; la CPU ricarica più lenta più è facile
			this.timerSparo += this.deltaTime * (this.CPU ? this.controllerTank.difficoltaCalcolata : 1f);
			if (this.isShooting && this.timerSparo >= this.sogliaSparo)
			{
				this.Spara();
			}
		}

		public Transform ProiettileNelleVicinanze()
		{
			// Il proiettile avversario più vicino che viene verso il carro, entro sogliaSchivataProiettile per la CPU più
			// difficile: più è facile, più tardi lo vede
			Transform piuVicino = null;
			// The search radius starts at the threshold times difficulty and shrinks to each
			// closer hit. The result is the nearest qualifying bullet, or null.
			float distanzaMinima = this.sogliaSchivataProiettile * this.controllerTank.difficoltaCalcolata;
			foreach (GameObject proiettile in this.poolSystemProiettiliAvversari.oggettiPool)
			{
				if (proiettile == null || !proiettile.activeSelf)
				{
					continue;
				}
				// The Vector2 conversion drops z.
				Vector2 versoCarro = this.myTransform.position - proiettile.transform.position;
				// A positive dot product means the bullet's up points toward the tank.
				if (versoCarro.magnitude < distanzaMinima && Vector2.Dot(proiettile.transform.up, versoCarro) > 0f)
				{
					piuVicino = proiettile.transform;
					distanzaMinima = versoCarro.magnitude;
				}
			}
			return piuVicino;
		}

		private void SetScia(bool valore)
		{
			this.sciaDx.emitting = valore;
			this.sciaSx.emitting = valore;
		}

		private void FixedUpdate()
		{
			if (this.controllerTank.canTap)
			{
				this.Guida();
			}
		}

		public void OnPress()
		{
			this.isShooting = true;
		}

		public void OnRelease()
		{
			this.isShooting = false;
		}

		public void OnKeep()
		{
			// La torretta gira verso dove punta il joystick di sparo; quella della CPU verso il nemico, più lenta più è facile
			Vector2 mira = this.CPU ? this.nemico.position - (Vector2)this.myTransform.position : this.joystickSparo.direzione;
			// A near-zero aim keeps the current rotation when the joystick is centred.
			if (mira.sqrMagnitude > 0.0001f)
			{
				// Atan2(-x, y) turns the object's up toward the aim: (0,1) gives 0° and (1,0)
				// gives -90°.
				Quaternion verso = Quaternion.Euler(0f, 0f, Mathf.Atan2(-mira.x, mira.y) * Mathf.Rad2Deg);
				this.torretta.rotation = Quaternion.RotateTowards(this.torretta.rotation, verso, this.potenzaGirataTorretta * (this.CPU ? this.controllerTank.difficoltaCalcolata : 1f) * Time.deltaTime);
			}
		}

		public void Spara()
		{
			// Il proiettile esce dalla canna verso dove punta la torretta
			this.timerSparo = 0f;
			GameObject proiettile = this.poolProiettili.GetItemDisponibile();
			proiettile.transform.SetPositionAndRotation(this.posizioneDaDoveEsconoColpi.position, this.posizioneDaDoveEsconoColpi.rotation);
			proiettile.transform.localScale = Vector3.one;
			proiettile.SetActive(true);
			proiettile.GetComponent<Rigidbody2D>().velocity = this.posizioneDaDoveEsconoColpi.up * this.controllerTank.velocitaProiettili;
			this.suonoSparo.Play();
			this.AnimazioneSparo();
		}

		private void AnimazioneSparo()
		{
			// La canna rincula e torna al suo posto
			LeanTween.cancel(this.canna.gameObject);
			this.canna.localPosition = Vector3.zero;
			// One ping-pong: down 0.1, then back, 0.05 s per leg.
			LeanTween.moveLocalY(this.canna.gameObject, -0.1f, 0.05f).setLoopPingPong(1);
		}

		public void Guida()
		{
			// Il giocatore va dove punta il joystick; la CPU, con la spinta della sua difficoltà, va al suo waypoint o si
			// sposta di lato dalla linea del proiettile che le arriva addosso
			Vector2 direzione = this.joystick.direzione.normalized;
			if (this.CPU)
			{
				// waypointDaRaggiungere must index listaWaypoint.
				Vector2 bersaglio = this.controllerTank.listaWaypoint[this.waypointDaRaggiungere].transform.position - this.myTransform.position;
				if (this.proiettilePiuVicino != null)
				{
					// lato is perpendicular to the bullet's path. The CPU moves toward the side it
					// already sits on, away from the line.
					Vector2 lato = new Vector2(this.proiettilePiuVicino.up.y, -this.proiettilePiuVicino.up.x);
					bersaglio = Vector2.Dot(lato, this.myTransform.position - this.proiettilePiuVicino.position) < 0f ? -lato : lato;
				}
				// The direction's length equals the difficulty, so an easier CPU accelerates less.
				direzione = bersaglio.normalized * this.controllerTank.difficoltaCalcolata;
			}
			// I cingoli girano lo scafo verso la direzione e lo spingono avanti, fino alla velocità massima
			float velocita = Vector2.Dot(this.myRigid.velocity, this.baseCarro.up);
			if (direzione.sqrMagnitude > 0.0001f)
			{
				Quaternion verso = Quaternion.Euler(0f, 0f, Mathf.Atan2(-direzione.x, direzione.y) * Mathf.Rad2Deg);
				this.baseCarro.rotation = Quaternion.RotateTowards(this.baseCarro.rotation, verso, this.potenzaSterzo * Time.fixedDeltaTime);
				// A half-pushed joystick gives half the acceleration.
				velocita += this.accelerazione * direzione.magnitude * Time.fixedDeltaTime;
			}
			this.myRigid.velocity = (Vector2)this.baseCarro.up * Mathf.Clamp(velocita, 0f, this.velocitaMassima);
		}

		private void OnTriggerEnter2D(Collider2D collider)
		{
			// Sullo sterrato cambiano le tracce e il suono del motore
			if (collider.GetComponent<PistaMacchinine>() != null)
			{
				this.sterrato = true;
			}
			// Raggiunto il suo waypoint, la CPU punta al successivo
			WaypointMacchinina waypoint = collider.GetComponent<WaypointMacchinina>();
			// Only the expected waypoint advances the target. After the last one it wraps to 0.
			if (waypoint != null && waypoint.numeroWaypoint == this.waypointDaRaggiungere)
			{
				this.ultimoWaypointToccato = waypoint.numeroWaypoint;
				this.waypointDaRaggiungere = (this.ultimoWaypointToccato + 1) % this.controllerTank.listaWaypoint.Length;
			}
		}

		private void OnCollisionEnter2D(Collision2D collisione)
		{
			// Un proiettile dell'avversario colpisce il carro e torna nella pool
			if (System.Array.IndexOf(this.poolSystemProiettiliAvversari.oggettiPool, collisione.gameObject) >= 0)
			{
				this.poolSystemProiettiliAvversari.Ricicla(collisione.gameObject);
				this.Colpito();
			}
		}

		private void Colpito()
		{
			// Il carro perde vita, e il suo giocatore un punto: senza vita vince l'altro. Il fumo si fa più nero
			if (this.vita <= 0 || !this.controllerTank.canTap)
			{
				return;
			}
			this.vita--;
			this.suonoColpito.Play();
			// The smoke darkens with lost life. With vitaIniziale 4 and vita 2, it is halfway
			// between white and black.
			this.moduloMainFumo.startColor = Color.Lerp(this.coloreFumoNero, this.coloreFumoBianco, (float)this.vita / this.vitaIniziale);
			this.controllerTank.DiminuisciPunteggioGiocatore(this.giocatore, 1, true, null, 1f);
		}

		private void OnTriggerExit2D(Collider2D collider)
		{
			if (collider.GetComponent<PistaMacchinine>() != null)
			{
				this.sterrato = false;
			}
		}

		public void Blocca()
		{
			// Fine partita: il carro si ferma, senza scie, motore né fumo, e i suoi proiettili spariscono
			this.myRigid.velocity = Vector2.zero;
			this.SetScia(false);
			this.motore.Stop();
			this.motoreSterrato.Stop();
			this.moduloEmissioneFumo.enabled = false;
			// Bullets are hidden by zero scale, not returned to the pool.
			this.AzzeraScalaProiettili();
		}
	}
}
