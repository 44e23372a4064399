using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace CalveNor.TalviDex.Robot {

public class ControllerRobotArena : ControllerLivello {
	public float durataRoundMinima;

	public float durataRoundMassima;

	public float durataPausaMinima;

	public float durataPausaMassima;

	[UnityEngine.SerializeField]
	private bool inspector_header_10;

	public Robot robotRosso;

	public Robot robotBlu;

	public PoolSystem poolLameRotanti;

	public PoolSystem poolLaser;

	public PoolSystem poolCannoni;

	public UnityEngine.Transform posizioneLamaRotanteAltoDestra;

	public UnityEngine.Transform posizioneLamaRotanteAltoSinistra;

	public UnityEngine.Transform posizioneLamaRotanteBassoSinistra;

	public UnityEngine.Transform posizioneLamaRotanteBassoDestra;

	public UnityEngine.Transform posizioneLamaRotanteCentrale;

	public UnityEngine.Transform posizioneTorrettaAltoDestra;

	public UnityEngine.Transform posizioneTorrettaAltoSinistra;

	public UnityEngine.Transform posizioneTorrettaBassoDestra;

	public UnityEngine.Transform posizioneTorrettaBassoSinistra;

	public UnityEngine.Transform posizioneTorrettaAltoCentro;

	public UnityEngine.Transform posizioneTorrettaBassoCentro;

	public UnityEngine.Transform rotazioneTorrettaLookUp;

	public UnityEngine.Transform rotazioneTorrettaLookDown;

	public UnityEngine.Transform rotazioneTorrettaLookDownRight;

	public UnityEngine.Transform rotazioneTorrettaLookUpRight;

	public UnityEngine.Transform rotazioneTorrettaLookUpLeft;

	public UnityEngine.Transform rotazioneTorrettaLookDownLeft;

	public List<ControllerRobotArena.SafeZone> listaSafeZone;

	private bool isFinendoRound;

	[UnityEngine.HideInInspector]
	public bool roundAttivo;

	private float timerRound;

	private float sogliaRound;

	private float timerPausaRound;

	private float sogliaPausaRound;

	[UnityEngine.SerializeField]
	private bool inspector_bottone_8;

	[UnityEngine.SerializeField]
	private bool inspector_bottone_9;

	private bool IsPlaying() {
		return false;
	}

	/// <summary>
	/// Si gioca a vite: i punti di ogni giocatore sono la vita del suo robot, e chi resta senza perde.
	/// Si parte con una pausa senza pericoli
	/// </summary>
	public override void Start() {
		base.Start();
		robotBlu.CPU = CPU;
		// Score mirrors each robot's life from the start.
		punteggioRosso = robotRosso.vita;
		punteggioBlu = robotBlu.vita;
		controller.Punto(Giocatore.Rosso, punteggioRosso, false);
		controller.Punto(Giocatore.Blu, punteggioBlu, false);
		RendiTutteLeAreeSicure();
		// Round timers start at zero, so only the first pause length needs drawing here.
		sogliaPausaRound = UnityEngine.Random.Range(durataPausaMinima, durataPausaMassima);
	}

	/// <summary>
	/// Si alternano una pausa e un round coi pericoli, ognuno di durata a caso tra la minima e la massima
	/// </summary>
	private void Update() {
		// Both timers freeze while input is disabled.
		if (!canTap) return;
		if (roundAttivo) {
			timerRound += Time.deltaTime;
			if (timerRound >= sogliaRound) FinisciRound();
		} else if (!isFinendoRound) {
			timerPausaRound += Time.deltaTime;
			if (timerPausaRound >= sogliaPausaRound) IniziaRound();
		}
	}

	private void RendiTutteLeAreeSicure() {
		foreach (SafeZone zona in listaSafeZone) zona.sicura = true;
	}

	/// <summary>
	/// La distanza da un pericolo (o dalla sua linea di tiro) entro cui un'area non è più sicura
	/// </summary>
	private const float DISTANZA_PERICOLO = 1.2f;

	/// <summary>
	/// Le aree vicine al punto, o con una direzione alla linea di tiro che ne parte, non sono più sicure
	/// </summary>
	private void SegnaAreePericolose(Vector3 punto, Vector3 direzione) {
		foreach (SafeZone zona in listaSafeZone) {
			Vector3 distanza = zona.posizione.position - punto;
			// Zones ahead of the turret are measured by their perpendicular distance from the line
			// of fire, the others by straight distance. Example: point (0,0,0), direction (0,1,0),
			// zone at (1,5,0) gives (1,0,0), length 1 < 1.2, so the zone is unsafe. With a zero
			// direction the dot product is 0, so only the radius around the point counts.
			if (Vector3.Dot(distanza, direzione) > 0) distanza -= Vector3.Project(distanza, direzione);
			if (distanza.magnitude < DISTANZA_PERICOLO) zona.sicura = false;
		}
	}

	/// <summary>
	/// Un round porta in campo un tipo di pericolo a caso: le lame rotanti, i laser o i cannoni
	/// </summary>
	public void IniziaRound() {
		roundAttivo = true;
		timerRound = 0;
		// Float Range includes both ends.
		sogliaRound = UnityEngine.Random.Range(durataRoundMinima, durataRoundMassima);
		// Spawning only marks areas unsafe, so the previous round's marks must be cleared first.
		RendiTutteLeAreeSicure();
		// Integer Range gives 0, 1 or 2, one hazard type per round.
		switch (UnityEngine.Random.Range(0, 3)) {
			case 0: SpawnaLameRotanti(); break;
			case 1: SpawnaLaser(); break;
			default: SpawnaCannoni(); break;
		}
	}

	/// <summary>
	/// Un laser in alto e uno in basso (i tipi "Alto" sono i pari), di tipi a caso
	/// </summary>
	public void SpawnaLaser() {
		// The integer Range excludes 4, so this gives 0, 2, 4 or 6 and the next line gives 1, 3, 5
		// or 7. This relies on the enum keeping "Alto" types at even values.
		CreaLaser((TorrettaLaser.TipoLaser)(UnityEngine.Random.Range(0, 4) * 2));
		CreaLaser((TorrettaLaser.TipoLaser)(UnityEngine.Random.Range(0, 4) * 2 + 1));
	}

	public void SpawnaCannoni() {
		CreaCannone((TorrettaLaser.TipoLaser)(UnityEngine.Random.Range(0, 4) * 2));
		CreaCannone((TorrettaLaser.TipoLaser)(UnityEngine.Random.Range(0, 4) * 2 + 1));
	}

	/// <summary>
	/// Le quattro lame agli angoli, o quella centrale
	/// </summary>
	public void SpawnaLameRotanti() {
		if (UnityEngine.Random.value < 0.5f) {
			CreaLama(LamaRotante.TipoLamaRotante.AltoSinistra);
			CreaLama(LamaRotante.TipoLamaRotante.AltoDestra);
			CreaLama(LamaRotante.TipoLamaRotante.BassoSinistra);
			CreaLama(LamaRotante.TipoLamaRotante.BassoDestra);
		} else CreaLama(LamaRotante.TipoLamaRotante.Centrale);
	}

	private void CreaLama(LamaRotante.TipoLamaRotante tipo) {
		// The pool is given the spawn point in its container's local space, so the world position
		// is converted.
		LamaRotante lama = poolLameRotanti.Instantiate(poolLameRotanti.container.InverseTransformPoint(PosizioneLama(tipo))).GetComponent<LamaRotante>();
		lama.Inizializza(this);
		// Zero direction: blades have no line of fire, only the danger radius.
		SegnaAreePericolose(lama.transform.position, Vector3.zero);
	}

	private void CreaLaser(TorrettaLaser.TipoLaser tipoLaser) {
		TorrettaLaser laser = poolLaser.Instantiate(poolLaser.container.InverseTransformPoint(PosizioneLaser(tipoLaser)), RotazioneTorretta(tipoLaser)).GetComponent<TorrettaLaser>();
		laser.Inizializza(this, tipoLaser);
		// The turret's up axis, set by RotazioneTorretta, is its firing direction.
		SegnaAreePericolose(laser.transform.position, laser.transform.up);
	}

	/// <summary>
	/// Un cannone sta dove starebbe il laser di quel tipo, e spara nella sua direzione
	/// </summary>
	private void CreaCannone(TorrettaLaser.TipoLaser tipoLaser) {
		TorrettaCannone cannone = poolCannoni.Instantiate(poolCannoni.container.InverseTransformPoint(PosizioneLaser(tipoLaser)), RotazioneTorretta(tipoLaser)).GetComponent<TorrettaCannone>();
		cannone.Inizializza(this, tipoLaser);
		SegnaAreePericolose(cannone.transform.position, cannone.transform.up);
	}

	public void FinisciRound() {
		if (!isFinendoRound) StartCoroutine(FinisciRoundCoroutine());
	}

	private List<TorrettaLaser> PrendiLaserAttivi() {
		return poolLaser.oggettiPool.Where(oggetto => oggetto.activeSelf).Select(oggetto => oggetto.GetComponent<TorrettaLaser>()).ToList();
	}

	private List<TorrettaCannone> PrendiCannoniAttivi() {
		return poolCannoni.oggettiPool.Where(oggetto => oggetto.activeSelf).Select(oggetto => oggetto.GetComponent<TorrettaCannone>()).ToList();
	}

	private List<LamaRotante> PrendiLameRotantiAttive() {
		return poolLameRotanti.oggettiPool.Where(oggetto => oggetto.activeSelf).Select(oggetto => oggetto.GetComponent<LamaRotante>()).ToList();
	}

	/// <summary>
	/// I pericoli se ne vanno; quando sono spariti tutti le aree tornano sicure e comincia la pausa
	/// </summary>
	private IEnumerator FinisciRoundCoroutine() {
		// Set first so FinisciRound ignores further calls and Update doesn't advance the pause
		// timer while hazards are leaving.
		isFinendoRound = true;
		// Cleared before the first yield. StartCoroutine runs up to there at once, so Update stops
		// calling FinisciRound from the next frame.
		roundAttivo = false;
		foreach (TorrettaLaser laser in PrendiLaserAttivi()) laser.Spegni();
		foreach (TorrettaCannone cannone in PrendiCannoniAttivi()) cannone.Spegni();
		foreach (LamaRotante lama in PrendiLameRotantiAttive()) lama.Scompari();
		// Polled every frame. If any hazard never deactivates, the pause never starts and the
		// arena stays in the ending state.
		yield return new WaitUntil(() => PrendiLaserAttivi().Count + PrendiCannoniAttivi().Count + PrendiLameRotantiAttive().Count == 0);
		RendiTutteLeAreeSicure();
		timerPausaRound = 0;
		// Each pause gets a fresh random length.
		sogliaPausaRound = UnityEngine.Random.Range(durataPausaMinima, durataPausaMassima);
		isFinendoRound = false;
	}

	private Vector3 PosizioneLama(LamaRotante.TipoLamaRotante tipoLama) {
		switch (tipoLama) {
			case LamaRotante.TipoLamaRotante.AltoSinistra: return posizioneLamaRotanteAltoSinistra.position;
			case LamaRotante.TipoLamaRotante.AltoDestra: return posizioneLamaRotanteAltoDestra.position;
			case LamaRotante.TipoLamaRotante.BassoSinistra: return posizioneLamaRotanteBassoSinistra.position;
			case LamaRotante.TipoLamaRotante.BassoDestra: return posizioneLamaRotanteBassoDestra.position;
			default: return posizioneLamaRotanteCentrale.position;
		}
	}

	/// <summary>
	/// I laser mobili e quelli al centro partono dal centro del loro lato, i diagonali da un angolo
	/// </summary>
	private Vector3 PosizioneLaser(TorrettaLaser.TipoLaser tipo) {
		switch (tipo) {
			case TorrettaLaser.TipoLaser.DiagonaleAlto: return posizioneTorrettaAltoSinistra.position;
			case TorrettaLaser.TipoLaser.DiagonaleBasso: return posizioneTorrettaBassoSinistra.position;
			case TorrettaLaser.TipoLaser.DiagonaleAltoDestra: return posizioneTorrettaAltoDestra.position;
			case TorrettaLaser.TipoLaser.DiagonaleBassoDestra: return posizioneTorrettaBassoDestra.position;
			case TorrettaLaser.TipoLaser.MovibileAlto:
			// The moving and centre top types share the top-centre spot. Default covers the bottom
			// ones and any other value.
			case TorrettaLaser.TipoLaser.CentroAlto: return posizioneTorrettaAltoCentro.position;
			default: return posizioneTorrettaBassoCentro.position;
		}
	}

	/// <summary>
	/// Una torretta guarda dentro l'arena: dall'alto in giù, dal basso in su, da un angolo verso quello opposto
	/// </summary>
	private Quaternion RotazioneTorretta(TorrettaLaser.TipoLaser tipo) {
		switch (tipo) {
			case TorrettaLaser.TipoLaser.DiagonaleAlto: return rotazioneTorrettaLookDownRight.rotation;
			case TorrettaLaser.TipoLaser.DiagonaleBasso: return rotazioneTorrettaLookUpRight.rotation;
			case TorrettaLaser.TipoLaser.DiagonaleAltoDestra: return rotazioneTorrettaLookDownLeft.rotation;
			case TorrettaLaser.TipoLaser.DiagonaleBassoDestra: return rotazioneTorrettaLookUpLeft.rotation;
			case TorrettaLaser.TipoLaser.MovibileAlto:
			// Shares the downward rotation like the position above. Default looks up.
			case TorrettaLaser.TipoLaser.CentroAlto: return rotazioneTorrettaLookDown.rotation;
			default: return rotazioneTorrettaLookUp.rotation;
		}
	}

	public ControllerRobotArena() {
	}

	[Serializable]
	public class SafeZone {
		public bool sicura;

		public UnityEngine.Transform posizione;
	}
}
}
