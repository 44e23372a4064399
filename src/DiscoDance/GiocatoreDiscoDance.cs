/*
 * Sets up one dancer: it colours its sprites, lays out finger sprites along its two pedals, and
 * starts its tomato pool and pedals. When the controller reports an error, it plays a tomato
 * flight from one side to the dancer, followed by a hit sound and shards.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace CalveNor.TalviDex.DiscoDance
{
	public class GiocatoreDiscoDance : MonoBehaviour
	{
		[OnValueChanged(nameof(Colora))] public Giocatore giocatore;
		public Color coloreRosso, coloreBlu;
		[ReadOnly] public ControllerDiscoDance controller;

		public PedanaDiscoDance pedanaDestra;
		public PedanaDiscoDance pedanaSinistra;

		[Header("")]
		public Animator animatorBallerino;
		public SpriteRenderer[] spriteDaColorare;

		[Header("")]
		public PoolSystem poolPomodori;
		public Transform puntoPartenzaPomodoroSinistra;
		public Transform puntoPartenzaPomodoroDestra;
		public Transform puntoArrivoPomodoro;
		public float velocitaPomodoro;
		public AnimationCurve curvaAnimazionePomodoro;
		public AudioClip suonoSberla;

		[ButtonInspector, EnableInPlayMode, SerializeField] private bool inspector_bottone_15 = false;

		private void Start()
		{
			Colora();
		}

		private void Colora()
		{
			pedanaSinistra.gameObject.SetActive(true);
			pedanaDestra.gameObject.SetActive(true);

			// Sprites whose names start with "DX_" go with the right pedal, and all others go with
			// the left one.
			List<SpriteRenderer> dita1 = new List<SpriteRenderer>();
			List<SpriteRenderer> dita2 = new List<SpriteRenderer>();

			if (giocatore == Giocatore.Rosso)
			{
				foreach (SpriteRenderer sprite in spriteDaColorare)
				{
					sprite.color = coloreRosso;
					if (sprite.name.StartsWith("DX_"))
						dita2.Add(sprite);
					else
						dita1.Add(sprite);
				}
			}
			else
			{
				foreach (SpriteRenderer sprite in spriteDaColorare)
				{
					sprite.color = coloreBlu;
					if (sprite.name.StartsWith("DX_"))
						dita2.Add(sprite);
					else
						dita1.Add(sprite);
				}
			}

			// Sorting by name gives each finger a fixed slot index, whatever order the inspector
			// array has.
			dita1.Sort(delegate(SpriteRenderer x, SpriteRenderer y) { return x.name.CompareTo(y.name); });
			dita2.Sort(delegate(SpriteRenderer x, SpriteRenderer y) { return x.name.CompareTo(y.name); });

			// The pedal's z rotation is converted to radians and passed to UtilityMath.Radianti1
			// to get the direction in which its fingers are laid out.
			Vector2 direzioneDita1 = UtilityMath.Radianti1(pedanaSinistra.transform.eulerAngles.z * Mathf.Deg2Rad);
			Vector2 direzioneDita2 = UtilityMath.Radianti1(pedanaDestra.transform.eulerAngles.z * Mathf.Deg2Rad);

			for (int i = 0; i < dita1.Count; i++)
			{
				// Fingers sit 0.19 apart starting at 0.55, so the first three are at 0.55, 0.74
				// and 0.93. dita2 is indexed by dita1's count, so it needs at least as many
				// sprites.
				dita1[i].transform.localPosition = direzioneDita1 * (0.55f + i * 0.19f);
				dita2[i].transform.localPosition = direzioneDita2 * (0.55f + i * 0.19f);
			}
		}

		public void Inizializza()
		{
			// The pool starts before the controller is notified, because the controller's Update
			// begins spawning once both notifications arrive.
			poolPomodori.Inizializza();
			controller.PoolInizializzato();
			pedanaDestra.Inizializza();
			pedanaSinistra.Inizializza();
		}

		public void PrendiDanno(Direzione direzione)
		{
			LanciaPomodoro(direzione);
			animatorBallerino.SetTrigger("colpito");
		}

		private void LanciaPomodoro(Direzione direzione)
		{
			GameObject verdura;
			Transform partenza;
			if (direzione == Direzione.Destra)
			{
				// A hit on the Destra side launches from the left start point, and the Sinistra
				// side launches from the right.
				partenza = puntoPartenzaPomodoroSinistra;
				verdura = poolPomodori.Instantiate(partenza.position, partenza.rotation);
			}
			else
			{
				partenza = puntoPartenzaPomodoroDestra;
				verdura = poolPomodori.Instantiate(partenza.position, partenza.rotation);
			}

			StartCoroutine(LanciaPomodoroCoroutine(verdura));
		}

		private System.Collections.IEnumerator LanciaPomodoroCoroutine(GameObject verdura)
		{
			verdura.SetActive(true);
			Vector3 posizionePartenza = verdura.transform.position;
			float timer = 0.0f;
			float rapporto;
			while (timer < 1.0f)
			{
				// The flight lasts 1 / velocitaPomodoro seconds, so a speed of 2 lands the tomato
				// in 0.5 s.
				timer += Time.deltaTime * velocitaPomodoro;
				rapporto = LorrariaFramework.Remap(timer, 0, 1, 1, 0);
				verdura.transform.position = puntoArrivoPomodoro.position * timer + posizionePartenza * rapporto;
				yield return null;
			}

			AudioManager.Instance.Play(suonoSberla);
			GenericTools.InstantiateFromList(controller.partiShockFurtivo, puntoArrivoPomodoro, -1.0f);
			// The tomato goes back to its pool only after the sound and shards play at the arrival
			// point.
			poolPomodori.Ricicla(verdura);
			yield return null;
		}
	}
}
