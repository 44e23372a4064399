using System.Collections;
using UnityEngine;

namespace CalveNor.TalviDex.Camaleonti
{
	public class ControllerCamaleonti : ControllerLivello
	{
		public int tentativiMassimi;

		public int vitaIniziale;

		public Vector2 intervalloFrequenzaCPU;

		public Vector2 intervalloFrequenzaCPULibellula;

		public Vector2 intervalloPrecisioneCPU;

		public int turno;

		public Giocatore turnoCamaleonte;

		public Camaleonte camaleonte;

		public LibellulaCamaleonte libellulaCamaleonte;

		public Transform telecamera;

		public JoystickMobile joystickRosso;

		public JoystickMobile joystickBlu;

		[SerializeField]
		private bool inspector_bottone_19;

		private bool isCambiandoTurno;

		public override void Start()
		{
		}

		public override void Inizializza()
		{
		}

		private IEnumerator CoroutineInizializza()
		{
			return null;
		}

		public void CambiaTurno()
		{
		}

		public void ColpoMancato()
		{
		}

		public void PrendiLibellula()
		{
		}

		private JoystickMobile PrendiJoystick()
		{
			return null;
		}

		private IEnumerator CoroutineCambiaTurno()
		{
			return null;
		}

		public ControllerCamaleonti()
		{
		}
	}
}
