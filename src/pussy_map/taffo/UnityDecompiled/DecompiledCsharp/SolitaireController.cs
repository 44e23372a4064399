using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
namespace CalveNor.TalviDex.Solitaire
{
	public class SolitaireController : ControllerLivello
	{
		public static SolitaireController instance;
		public Camera myCamera;
		public GameObject cardPrefab;
		[SerializeField]
		private BigPile bigPile;
		public GamePile[] gamePiles;
		public TargetPile[] targetPiles;
		public Sprite[] numberSprites;
		public Sprite[] suitSprites;
		public GameObject winParticle;
		public float verticalDistance;
		public float hiddenDistance;
		public Vector2 targetPileDistance;
		public float verticalOffset;
		public float horizontalDistance;
		public Color redColor;
		public Color blackColor;
		public float moveDuration;
		public float bigPileDuration;
		public float bigPileReturnDuration;
		public AnimationCurve accelerationCurve;
		public float winAnimationDelay;
		public int reachGamePile;
		public int reachTargetPile;
		public int revealCard;
		public int[] resetBigPile;
		public int score;
		public AudioClip moveCardSound;
		public AudioClip flipCardSound;
		public AudioClip moveToTargetSound;
		public AudioClip returnToBigPileSound;
		public AudioClip winGameSound;
		public float[] pitches;
		public Dictionary<CardInfo, Card> cardObjects;
		public bool isEnding;
		private void Awake()
		{
		}
		private void OnDestroy()
		{
		}
		public override void Start()
		{
		}
		public override void Inizializza()
		{
		}
		private void Update()
		{
		}
		public void InitCards()
		{
		}
		private IEnumerator InitCardsRoutine()
		{
            return null;
		}
		public Card Instantiate(CardInfo info, Transform parent)
		{
            return null;
		}
		public Card GetCard(CardInfo info)
		{
			return null;
		}
		public void Destroy(CardInfo info, bool onlyReference = false)
		{
		}
		public void AddToScore(int value)
		{
		}
		public void UpdateBigPile()
		{
		}
		public TargetPile GetPossibleTargetPile(CardInfo info)
		{
			return null;
		}
		public Action<List<Card>> GetFirstAvailablePosition(Card origin, HashSet<CardInfo> excluded)
		{
			return null;
		}
		public Pile GetAvailablePile(Card card, bool draggingMultipleCards = false)
		{
			return null;
		}
		public void ResetHighlight()
		{
		}
		public void UpdateUnrevealedCards()
		{
		}
		public void TryEndAnimation()
		{
		}
		private IEnumerator EndAnimationRoutine()
		{
            return null;
		}
	}
}
