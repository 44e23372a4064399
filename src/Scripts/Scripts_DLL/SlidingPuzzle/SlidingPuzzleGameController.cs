/*
 * Sets up one sliding puzzle round and ends it. On Start it initializes the level and picks the
 * image list and board prefab by difficulty. It then instantiates the board and stores a random
 * image in ImageReference, which SlidingPuzzleLayoutOrganizer later slices into tiles. Awake
 * publishes the static Instance that the organizer and SlidingPuzzleShuffle call into, and hooks
 * EndGame to GameController.CongratulationsPopUp; the hook is removed on disable or destroy. The
 * move count lives in PlayerPrefs under "SlidingPuzzle": Inizializza resets it to 0 and AddPunto
 * raises it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using CalveNor.TalviDex.Solitaire;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace CalveNor.TalviDex.SlidingPuzzle
{
	[RequireComponent(typeof(AudioSource))]
	public class SlidingPuzzleGameController : ControllerLivello
	{
		public AudioSource audioSource;
		public AudioClip Slide;
		public AudioClip InvalidMove;
		public AudioClip winSFX;

		/// <summary>
		/// Assigned in Awake, so it is only valid after this component has awakened; the last
		/// instance to wake overwrites earlier ones.
		/// </summary>
		public static SlidingPuzzleGameController Instance { get; private set; }
		public Transform GameHolder { get; private set; }

		[SerializeField] public SpriteRenderer ImageReference;

		[SerializeField] private List<Sprite> EasyGameImages;
		[SerializeField] private List<Sprite> MediumGameImages;
		[SerializeField] private List<Sprite> HardGameImages;

		[SerializeField] private GameObject EasyGame;
		[SerializeField] private GameObject MediumGame;
		[SerializeField] private GameObject HardGame;

		public float moveSpeed;

		public GameObject GhostPiece;
		/// <summary>
		/// Holds the cell sprites from IM_GameManager that match the chosen image's orientation.
		/// </summary>
		public List<Sprite> Sprites;

		private Camera mainCamera;

		public SpriteRenderer winImage;
		public ParticleSystem[] winParticles;

		public GameObject finalImage;

		public GameObject InvisibleBarrier;

		private void Awake()
		{
			Instance = this;
			GameController.CongratulationsPopUp += EndGame;
		}

		private void OnDisable()
		{
			GameController.CongratulationsPopUp -= EndGame;
		}

		private void OnDestroy()
		{
			GameController.CongratulationsPopUp -= EndGame;
		}
		
		public override void Start()
		{
			base.Start();
			
			mainCamera = Camera.main;

			GameController.Instance.Inizializza();
			
			// Facile picks the easy set and Medio the medium set; any other difficulty value falls
			// through to the hard set.
			if (impostazioneDifficolta == Difficolta.Facile) InstantiateGame(EasyGameImages, EasyGame);
			else if (impostazioneDifficolta == Difficolta.Medio) InstantiateGame(MediumGameImages, MediumGame);
			else InstantiateGame(HardGameImages, HardGame);
		}

		public override void Inizializza()
		{
			base.Inizializza();
			// Resetting the stored count to 0 keeps AddPunto from continuing a count left over
			// from an earlier round.
			PlayerPrefs.SetInt("SlidingPuzzle", 0);
			controller.PuntoSingle(0, false);
		}

		private void InstantiateGame(List<Sprite> possibleImages, GameObject gamePrefab)
		{
			// Unity's integer Random.Range excludes the maximum, so index is 0 to Count-1; an
			// empty list still yields 0 and the indexing below throws.
			var index = UnityEngine.Random.Range(0, possibleImages.Count);
			// An image wider than tall, such as 1600x900, takes HorizonalCells; a square or taller
			// image takes VerticalCells.
			Sprites = possibleImages[index].rect.width > possibleImages[index].rect.height
							  ? IM_GameManager.Instance.HorizonalCells
							  : IM_GameManager.Instance.VerticalCells;

			var instance = Instantiate(gamePrefab);
			instance.transform.SetParent(transform);
			ImageReference.sprite = possibleImages[index];
			var children = instance.GetComponentsInChildren<SpriteRenderer>();
			
			// Only renderers named "Image" receive the picture; every other renderer is cleared to
			// null, leaving the tiles blank until the organizer assigns sliced sprites.
			foreach (var child in children)
				child.sprite = child.name == "Image" ? possibleImages[index] : null;
		}

		public void EndGame()
		{
			audioSource.PlayOneShot(winSFX);

			GameObject.Destroy(InvisibleBarrier);

			var i = Instantiate(finalImage.gameObject);
			i.transform.SetParent(transform);

			i.GetComponent<SpriteRenderer>().sprite = ImageReference.sprite;
			// Keeps the prefab's x and centres the image vertically at y = 0.
			i.transform.position = new Vector2(i.transform.position.x, 0);
			StartCoroutine(FadeInImage(3.0f, i.GetComponent<SpriteRenderer>()));
			// The 3-second delay matches the fade duration, so the win is reported as the image
			// finishes appearing.
			GameFinishedSingle(Models.GameFinishedState.SINGLE_WIN, false, 3.0f);
		}
		
		private IEnumerator FadeInImage(float time, SpriteRenderer image)
		{
			// The loop starts at 0.1, so with time = 3 the first frame shows alpha of about 0.033,
			// which rises by each frame's deltaTime / 3.
			for(float i = 0.1f; i < time; i += Time.deltaTime)
			{
				image.color = new Color(1f, 1f, 1f, Mathf.Lerp(0f, 1f, i / time));
				yield return null;
			}
		}
		
		public void AddPunto()
		{
			var value = PlayerPrefs.GetInt("SlidingPuzzle");
			// Pre-increment makes the stored and reported value the new count, so 4 becomes 5 in
			// both places.
			PlayerPrefs.SetInt("SlidingPuzzle", ++value);
			controller.PuntoSingle(value);
		}
	}
}
