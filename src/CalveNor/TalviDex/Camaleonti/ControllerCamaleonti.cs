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

		public float tempoLingua;

		public Vector2 tempoRidotto;

		public float timerIngoio;

		[HideInInspector]
		public float delaySchiocciata;

		[HideInInspector]
		public bool isColpito;

		[HideInInspector]
		public Coroutine cowritingSbagliato;

		[SerializeField]
		private bool inspector_bottone_19;

		private bool isCambiandoTurno;

		public override void Start()
		{
			//La libellula vola con il joystick di chi la guida
			joystickRosso.eventoOnKeep.AddListener(libellulaCamaleonte.OnMuovi);
			joystickBlu.eventoOnKeep.AddListener(libellulaCamaleonte.OnMuovi);
			base.Start();
		}

		/// <summary>
		/// Si gioca a vite: ognuno parte con vitaIniziale e ne perde una quando la sua libellula è presa
		/// o quando il suo camaleonte finisce i tentativi; chi resta senza vite perde
		/// </summary>
		public override void Inizializza()
		{
			base.Inizializza();
			// The scores hold lives, not points.
			punteggioRosso = punteggioBlu = vitaIniziale;
			controller.Punto(Giocatore.Rosso, punteggioRosso, false);
			controller.Punto(Giocatore.Blu, punteggioBlu, false);
			StartCoroutine(CoroutineInizializza());
		}

		private IEnumerator CoroutineInizializza()
		{
			//Il primo cambio di turno dà il camaleonte al Rosso
			turno = 0;
			// Blu is set here because CoroutineCambiaTurno flips it, so the first turn goes to
			// Rosso and turno becomes 1.
			turnoCamaleonte = Giocatore.Blu;
			yield return CoroutineCambiaTurno();
		}

		public void CambiaTurno()
		{
			// This keeps turn changes from overlapping, and none start once the match is won.
			if (isCambiandoTurno || vinto) return;
			StartCoroutine(CoroutineCambiaTurno());
		}

		/// <summary>
		/// La lingua è tornata vuota: il camaleonte riprova finché ha tentativi, poi il suo giocatore perde una vita e il turno passa
		/// </summary>
		public void ColpoMancato()
		{
			if (vinto) return;
			// tentativi counts this turn's shots. With tentativiMassimi 3, only the third miss
			// costs a life.
			if (camaleonte.tentativi < tentativiMassimi)
			{
				camaleonte.canLick = true;
				return;
			}
			// The turn passes only when the call returns false.
			if (!DiminuisciPunteggioGiocatore(turnoCamaleonte, 1, true)) CambiaTurno();
		}

		/// <summary>
		/// La libellula è stata ingoiata: il suo giocatore perde una vita e il turno passa
		/// </summary>
		public void PrendiLibellula()
		{
			libellulaCamaleonte.transizione.Scompari();
			// The life is lost by the dragonfly's player, the opponent of the chameleon.
			if (!DiminuisciPunteggioGiocatore(turnoCamaleonte.Inverso(), 1, true)) CambiaTurno();
		}

		/// <summary>
		/// La lingua tirata torna senza la libellula: finito di ritirarla il colpo è mancato
		/// </summary>
		public IEnumerator ChiudeQuandoNonCattura()
		{
			// The duration is read when the coroutine starts, which is when the tongue starts
			// back.
			yield return new WaitForSeconds(camaleonte.lingua.duration);
			ColpoMancato();
		}

		/// <summary>
		/// Il joystick di chi fa la libellula, l'avversario del camaleonte
		/// </summary>
		private JoystickMobile PrendiJoystick()
		{
			return turnoCamaleonte == Giocatore.Rosso ? joystickBlu : joystickRosso;
		}

		/// <summary>
		/// I giocatori si scambiano i ruoli: il camaleonte prende il colore del suo giocatore con i tentativi da capo,
		/// la libellula torna al centro e solo il suo giocatore ha il joystick (nessuno se la libellula è della CPU)
		/// </summary>
		private IEnumerator CoroutineCambiaTurno()
		{
			isCambiandoTurno = true;
			// Licking is blocked before the wait, so no shot starts during the switch.
			camaleonte.canLick = false;
			yield return null;
			turno++;
			turnoCamaleonte = turnoCamaleonte.Inverso();
			controller.Turno(turnoCamaleonte);
			camaleonte.tentativi = 0;
			camaleonte.scriptColoraParti.Colora(turnoCamaleonte);
			JoystickMobile joystick = PrendiJoystick();
			joystickRosso.DisattivaCompletamente();
			joystickBlu.DisattivaCompletamente();
			// With the CPU on, Blu is the CPU, so only Rosso's joystick is ever turned on. When
			// the dragonfly is Blu's, no joystick is shown.
			if (!CPU || joystick == joystickRosso)
			{
				joystick.AttivaCompletamente();
				joystick.Appari();
			}
			libellulaCamaleonte.TornaAlCentro();
			canTap = true;
			camaleonte.canLick = true;
			isCambiandoTurno = false;
		}

		public ControllerCamaleonti()
		{
		}
	}
}
