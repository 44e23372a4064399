using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using CalveNor.TalviDex.Models;
using UnityEngine;
using UnityEngine.EventSystems;
namespace CalveNor.TalviDex.Solitaire
{
	/// <summary>
	/// Runs a game of solitaire: it deals 52 cards, lets the player drag cards and scores moves.
	/// Once the big pile is empty and every column's whole stack is takeable, it sends all cards up
	/// to the foundations.
	/// </summary>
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
		// A flip of the big pile is running
		public bool actionLock;
		// The player can move the cards
		public static bool isMyTurn => instance != null && instance.canTap && !instance.actionLock && !instance.isEnding;
		private void Awake()
		{
			instance = this;
			cardObjects = new Dictionary<CardInfo, Card>();
		}
		private void OnDestroy()
		{
			instance = null;
		}
		public override void Start()
		{
			base.Start();
		}
		public override void Inizializza()
		{
			base.Inizializza();
			score = 0;
			controller.PuntoSingle(score, false);
			InitCards();
		}
		private void Update()
		{
			if (!isMyTurn)
			{
				return;
			}
			// A release clears the highlights whether or not a new press follows in the same
			// frame.
			if (Input.GetMouseButtonUp(0))
			{
				ResetHighlight();
			}
			if (!Input.GetMouseButtonDown(0))
			{
				return;
			}
			// The top card under the finger among the ones its pile lets take: it is dragged, the piles that take it light up
			Card card = Physics2D.OverlapPointAll(myCamera.ScreenToWorldPoint(Input.mousePosition))
				.Select(hit => hit.GetComponent<Card>())
				.Where(hit => hit != null && hit.currentPile != null && hit.currentPile.cards.Contains(hit))
				.OrderByDescending(hit => hit.frontSprite.sortingOrder).FirstOrDefault();
			if (card == null)
			{
				return;
			}
			foreach (Pile pile in gamePiles.Concat<Pile>(targetPiles))
			{
				pile.Highlight(pile.CanPlaceHere(card.info));
			}
			card.OnClick();
		}
		public void InitCards()
		{
			StartCoroutine(InitCardsRoutine());
		}
		private IEnumerator InitCardsRoutine()
		{
			// A new deal first destroys every card of the last one. ToList copies the keys because
			// Destroy removes entries from cardObjects.
			foreach (CardInfo info in cardObjects.Keys.ToList())
			{
				Destroy(info);
			}
			List<CardInfo> deck = new List<CardInfo>();
			for (int i = 0; i < 52; i++)
			{
				// Inserting each card at a random index from 0 to Count shuffles the deck. i % 13
				// + 1 is the number and i / 13 the suit, e.g. i = 27 gives number 2 of suit 2.
				deck.Insert(UnityEngine.Random.Range(0, deck.Count + 1), new CardInfo { number = i % 13 + 1, suit = (Suit)(i / 13) });
			}
			// Each column a card more than the one before, its last card face up
			for (int i = 0; i < gamePiles.Length; i++)
			{
				// Column i takes the next i + 1 cards from the front, e.g. seven columns use 28
				// and leave 24 for the big pile.
				List<CardInfo> pileCards = deck.GetRange(0, i + 1);
				deck.RemoveRange(0, i + 1);
				pileCards.ForEach(info => Instantiate(info, gamePiles[i].transform));
				// pileCards[i] is the last of the column's i + 1 cards, and only it is dealt face
				// up.
				GetCard(pileCards[i]).Reveal(false);
				gamePiles[i].Setup(pileCards);
				SortCards();
				// Yielding a frame between columns lays them out one at a time.
				yield return null;
			}
			foreach (TargetPile pile in targetPiles)
			{
				pile.Setup(new List<CardInfo>());
			}
			deck.ForEach(info => Instantiate(info, bigPile.transform));
			bigPile.Setup(deck);
		}
		public Card Instantiate(CardInfo info, Transform parent)
		{
			Card card = Instantiate(cardPrefab, bigPile.transform.position, Quaternion.identity, parent).GetComponent<Card>();
			// The name is the suit's first letter followed by the number, e.g. C12 for a clubs
			// twelve.
			card.name = info.suit.ToString().Substring(0, 1) + info.number;
			// number - 1 indexes numberSprites, so it needs one sprite per number from 1 to 13.
			card.numberSprite.sprite = numberSprites[info.number - 1];
			card.suitSmall.sprite = card.suitCenter.sprite = suitSprites[(int)info.suit];
			// Suits opposite to clubs are red and the rest are black.
			card.numberSprite.color = card.suitSmall.color = card.suitCenter.color = Card.OppositeSuit(info.suit, Suit.CLUBS) ? redColor : blackColor;
			card.SetValues(info, false, null);
			card.Hide(false);
			// A new card cannot be hit until SortCards lays it on a column or foundation and turns
			// its collider on.
			card.boxCollider2D.enabled = false;
			cardObjects[info] = card;
			return card;
		}
		public Card GetCard(CardInfo info)
		{
			return cardObjects[info];
		}
		/// <summary>
		/// onlyReference drops the map entry and leaves the card object alive.
		/// </summary>
		public void Destroy(CardInfo info, bool onlyReference = false)
		{
			if (!onlyReference)
			{
				Destroy(cardObjects[info].gameObject);
			}
			cardObjects.Remove(info);
		}
		public void AddToScore(int value)
		{
			// The score never goes below 0, e.g. 5 plus -20 gives 0.
			score = Mathf.Max(0, score + value);
			controller.PuntoSingle(score);
		}
		public void UpdateBigPile()
		{
			bigPile.Setup();
		}
		public TargetPile GetPossibleTargetPile(CardInfo info)
		{
			return targetPiles.FirstOrDefault(pile => pile.CanPlaceHere(info));
		}
		public Action<List<Card>> GetFirstAvailablePosition(Card origin, HashSet<CardInfo> excluded)
		{
			// The foundation where the card goes up, unless the card is left out
			TargetPile pile = origin == null || excluded.Contains(origin.info) ? null : GetPossibleTargetPile(origin.info);
			// Null when no foundation takes the card, so the caller moves on to the next column.
			return pile != null ? pile.Insert : null;
		}
		public Pile GetAvailablePile(Card card, bool draggingMultipleCards = false)
		{
			// Up to its foundation first (a card alone), else onto the first other column that takes it
			Pile pile = draggingMultipleCards ? null : GetPossibleTargetPile(card.info);
			return pile ?? gamePiles.FirstOrDefault(gamePile => gamePile != card.currentPile && gamePile.CanPlaceHere(card.info));
		}
		public void ResetHighlight()
		{
			foreach (Pile pile in gamePiles.Concat<Pile>(targetPiles))
			{
				pile.Highlight(false);
			}
		}
		public void UpdateUnrevealedCards()
		{
			foreach (GamePile pile in gamePiles)
			{
				pile.TryRevealPileEnd();
			}
		}
		public void TryEndAnimation()
		{
			// Nothing left to turn: the cards go up by themselves
			if (isEnding || bigPile.indexStack.Count > 0 || gamePiles.Any(pile => pile.cards.Count < pile.indexStack.Count))
			{
				return;
			}
			// isEnding is set first, so a second call returns at once and isMyTurn blocks input
			// during the routine.
			isEnding = true;
			StartCoroutine(EndAnimationRoutine());
		}
		private IEnumerator EndAnimationRoutine()
		{
			HashSet<CardInfo> sent = new HashSet<CardInfo>();
			// Runs until the foundations hold every card in cardObjects. Each round moves at most
			// one card: the top card of the first column that has a foundation for it.
			for (int i = 0; targetPiles.Sum(pile => pile.indexStack.Count) < cardObjects.Count; i++)
			{
				foreach (GamePile pile in gamePiles)
				{
					Card card = pile.CurrentCard;
					Action<List<Card>> insert = GetFirstAvailablePosition(card, sent);
					if (insert != null)
					{
						// A card already sent is never offered again.
						sent.Add(card.info);
						AddToScore(reachTargetPile);
						insert(pile.Grab(card.info));
						break;
					}
				}
				// The wait follows accelerationCurve over the share of rounds, e.g. round 26 of 52
				// waits moveDuration × curve(0.5).
				yield return new WaitForSeconds(moveDuration * accelerationCurve.Evaluate(i / (float)cardObjects.Count));
			}
			AudioManager.Instance.Play(winGameSound);
			winParticle.SetActive(true);
			yield return new WaitForSeconds(winAnimationDelay);
			GameFinishedSingle(GameFinishedState.SINGLE_WIN, false);
		}
		/// <summary>
		/// Lays the cards of the columns and foundations where they lie: a column down its cards, a foundation on its top.
		/// </summary>
		public static void SortCards()
		{
			foreach (Pile pile in instance.gamePiles.Concat<Pile>(instance.targetPiles))
			{
				pile.UpdateValue();
				float offset = 0;
				// Each deeper card sorts 4 above the one before, e.g. the third card of a column
				// gets GAMEPILE + 8.
				for (int i = 0; i < pile.indexStack.Count; i++)
				{
					Card card = instance.GetCard(pile.indexStack[i]);
					card.transform.position = pile.transform.position + Vector3.down * offset;
					card.SetSortingLayer((pile.IsGamePile() ? Card.GAMEPILE : Card.TARGETPILE) + i * 4);
					card.boxCollider2D.enabled = true;
					card.locked = false;
					if (pile.IsGamePile())
					{
						// Face-down cards are spaced by hiddenDistance and face-up ones by
						// verticalDistance. A foundation stacks every card on the same spot.
						offset += card.isRevealed ? instance.verticalDistance : instance.hiddenDistance;
					}
				}
			}
		}
		/// <summary>
		/// A card that was dragged lies on the pile: points when it reaches a foundation or comes down from the big pile.
		/// </summary>
		public static void RequestDoingMove(Card card, Pile pile)
		{
			if (pile != card.currentPile)
			{
				// Reaching a foundation scores reachTargetPile, and coming from the big pile to a
				// column scores reachGamePile. Any other move, or a drop back on the same pile,
				// scores nothing.
				instance.AddToScore(pile.IsTargetPile() ? instance.reachTargetPile : card.currentPile.IsBigPile() ? instance.reachGamePile : 0);
			}
			pile.Insert(new List<Card> { card });
		}
		public static void RequestCheckForWin()
		{
			instance.UpdateUnrevealedCards();
			instance.TryEndAnimation();
		}
		public bool RequestLock()
		{
			if (!isMyTurn)
			{
				return false;
			}
			// While actionLock is set isMyTurn is false, so a second request fails until
			// UnlockBig.
			actionLock = true;
			return true;
		}
		/// <summary>
		/// A tap on the big pile turns its next card; with none left, the turned ones go back to be turned again.
		/// </summary>
		public void Flip(BigPile big)
		{
			// index counts down to 0 as the cards are turned; at 0 every card has been shown.
			if (big.index > 0)
			{
				big.index--;
				AudioManager.Instance.Play(flipCardSound);
			}
			else if (big.indexStack.Count > 0)
			{
				foreach (CardInfo info in big.indexStack)
				{
					GetCard(info).Hide(false);
					GetCard(info).boxCollider2D.enabled = false;
					GetCard(info).Move(big.transform.position, bigPileReturnDuration);
				}
				// Every card goes back to be turned again. The penalty below uses
				// resetBigPile[min(window.y, Length) - 1], e.g. window.y 3 with four entries gives
				// resetBigPile[2].
				big.index = big.indexStack.Count;
				// The turn-over's penalty, by how many cards a turn shows
				AddToScore(resetBigPile[Mathf.Min(big.window.y, resetBigPile.Length) - 1]);
				AudioManager.Instance.Play(returnToBigPileSound);
			}
			UpdateBigPile();
		}
		public void StopBig(BigPile big)
		{
			big.StopAllCoroutines();
		}
		public void UnlockBig()
		{
			actionLock = false;
			bigPile.runningRoutines = null;
		}
		/// <summary>
		/// The card at the end of a column turns face up, silently: its pile takes it, and it is worth points.
		/// </summary>
		public void SyncCardMapFrom(Card card, Pile pile)
		{
			// A null pile stands for the card's own pile, and each reveal adds revealCard.
			card.Reveal(false);
			(pile ?? card.currentPile).UpdateValue();
			AddToScore(revealCard);
			TryEndAnimation();
		}
	}
}
