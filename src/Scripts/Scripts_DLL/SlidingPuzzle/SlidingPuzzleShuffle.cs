/*
 * Scrambles the board at start by making real moves. Shuffle starts a timer coroutine that runs
 * ShufflePieces and sets stopShuffle after ShuffleTime. Every ShuffleDelay seconds, SendRaycast
 * probes a random cell from layoutOrganizer.Allpositions. If it hits a non-blank button that is
 * not one of the last two moved, it slides that button into the blank space, plays the slide sound
 * and adds a point.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Random = System.Random;

namespace CalveNor.TalviDex.SlidingPuzzle
{
	public class SlidingPuzzleShuffle : MonoBehaviour
	{
		private SlidingPuzzleButton button;
		private RaycastHit2D hit;
		private Vector3 direction;
		private SlidingPuzzleButton[] LastButtons;
		
		private bool stopShuffle;
		
		public SlidingPuzzleLayoutOrganizer layoutOrganizer;
		
		/// <summary>
		/// These local values, 1 and 1.5 seconds, are used instead of the organizer's ShuffleDelay
		/// and ShuffleTime.
		/// </summary>
		private float ShuffleDelay = 1f;
		private float ShuffleTime = 1.5f;

		private void Start()
		{
			LastButtons = new SlidingPuzzleButton[2];

			Shuffle();
		}

		public void Shuffle()
		{
			StartCoroutine(StopShufflePieces());
		}

		private IEnumerator ShufflePieces()
		{
			// The flag is checked only before each wait. With 1 and 1.5 seconds, moves happen at t
			// = 1 and t = 2, and the loop exits at t = 2, after the flag was set at t = 1.5.
			while (true)
			{
				if(stopShuffle)
					yield break;

				yield return new WaitForSeconds(ShuffleDelay);
				SendRaycast();
			}
		}
		
		/// <summary>
		/// Slides a two-entry window: [a, b] plus c gives [b, c].
		/// </summary>
		private void InsertIntoLastButtons(SlidingPuzzleButton button)
		{
			var temp = LastButtons[1];
			
			LastButtons[0] = temp;
			LastButtons[1] = button;
		}

		private bool CheckIfInLastButtons(SlidingPuzzleButton button)
		{
			return Enumerable.Contains(LastButtons, button);
		}

		private void SendRaycast()
		{
			var casella = UnityEngine.Random.Range(0, layoutOrganizer.Allpositions.Count);
			var x = layoutOrganizer.Allpositions[casella].x;
			var y = layoutOrganizer.Allpositions[casella].y;

			// A zero-direction ray returns every collider overlapping that point.
			var hit = Physics2D.RaycastAll(new Vector2(x, y), Vector2.zero);
			if(hit == null)
				return;
			
			foreach (var h in hit)
			{
				if (h.collider.gameObject.tag.Equals("Blank"))
					continue;

				button = h.collider.GetComponent<SlidingPuzzleButton>();
				break;
			}

			// Skipping the two most recent movers keeps a piece from sliding straight back and
			// undoing the shuffle.
			if (CheckIfInLastButtons(button))
				return;
						
			if(button == null)
				return;

			SlidingPuzzleGameController.Instance.audioSource.PlayOneShot(SlidingPuzzleGameController.Instance.Slide);
			
			InsertIntoLastButtons(button);
			
			button.MoveToBlankSpace();

			SlidingPuzzleGameController.Instance.AddPunto();
		}

		private IEnumerator StopShufflePieces()
		{
			stopShuffle = false;
			StartCoroutine(ShufflePieces());
			
			yield return new WaitForSeconds(ShuffleTime);
			stopShuffle = true;
		}
	}
}
