using System.Collections;
using System.Linq;
using CalveNor.TalviDex.Solitaire;
using UnityEngine;

namespace CalveNor.TalviDex.SlidingPuzzle
{
	/// <summary>
	/// Un tassello del puzzle: ricorda la sua posizione originale e se ci sta. Toccato (il suo collider riceve il tocco),
	/// se è accanto allo spazio vuoto (il tassello con il tag "Blank") vi scivola ed è una mossa del giocatore.
	/// </summary>
	public class SlidingPuzzleButton : MonoBehaviour
	{
		public bool isInPlace;
		public Vector3 OrijinalPos;

		private bool inMovimento;

		private void Awake() => OrijinalPos = transform.localPosition;

		private Transform Vuoto => transform.parent.Cast<Transform>().First(t => t.CompareTag("Blank"));

		/// <summary>
		/// A un passo della griglia dallo spazio vuoto, sulla stessa riga o colonna
		/// </summary>
		private bool AccantoAlVuoto()
		{
			var passo = SlidingPuzzleLayoutOrganizer.Instance.Spacing;
			var distanza = Vuoto.localPosition - transform.localPosition;
			return Mathf.Approximately(Mathf.Abs(distanza.x) / passo.x + Mathf.Abs(distanza.y) / passo.y, 1f);
		}

		private void OnMouseDown()
		{
			var gioco = SlidingPuzzleGameController.Instance;
			if (!gioco.canTap || inMovimento) return;
			if (!AccantoAlVuoto())
			{
				gioco.audioSource.PlayOneShot(gioco.InvalidMove);
				return;
			}
			gioco.audioSource.PlayOneShot(gioco.Slide);
			StartCoroutine(Mossa());
		}

		/// <summary>
		/// La mossa del giocatore: arrivato il tassello, il GameController conta il punto e vede se il puzzle è risolto
		/// </summary>
		private IEnumerator Mossa()
		{
			MoveToBlankSpace();
			yield return new WaitWhile(() => inMovimento);
			GameController.Instance.Mossa(SlidingPuzzleLayoutOrganizer.Instance.GetComponentsInChildren<SlidingPuzzleButton>(true).All(b => b.isInPlace));
		}

		/// <summary>
		/// Se è accanto allo spazio vuoto gli cede il suo posto e vi scivola a moveSpeed; arrivato, aggiorna chi è al suo posto
		/// </summary>
		public void MoveToBlankSpace()
		{
			if (inMovimento || !AccantoAlVuoto()) return;
			var vuoto = Vuoto;
			var destinazione = vuoto.localPosition;
			vuoto.localPosition = transform.localPosition;
			StartCoroutine(Scivola(destinazione));
		}

		private IEnumerator Scivola(Vector3 destinazione)
		{
			inMovimento = true;
			while (transform.localPosition != destinazione)
			{
				transform.localPosition = Vector3.MoveTowards(transform.localPosition, destinazione,
					SlidingPuzzleGameController.Instance.moveSpeed * Time.deltaTime);
				yield return null;
			}
			inMovimento = false;
			SlidingPuzzleLayoutOrganizer.Instance.PositionCheck();
		}
	}
}
