using System;
using System.Collections;
using System.Collections.Generic;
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

	public override void Start() { }

	private void Update() { }

	private void RendiTutteLeAreeSicure() { }

	public void IniziaRound() { }

	public void SpawnaLaser() { }

	public void SpawnaCannoni() { }

	public void SpawnaLameRotanti() { }

	private void CreaLama(LamaRotante.TipoLamaRotante tipo) { }

	private void CreaLaser(TorrettaLaser.TipoLaser tipoLaser) { }

	private void CreaCannone(TorrettaLaser.TipoLaser tipoLaser) { }

	public void FinisciRound() { }

	private List<TorrettaLaser> PrendiLaserAttivi() {
		return null;
	}

	private List<TorrettaCannone> PrendiCannoniAttivi() {
		return null;
	}

	private List<LamaRotante> PrendiLameRotantiAttive() {
		return null;
	}

	private IEnumerator FinisciRoundCoroutine() {
		return null;
	}

	private Vector3 PosizioneLama(LamaRotante.TipoLamaRotante tipoLama) {
		return default(Vector3);
	}

	private Vector3 PosizioneLaser(TorrettaLaser.TipoLaser tipo) {
		return default(Vector3);
	}

	private Quaternion RotazioneTorretta(TorrettaLaser.TipoLaser tipo) {
		return default(Quaternion);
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
