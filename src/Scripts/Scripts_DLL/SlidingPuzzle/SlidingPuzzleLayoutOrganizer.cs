/*
 * Lays out the sliding-puzzle pieces at shuffled positions, gives each one a 100-pixel tile cut
 * from the reference image, flags which pieces sit at their original position, and hides the last
 * piece to leave the empty slot. Start runs this once and hooks the point event, which OnDisable
 * and OnDestroy unhook.
 */
using System;
using System.Collections.Generic;
using CalveNor.TalviDex.Solitaire;
using UnityEngine;

namespace CalveNor.TalviDex.SlidingPuzzle
{
	public class SlidingPuzzleLayoutOrganizer : MonoBehaviour
	{
		/// <summary>
		/// Set in Awake, so it only points at the most recently awakened organizer.
		/// </summary>
		public static SlidingPuzzleLayoutOrganizer Instance;
		
		[SerializeField] private Vector2 gameField;
		[SerializeField] private Vector2 spacing;
		[SerializeField] private List<GameObject> pieces;
		
		public List<Vector3> Allpositions;
		public Vector2 Spacing => spacing;
		
		[Range(.5f, 5)][Tooltip("Delay between shuffles.")]
		public float ShuffleDelay;
		
		[Range(.01f, 10)][Tooltip("How long the shuffle lasts.")]
		public float ShuffleTime;
		
		private void Awake() => Instance = this;

		private void OnDisable()
		{
			GameController.SendPoint -= SlidingPuzzleGameController.Instance.AddPunto;
		}
		
		private void OnDestroy()
		{
			GameController.SendPoint -= SlidingPuzzleGameController.Instance.AddPunto;
		}
		
		private void Start()
		{
			GameController.SendPoint += SlidingPuzzleGameController.Instance.AddPunto;
			Organize();
			
		}

		private void AddImageToButton()
		{
			// gameField.x is passed as rows and gameField.y as columns, so the slice count matches
			// the piece count.
			var sprites = SlicedImage(SlidingPuzzleGameController.Instance.ImageReference.sprite, (int) gameField.x, (int) gameField.y);

			var spriteRenderers = this.GetComponentsInChildren<SpriteRenderer>();
			
			// Each renderer's name has those letters trimmed from its start, and the remaining
			// digits are used as the index into the sliced sprites.
			foreach(var sprite in spriteRenderers)
				sprite.sprite = sprites[Int32.Parse(sprite.name.TrimStart('S', 'l', 'i', 'd', 'e', 'I', 'm', 'a', 'g', 'e'))];
		}
		
		public void Organize()
		{
			Shuffler shuffler = new Shuffler();
			List<Vector3> allpos = shuffler.Shuffle(gameField.x, gameField.y, spacing.x, spacing.y);
			
			Allpositions = allpos;

			// The nested loops only produce i from 0 to x*y-1, which assumes pieces holds at least
			// that many entries in the same order.
			for (int x = 0, i = 0; x < gameField.x; x++)
			{
				for (int y = 0; y < gameField.y; y++, i++)
				{
					pieces[i].transform.localPosition = allpos[i];
				}
			}
			
			AddImageToButton();
			PositionCheck();
			// The final piece becomes the empty slot.
			pieces[pieces.Count - 1].SetActive(false);
		}

		public void PositionCheck()
		{
			for (int x = 0, i = 0; x < gameField.x; x++)
			{
				for (int y = 0; y < gameField.y; y++, i++)
				{
					// The last piece always counts as in place, because it is the hidden empty
					// slot.
					if (i == pieces.Count - 1)
					{
						pieces[i].GetComponent<SlidingPuzzleButton>().isInPlace = true;
					}
					else
					{
						// This uses exact Vector3 equality with the piece's stored original
						// position.
						if (pieces[i].transform.localPosition == pieces[i].GetComponent<SlidingPuzzleButton>().OrijinalPos)
						{
							pieces[i].GetComponent<SlidingPuzzleButton>().isInPlace = true;
						}
						else
						{
							pieces[i].GetComponent<SlidingPuzzleButton>().isInPlace = false;
						}
					}
				}
			}
		}

		private List<Sprite> SlicedImage(Sprite image, int rows, int columns)
		{
			var finalSprites = new List<Sprite>();

			for (int r = 0, k = 0; r < rows; r++)
			{
				for (int c = 0; c < columns; c++, k++)
				{
					// r moves right and c moves down from the top. For columns=3 and r=1, c=0, the
					// tile rect starts at (x+100, y+200), with k=3.
					var sprite = Sprite.Create(image.texture, 
						new Rect(image.rect.x + r*100f, image.rect.y + (columns - 1 - c)*100f, 100f, 100f),
						new Vector2(0.5f, 0.5f),
						100f, System.UInt32.MaxValue, SpriteMeshType.FullRect);

					finalSprites.Add(sprite);
				}
				
			}
			return finalSprites;
		}
	}
}
