using UnityEngine;

namespace CalveNor.TalviDex.Camaleonti
{
	public class LibellulaCamaleonte : MonoBehaviour
	{
		public float velocita;

		public float raggio;

		public Transizione transizione;

		public ControllerCamaleonti controller;

		public Box areaMovimento;

		public Transform ombra;

		public Transform mesh;

		private float timerFrequenzaCPU;

		public bool isAttiva;

		private Vector3 posizioneWanted;

		[HideInInspector]
		public Vector2 direzioneMovimento;

		private void Start()
		{
			TornaAlCentro();
		}

		/// <summary>
		/// Una libellula nuova compare al centro della sua area, ferma e libera
		/// </summary>
		public void TornaAlCentro()
		{
			// The CPU target is reset too, so it does not fly back toward an old point.
			transform.position = posizioneWanted = areaMovimento.centro;
			direzioneMovimento = Vector2.zero;
			timerFrequenzaCPU = 0f;
			isAttiva = true;
			transizione.Appari();
		}

		/// <summary>
		/// Vola nella direzione del joystick, o verso i punti a caso della CPU quando la libellula è sua, dentro la sua area
		/// </summary>
		private void Update()
		{
			if (!isAttiva) return;
			// The CPU drives the dragonfly when Rosso is the chameleon.
			if (controller.CPU && controller.turnoCamaleonte == Giocatore.Rosso)
			{
				//Più è difficile, più spesso la CPU cambia il punto dove andare
				timerFrequenzaCPU += Time.deltaTime;
				// Lerps from y to x, so a higher difficulty picks a new target more often.
				if (timerFrequenzaCPU >= Mathf.Lerp(controller.intervalloFrequenzaCPULibellula.y, controller.intervalloFrequenzaCPULibellula.x, controller.difficoltaCalcolata))
				{
					timerFrequenzaCPU = 0f;
					posizioneWanted = areaMovimento.Random();
				}
				// Full speed while the target is at least 1 unit away, slowing as it gets closer.
				direzioneMovimento = Vector2.ClampMagnitude(posizioneWanted - transform.position, 1f);
			}
			// Clampa keeps every step inside the area.
			transform.position = areaMovimento.Clampa(transform.position + (Vector3)direzioneMovimento * velocita * Time.deltaTime);
		}

		/// <summary>
		/// Presa, la libellula resta sulla punta della lingua; la grafica guarda dove vola e l'ombra la segue
		/// </summary>
		private void LateUpdate()
		{
			// Once caught, the dragonfly stays on the tongue tip.
			if (!isAttiva) transform.position = controller.camaleonte.lingua.puntoFinale.position;
			// 0.01 is a length of 0.1. Below it the last heading is kept, so a still dragonfly
			// does not spin.
			if (direzioneMovimento.sqrMagnitude > 0.01f) mesh.rotation = Quaternion.LookRotation(Vector3.forward, direzioneMovimento);
			// The shadow follows in x and y but keeps its own z.
			ombra.position = new Vector3(transform.position.x, transform.position.y, ombra.position.z);
		}

		/// <summary>
		/// La direzione del joystick di chi fa la libellula
		/// </summary>
		public void OnMuovi(Vector2 direzione)
		{
			direzioneMovimento = direzione;
		}

		public LibellulaCamaleonte()
		{
		}
	}
}
