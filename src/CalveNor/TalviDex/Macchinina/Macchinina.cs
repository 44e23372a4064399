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
			// La velocità massima sull'asfalto; la CPU guida la macchinina Blu solo contro la CPU
			this.velocitaMassimaIniziale = this.velocitaMassima;
			// The red car is always human.
			this.CPU = this.controllerMacchinine.CPU && this.giocatore == Giocatore.Blu;
			// Seeding the angle keeps the first frame from reading a spurious turn.
			this.oldAngolo = this.myTransform.eulerAngles.z;
			this.SetScia(false);
			this.motore.Play();
			this.motoreSterrato.Play();
		}

		private void Update()
		{
			// Le scie restano a terra quando la macchinina sterza forte
			this.deltaTime = Time.deltaTime;
			float angolo = this.myTransform.eulerAngles.z;
			// DeltaAngle handles the wrap at 360: 350° to 10° is 20°, not 340°. The rate in
			// degrees per second is compared with sogliaEmissioneScia. A zero deltaTime turns the
			// trails off.
			this.SetScia(this.deltaTime > 0f && Mathf.Abs(Mathf.DeltaAngle(this.oldAngolo, angolo)) / this.deltaTime > this.sogliaEmissioneScia);
			this.oldAngolo = angolo;
			// Il motore suona più forte più si va veloce: sullo sterrato suona quello dello sterrato
			float volume = this.myRigid.velocity.magnitude * this.modificatoreVolumeMotore;
			// Both engine sources play all the time. Switching surface only crossfades their
			// volumes.
			this.motore.volume = Mathf.Lerp(this.motore.volume, this.sterrato ? 0f : volume, this.lerpVolumeMotore * this.deltaTime);
			this.motoreSterrato.volume = Mathf.Lerp(this.motoreSterrato.volume, this.sterrato ? volume : 0f, this.lerpVolumeMotore * this.deltaTime);
		}

		private void SetScia(bool valore)
		{
			this.sciaDx.emitting = valore;
			this.sciaSx.emitting = valore;
		}

		private void FixedUpdate()
		{
			// Driving runs only while the controller allows input.
			if (this.controllerMacchinine.canTap)
			{
				this.Guida();
			}
		}

		public void Guida()
		{
			// La CPU punta al waypoint da raggiungere con la spinta della sua difficoltà, il giocatore va a tutta dove punta il joystick
			Vector2 direzione = this.CPU
				? ((Vector2)(this.controllerMacchinine.listaWaypoint[this.waypointDaRaggiungere].transform.position - this.myTransform.position)).normalized * this.controllerMacchinine.difficoltaCalcolata
				: this.joystick.direzione.normalized;
			float velocita = Vector2.Dot(this.myRigid.velocity, this.myTransform.up);
			// A near-zero vector has no usable angle, so the car neither turns nor accelerates.
			if (direzione.sqrMagnitude > 0.0001f)
			{
				// The angle is measured from local up, the car's nose. Direction (1,0) gives -90°,
				// facing right.
				Quaternion verso = Quaternion.Euler(0f, 0f, Mathf.Atan2(-direzione.x, direzione.y) * Mathf.Rad2Deg);
				this.myTransform.rotation = Quaternion.RotateTowards(this.myTransform.rotation, verso, this.potenzaSterzo * Time.fixedDeltaTime);
				velocita += this.accelerazione * direzione.magnitude * Time.fixedDeltaTime;
			}
			// Le ruote tengono la strada: si va dove punta il muso, al massimo alla velocità massima (più bassa sullo sterrato)
			this.myRigid.velocity = (Vector2)this.myTransform.up * Mathf.Clamp(velocita, 0f, this.velocitaMassima);
		}

		private void OnTriggerEnter2D(Collider2D collider)
		{
			// Lo sterrato rallenta
			PistaMacchinine pista = collider.GetComponent<PistaMacchinine>();
			if (pista != null)
			{
				this.sterrato = true;
				// Max 10 with riduzioneVelocitaSuSterrato 0.3 gives 7.
				this.velocitaMassima = this.velocitaMassimaIniziale * (1f - pista.riduzioneVelocitaSuSterrato);
			}
			// I checkpoint si prendono in ordine: tornare al numero 0 dopo l'ultimo completa il giro
			CheckpointMacchinina checkPoint = collider.GetComponent<CheckpointMacchinina>();
			// Numbers run 0 to n-1, and only the next one counts. From the start value 0 the first
			// needed is 1, so a skipped checkpoint blocks the lap.
			if (checkPoint != null && checkPoint.numeroCheckPoint == (this.ultimoCheckPointToccato + 1) % this.controllerMacchinine.PrendiNumeroCheckPoint())
			{
				this.ultimoCheckPointToccato = checkPoint.numeroCheckPoint;
				if (this.ultimoCheckPointToccato == 0)
				{
					this.controllerMacchinine.GiroCompletato(this.giocatore);
				}
			}
			// Raggiunto il suo waypoint, la CPU punta al successivo
			WaypointMacchinina waypoint = collider.GetComponent<WaypointMacchinina>();
			// The target wraps to 0 after the last waypoint.
			if (waypoint != null && waypoint.numeroWaypoint == this.waypointDaRaggiungere)
			{
				this.ultimoWaypointToccato = waypoint.numeroWaypoint;
				this.waypointDaRaggiungere = (this.ultimoWaypointToccato + 1) % this.controllerMacchinine.listaWaypoint.Length;
			}
		}

		private void OnTriggerExit2D(Collider2D collider)
		{
			if (collider.GetComponent<PistaMacchinine>() != null)
			{
				this.sterrato = false;
				this.velocitaMassima = this.velocitaMassimaIniziale;
			}
		}

		public void Blocca()
		{
			// Fine gara: la macchinina si ferma, senza scie né motore
			this.myRigid.velocity = Vector2.zero;
			this.SetScia(false);
			this.motore.Stop();
			this.motoreSterrato.Stop();
		}
	}
}
