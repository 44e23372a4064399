using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace CalveNor.TalviDex.PopIt
{
	/// <summary>
	/// La CPU del Pop It, il Blu: al suo turno guarda quante bolle restano in ogni riga, sceglie secondo la difficoltà la riga
	/// e quante scoppiarne, le scoppia una ogni ButtonPressTime e passa il turno
	/// </summary>
	public class PopitGameAI : MonoBehaviour
	{
		private void LateUpdate()
		{
			// Il tempo che manca alla prossima bolla
			if (ButtonPressDelay > 0f)
			{
				ButtonPressDelay -= Time.deltaTime;
			}
		}

		public void RunAI()
		{
			StartCoroutine(MakeATurn());
		}

		private void CheckLists()
		{
			// Le righe secondo le bolle che vi restano: tre o più, due, una
			MoreThanThreeButtonsInARow = new List<List<PopItButton>>();
			TwoButtonsInARow = new List<List<PopItButton>>();
			OneButtonInARow = new List<PopItButton>();
			foreach (PopItLine line in PopItGameController.Instance.lines)
			{
				// Only unpopped bubbles are kept, so Count is what remains in the row.
				List<PopItButton> rimaste = line.buttons.FindAll(button => !button.toggle.isOn);
				if (rimaste.Count >= 3)
				{
					MoreThanThreeButtonsInARow.Add(rimaste);
				}
				else if (rimaste.Count == 2)
				{
					TwoButtonsInARow.Add(rimaste);
				}
				else if (rimaste.Count == 1)
				{
					OneButtonInARow.Add(rimaste[0]);
				}
			}
		}

		private void AddDinamicList()
		{
			// Tutte le bolle che restano
			DinamicButtonsList = MoreThanThreeButtonsInARow.Concat(TwoButtonsInARow).SelectMany(riga => riga).Concat(OneButtonInARow).ToList();
		}

		private IEnumerator MakeATurn()
		{
			// Aspetta il turno del Blu; intanto le righe non si toccano
			PopItGameController gioco = PopItGameController.Instance;
			yield return new WaitUntil(() => gioco.vinto || gioco.canStartPopping && gioco.currentPlayer == PopItGameController.CurrentPlayer.blue);
			if (gioco.vinto)
			{
				yield break;
			}
			gioco.lines.ForEach(line => line.DisableLine());
			// The first pop waits a full ButtonPressTime. Easy and hard spend this wait before
			// choosing.
			ButtonPressDelay = ButtonPressTime;
			CheckLists();
			AddDinamicList();
			// La scelta resta in DinamicButtonsList: le bolle da scoppiare
			if (gioco.impostazioneDifficolta == Difficolta.Facile)
			{
				yield return EasyAI();
			}
			else if (gioco.impostazioneDifficolta == Difficolta.Medio)
			{
				MediumAI();
			}
			else
			{
				yield return HardAI();
			}
			foreach (PopItButton button in DinamicButtonsList)
			{
				yield return new WaitWhile(() => ButtonPressDelay > 0f);
				button.Pop();
				ButtonPressDelay = ButtonPressTime;
			}
			// This waits after the last pop too, before the lines are enabled again.
			yield return new WaitWhile(() => ButtonPressDelay > 0f);
			FinishTurn();
		}

		private IEnumerator EasyAI()
		{
			// Facile: ci pensa, poi una bolla a caso e a caso quante della sua riga
			yield return new WaitWhile(() => ButtonPressDelay > 0f);
			// The bubble is picked from the flat list, so a row's chance grows with the bubbles it
			// still has.
			List<PopItButton> riga = DinamicButtonsList[Random.Range(0, DinamicButtonsList.Count)].parentLine.buttons.FindAll(button => !button.toggle.isOn);
			// The integer Random.Range excludes its upper bound, so this pops 1 up to all
			// remaining.
			DinamicButtonsList = riga.GetRange(0, Random.Range(1, riga.Count + 1));
		}

		private void MediumAI()
		{
			// Medio: a caso finché più righe hanno due bolle o più; poi lascia all'altro un numero dispari di righe da una bolla
			List<List<PopItButton>> grandi = MoreThanThreeButtonsInARow.Concat(TwoButtonsInARow).ToList();
			if (grandi.Count > 1)
			{
				List<PopItButton> riga = DinamicButtonsList[Random.Range(0, DinamicButtonsList.Count)].parentLine.buttons.FindAll(button => !button.toggle.isOn);
				DinamicButtonsList = riga.GetRange(0, Random.Range(1, riga.Count + 1));
			}
			else if (grandi.Count == 1)
			{
				// With an odd number of single rows the whole big row is popped. Otherwise one
				// bubble is left, making the singles odd. With 2 singles and a row of 4, three are
				// popped, leaving 3 singles.
				DinamicButtonsList = grandi[0].GetRange(0, OneButtonInARow.Count % 2 == 1 ? grandi[0].Count : grandi[0].Count - 1);
			}
			else
			{
				DinamicButtonsList = OneButtonInARow.GetRange(0, 1);
			}
		}

		private IEnumerator HardAI()
		{
			// Difficile: con più righe da due bolle o più lascia righe il cui xor è zero (se già lo è, scoppia una bolla); poi come il medio
			yield return new WaitWhile(() => ButtonPressDelay > 0f);
			List<List<PopItButton>> righe = MoreThanThreeButtonsInARow.Concat(TwoButtonsInARow).ToList();
			if (righe.Count < 2)
			{
				MediumAI();
				yield break;
			}
			righe.AddRange(OneButtonInARow.Select(button => new List<PopItButton> { button }));
			int xor = righe.Aggregate(0, (valore, riga) => valore ^ riga.Count);
			// Rows with this count are reduced to count ^ xor, leaving a zero xor. With rows 3, 4
			// and 5 the xor is 2; the 3-row gives 1, so two bubbles are popped and 1, 4, 5 xor to
			// zero.
			List<PopItButton> scelta = righe.Find(riga => (riga.Count ^ xor) < riga.Count);
			// No row qualifies only when the xor is already zero, so one bubble from a random row
			// is popped.
			DinamicButtonsList = scelta == null ? righe[Random.Range(0, righe.Count)].GetRange(0, 1) : scelta.GetRange(0, scelta.Count - (scelta.Count ^ xor));
		}

		private void FinishTurn()
		{
			// Riattiva le righe e, se la partita non è finita, passa il turno e aspetta il prossimo
			PopItGameController gioco = PopItGameController.Instance;
			gioco.lines.ForEach(line => line.EnableLine());
			if (!gioco.vinto)
			{
				gioco.NewTurn();
				// This starts a new coroutine that waits until blue's next turn.
				RunAI();
			}
		}

		[SerializeField]
		private List<List<PopItButton>> MoreThanThreeButtonsInARow;

		[SerializeField]
		private List<List<PopItButton>> TwoButtonsInARow;

		[SerializeField]
		private List<PopItButton> OneButtonInARow;

		private float ButtonPressDelay;

		[SerializeField]
		private float ButtonPressTime;

		private List<PopItButton> DinamicButtonsList;
	}
}
