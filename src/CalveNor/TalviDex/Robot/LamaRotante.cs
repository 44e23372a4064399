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

		/// <summary>
		/// La lama messa in campo dal controller: le ombre spostate di offsetOmbra, poi le lame escono
		/// </summary>
		public void Inizializza(ControllerRobotArena controller)
		{
			this.controller = controller;
			// Shadows are placed once here. Update only copies rotation, so they don't follow if
			// the blade is moved later.
			ombra.position = transform.position + offsetOmbra;
			ombraBullone.position = transform.position + offsetOmbra;
			ombraLame.position = lame.position + offsetOmbra;
			Compari();
		}

		/// <summary>
		/// Attiva, la lama accelera di velocitaInizioRotazione al secondo fino a velocitaMassima, poi rallenta; l'ombra gira con lei
		/// </summary>
		private void Update()
		{
			// velocitaInizioRotazione is the change per second both up and down. For example, a
			// maximum of 720 at 360 per second takes 2 s to spin up or stop.
			velocita = Mathf.MoveTowards(velocita, attivo ? velocitaMassima : 0, velocitaInizioRotazione * Time.deltaTime);
			lame.Rotate(0, 0, velocita * Time.deltaTime);
			ombraLame.rotation = lame.rotation;
		}

		public void Compari()
		{
			StartCoroutine(CompariCoroutine());
		}

		/// <summary>
		/// Le lame escono dal pavimento a velocitaUscitaLame e cominciano a girare
		/// </summary>
		private IEnumerator CompariCoroutine()
		{
			isAnimating = true;
			// Restarts from rest so the blades spin up again on every appearance.
			velocita = 0;
			suonoEstrazione.Play();
			// t grows by velocitaUscitaLame per second, so coming out takes 1/velocitaUscitaLame
			// s. For example, 2 gives half a second.
			for (float t = 0; t < 1; t += Time.deltaTime * velocitaUscitaLame)
			{
				lame.localScale = ombraLame.localScale = Vector3.one * t;
				yield return null;
			}
			// Snaps to full size, since the loop stops with t short of 1.
			lame.localScale = ombraLame.localScale = Vector3.one;
			attivo = true;
			suonoGirata.Play();
			isAnimating = false;
		}

		public void Scompari()
		{
			// Stops a running appearance so it can't set attivo back to true after the blades
			// retract.
			StopAllCoroutines();
			StartCoroutine(ScompariCoroutine());
		}

		/// <summary>
		/// Le lame smettono di girare e rientrano; poi la lama torna alla pool
		/// </summary>
		private IEnumerator ScompariCoroutine()
		{
			isAnimating = true;
			attivo = false;
			suonoGirata.Stop();
			// Starts from the current scale, so retracting midway through appearing shrinks from
			// there.
			for (float t = lame.localScale.x; t > 0; t -= Time.deltaTime * velocitaUscitaLame)
			{
				lame.localScale = ombraLame.localScale = Vector3.one * t;
				yield return null;
			}
			isAnimating = false;
			gameObject.SetActive(false);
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
