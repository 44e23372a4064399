using UnityEngine;
using UnityEngine.UI;

namespace CalveNor.TalviDex.PopIt
{
	public class PopItButton : MonoBehaviour
	{
		public PopItLine parentLine;
		public int index;
		public Toggle toggle;
		public GameObject Barrier;
		public ushort poppedTurn;
		public ParticleSystem popParticle;
		public ParticleSystem undoParticle;
		private bool vibrating;
		public GameObject FrameSelected;
		public GameObject ButtonUp;
		public GameObject ButtonDown;
		private bool isOn;

		/// <summary>
		/// Se la bolla si può scoppiare in questo turno: no per le righe diverse da quella in cui si è cominciato
		/// </summary>
		public bool settableFlag;

		private void Start()
		{
			// La bolla parte gonfia
			isOn = toggle.isOn;
			ButtonUp.SetActive(!isOn);
			ButtonDown.SetActive(isOn);
		}

		/// <summary>
		/// Scoppia la bolla, se si può: da quel momento nel turno si scoppia solo nella sua riga; chi scoppia l'ultima perde
		/// </summary>
		public void Pop()
		{
			PopItGameController gioco = PopItGameController.Instance;
			// An already popped bubble is ignored. Pop does not check canTap or interactable, so a
			// direct call skips the OnClick gate.
			if (toggle.isOn || !settableFlag || !gioco.canStartPopping)
			{
				return;
			}
			toggle.isOn = isOn = true;
			// This records the turn in which the bubble was popped.
			poppedTurn = gioco.currentTurn;
			ButtonUp.SetActive(false);
			ButtonDown.SetActive(true);
			popParticle.Play();
			foreach (PopItLine line in gioco.lines)
			{
				if (line != parentLine)
				{
					line.buttons.ForEach(button => button.settableFlag = false);
				}
			}
			// This runs after the bubble is popped, so the last bubble counts toward the full
			// board.
			if (gioco.lines.TrueForAll(line => line.buttons.TrueForAll(button => button.toggle.isOn)))
			{
				gioco.EndGame();
			}
		}

		/// <summary>
		/// Il tocco di un giocatore: vale se la riga è attiva (non nel turno della CPU) e la partita non è finita
		/// </summary>
		public void OnClick()
		{
			if (toggle.interactable && PopItGameController.Instance.canTap)
			{
				Pop();
			}
		}
	}
}
