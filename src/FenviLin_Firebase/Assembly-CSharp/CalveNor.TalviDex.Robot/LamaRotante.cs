using UnityEngine;
using System.Collections;

namespace CalveNor.TalviDex.Robot
{
	public class LamaRotante : MonoBehaviour
	{
		public Vector3 offsetOmbra;
		public Transform ombra;
		public Transform ombraBullone;
		public Transform lame;
		public Transform ombraLame;
		public float velocitaMassima;
		public float velocitaUscitaLame;
		public float velocitaInizioRotazione;
		public ControllerRobotArena controller;
		public AudioClip suonoEstrazione;
		public AudioSource suonoGirata;
		private float velocita;
		private bool attivo;
		[ReadOnly]
		public bool isAnimating;
		[SerializeField]
		private bool inspector_bottone_8;
		[SerializeField]
		private bool inspector_bottone_9;

		private bool IsPlaying()
		{
			return false;
		}

		public void Inizializza(ControllerRobotArena controller)
		{
		}

		private void Update()
		{
		}

		public void Compari()
		{
		}

		private IEnumerator CompariCoroutine()
		{
			return null;
		}

		public void Scompari()
		{
		}

		private IEnumerator ScompariCoroutine()
		{
			return null;
		}

		public enum TipoLamaRotante
		{
			AltoSinistra,
			AltoDestra,
			BassoSinistra,
			BassoDestra,
			Centrale
		}
	}
}
