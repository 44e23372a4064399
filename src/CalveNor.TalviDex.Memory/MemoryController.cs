/*
 * Runs a two-player memory game (Red against Blue, where Blue may be the bot): it deals shuffled
 * pairs of pictures, tracks the face-up cards, scores matches, hands over turns and tints the
 * camera background. Inizializza resets state and starts StartGameRoutine, which deals the cards
 * and then calls NextTurn. Revealed cards reach AddCard, and RemoveCard decides who plays next
 * once both chosen cards are gone. The shared state is the in-play list cards (it only shrinks),
 * chosenCards, canTap, turn and the bot's memory. Awake publishes the static instance and the card
 * shadow settings.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace CalveNor.TalviDex.Memory
{
    public class MemoryController : ControllerLivello
    {
        /// <summary>
        /// Set in Awake to the most recent controller to wake, so it is reachable before
        /// Inizializza runs.
        /// </summary>
        public static MemoryController instance;

        [Header("References")]
        [Tooltip("All cards in HIERARCHY")]
        public List<MemoryCard> cards;

        [Tooltip(" ALL Pictures that are possible to appear on the cards (no duplicates) ")]
        [SerializeField]
        private List<Sprite> pictures;

        [SerializeField]
        [Tooltip("A reference to the camera, so that we can set it's background to a color at start (color of middle screen).")]
        private Camera cam;

        [SerializeField]
        [Tooltip("Down-Left corner where a cards goes after the memory is matched to 'hide away' a state")]
        private Transform redLeavePoint;

        [SerializeField]
        [Tooltip("Down-Right corner where a cards goes after the memory is matched to 'hide away' a state")]
        private Transform blueLeavePoint;

        [Tooltip("The coord where RED PLAYER waits for his turn")]
        public Transform leftPoint;

        [Tooltip("The coord where BLUE PLAYER/BOT waits for his turn")]
        public Transform rightPoint;

        [Header("Settings")]
        [Tooltip("Coords for easy mode, define 9 coords for 3x3 easy grid")]
        public Vector2[] easyPositions;

        [Tooltip("Coords for medium mode, define 16 coords for 4x4 medium grid")]
        public Vector2[] mediumPositions;

        [SerializeField]
        [Header("Elements")]
        [Tooltip("How many cards on board for 'Easy' difficulty")]
        private int numCardsEasy;

        [SerializeField]
        [Tooltip("How many cards on board for 'Medium' difficulty")]
        private int numCardsMedium;

        [SerializeField]
        [Tooltip("How many cards on board for 'Hard' difficulty")]
        private int numCardsHard;

        [Tooltip(" How many seconds do the cards fly from ALL Directions to their starting positions ")]
        [SerializeField]
        private float cardTripTime;

        [Tooltip(" How many seconds does it take a card to flip")]
        [SerializeField]
        public float cardFlipTime;

        [Tooltip(" Just a quideline/ limit for how much a card should be rotated around it's Y axis")]
        [SerializeField]
        public float cardFlipScale;

        [SerializeField]
        [Tooltip("Kind of decorational, how much time (in seconds) between cars spawns in, so they dont overlap (creating a not \"pretty\" effect)")]
        private float timeBetweenCards;

        [Tooltip("Ease for cards flying away/flying in")]
        [SerializeField]
        private AnimationCurve cardEnterCurve;

        [Tooltip("How many seconds will the player see flipped cards BEFORE animating them (in other words, give the player time to learn where they should go)")]
        [SerializeField]
        private float timeLookingFlippedCards;

        [SerializeField]
        [Tooltip("How many seconds will the player NOT be able to flip a card after the previous one(s) were faced (i.e. not yet matched)")]
        private float timeToAllowTapAfterYourTurn;

        [SerializeField]
        [Tooltip("How many seconds cards wait before they get animated again")]
        private float timeBetweenFlipAndFly;

        [Tooltip("How many seconds bot waits before trying to flip 2 cards ")]
        [SerializeField]
        private float delayForBotToFlipCards;

        [Tooltip("What is the maximum for flip angle of card (around Up(y)).")]
        [SerializeField]
        private float maxCardAngle;

        [SerializeField]
        [Tooltip("The duration of a lerp between the two colors (background between)")]
        private float backgroundChangeColorTime;

        [SerializeField]
        [Tooltip("Just a little shadow for the cards, so they dont look flat")]
        private Vector2 shadowOffset;

        [Tooltip("The shadow when cards are rotated at 90 degrees (around their Y/UP axis) ")]
        [SerializeField]
        private Vector2 shadowOffsetAtFlipLimit;

        [Tooltip("Cards start at center of the screen instead of their starting points ")]
        public bool cardsStartInMiddle;

        [SerializeField]
        [Tooltip("Cards get placed in the middle of the screen when 2 are matched. this is the scale of the cards on their resting place")]
        [Header("Some after game settings")]
        private float scaleAfterMatch;

        [Tooltip("How many seconds will it take to go to central screen when cards match")]
        public float timeToGoMiddle;

        [Tooltip("The ease animation for going to middle of screen")]
        public AnimationCurve curveToGoMiddle;

        [Tooltip("How many seconds will it take to leave the screen from the central position")]
        public float timeToLeaveScreen;

        [Tooltip("The curve of leaving the screen from central position")]
        public AnimationCurve curveToLeaveScreen;

        [Header("Audios")]
        [SerializeField]
        [Tooltip("The fly sound when looking at the not matched cards")]
        private AudioClip cardFlyAudio;

        [Tooltip("The fly audio when 2 cards were matched (thus, playing the score sound)")]
        [SerializeField]
        private AudioClip cardFlyAfterScoreAudio;

        [SerializeField]
        [Tooltip("When 2 cards flip, each time a knot sound plays")]
        private AudioClip cardFlipAudio;

        [SerializeField]
        [Tooltip("When 2 cards are matched, play this")]
        private AudioClip scoreAudio;

        private MemoryBot bot;

        /// <summary>
        /// Read when a pair scores and when the background color is chosen, and flipped only in
        /// RemoveCard.
        /// </summary>
        private Giocatore turn;

        [Tooltip("Cards on table")]
        public List<MemoryCard> chosenCards;

        public void PlayCardFlipAudio()
        {
            cardFlipAudio.Play();
        }

        private void Awake()
        {
            instance = this;
            // The shadow offsets are static on MemoryCard, so every card shares the values from
            // the last controller that woke.
            MemoryCard.shadowOffset = shadowOffset;
            MemoryCard.shadowOffsetAtFlipLimit = shadowOffsetAtFlipLimit;
        }

        public override void Inizializza()
        {
            base.Inizializza();
            // No taps while the cards are dealt; Red starts
            canTap = false;
            turn = Giocatore.Rosso;
            chosenCards = new List<MemoryCard>();
            // The bot is rebuilt on every Inizializza, so nothing it remembers carries over from a
            // previous game.
            bot = new MemoryBot(PrendiIntervalloDifficolta());
            StartCoroutine(StartGameRoutine());
        }

        public override void Start()
        {
            base.Start();
        }

        public void AddCard(MemoryCard card)
        {
            // A card is face up: the bot remembers it; with two up, a pair goes to the player, who plays again
            if (!cards.Contains(card) || chosenCards.Contains(card))
                return;
            // A third card shown while two are still up is turned back down at once and not
            // counted.
            if (chosenCards.Count == 2)
            {
                card.Hide();
                return;
            }
            chosenCards.Add(card);
            bot.AddCard(card);
            if (chosenCards.Count < 2)
                return;
            // Taps stay locked until NextTurn re-enables them for a human turn.
            canTap = false;
            // A copy, because RemoveCard shrinks chosenCards while the delayed callbacks still
            // need both cards.
            List<MemoryCard> pair = new List<MemoryCard>(chosenCards);
            if (!pair[0].IsMatchingWith(pair[1]))
            {
                // Unmatched cards stay up for timeLookingFlippedCards before being hidden; nothing
                // in this branch touches scores or the turn.
                foreach (MemoryCard notMatched in pair)
                    LeanTween.delayedCall(gameObject, timeLookingFlippedCards, () => { cardFlyAudio.Play(); notMatched.Hide(); });
                return;
            }

            scoreAudio.Play();
            // The bot forgets the pair and the pair leaves cards right away, before the fly-out
            // animation, so neither can be chosen again.
            bot.RemoveAll(pair);
            cards.RemoveAll(pair.Contains);
            if (turn == Giocatore.Rosso) punteggioRosso++;
            else punteggioBlu++;
            // The controller gets the scorer's new total, which GetPunteggioGiocatore reads back
            // after the increment.
            controller.Punto(turn, GetPunteggioGiocatore(turn));
            foreach (MemoryCard matched in pair)
                LeanTween.delayedCall(gameObject, timeBetweenFlipAndFly, () =>
                {
                    cardFlyAfterScoreAudio.Play();
                    // Matched cards shrink to scaleAfterMatch and go to the scorer's corner:
                    // redLeavePoint for Red, blueLeavePoint for Blue.
                    matched.LeaveTable(true, turn, Vector2.one * scaleAfterMatch, (turn == Giocatore.Rosso ? redLeavePoint : blueLeavePoint).localPosition);
                    RemoveCard(matched);
                });
            // All pairs taken: who has more wins
            if (cards.Count == 0)
                Vittoria(punteggioRosso == punteggioBlu ? null : GetGiocatoreConPunteggioMaggiore(), timeBetweenFlipAndFly + cardFlipTime);
        }

        public void RemoveCard(MemoryCard card)
        {
            // The two cards are off the table: turned back down the turn passes, a pair taken keeps it
            if (!chosenCards.Remove(card) || chosenCards.Count > 0 || vinto)
                return;
            // The last card decides: hidden again means a miss, so e.g. Red becomes Blue; still
            // revealed means a pair was taken, and the same player goes again.
            if (!card.IsRevealed())
                turn = turn == Giocatore.Rosso ? Giocatore.Blu : Giocatore.Rosso;
            NextTurn();
        }

        private void NextTurn()
        {
            controller.Turno(turn);
            StartCoroutine(ChangeBackgroundColor());
            // On the bot's turn canTap is left false, so a human cannot flip cards while the bot
            // plays.
            if (CPU && turn == Giocatore.Blu)
                StartCoroutine(BotTurnRoutine());
            else
                LeanTween.delayedCall(gameObject, timeToAllowTapAfterYourTurn, () => canTap = true);
        }

        private IEnumerator BotTurnRoutine()
        {
            // The bot turns the pair it recalls, else a card it remembers (or any) and one at random
            yield return new WaitForSeconds(delayForBotToFlipCards);
            // A null memory becomes an empty list, and null or duplicate entries are dropped so
            // the choices below pick distinct live cards.
            List<MemoryCard> memorized = (bot.GetMemorizedPair() ?? new List<MemoryCard>()).Where(c => c != null).Distinct().ToList();
            // The first choice is a memorized card that IsMatchingWith some list entry, then any
            // memorized card, then a random hidden card.
            MemoryCard first = memorized.FirstOrDefault(c => memorized.Any(c.IsMatchingWith)) ?? memorized.FirstOrDefault() ?? RandomCard(null);
            first.Show();
            yield return new WaitForSeconds(delayForBotToFlipCards);
            (memorized.FirstOrDefault(first.IsMatchingWith) ?? RandomCard(first)).Show();

            MemoryCard RandomCard(MemoryCard other)
            {
                // Picks uniformly among cards in play that are not face up, leaving out the given
                // card; Random.Range with ints never returns hidden.Count.
                List<MemoryCard> hidden = cards.Where(c => c != other && !c.IsRevealed()).ToList();
                return hidden[Random.Range(0, hidden.Count)];
            }
        }

        private IEnumerator StartGameRoutine()
        {
            // 3x3 on Easy, 4x4 else: pairs of random pictures, shuffled, the cards fly in one after the other
            Vector2[] positions = impostazioneDifficolta == Difficolta.Facile ? easyPositions : mediumPositions;
            int numCards = impostazioneDifficolta == Difficolta.Facile ? numCardsEasy
                : impostazioneDifficolta == Difficolta.Medio ? numCardsMedium : numCardsHard;
            // Shuffles the picture indices, keeps numCards/2 of them and doubles each, then
            // shuffles again. With 16 cards and 10 pictures that gives 8 distinct IDs, each twice,
            // in random order. pictures needs at least numCards/2 entries, or ids comes out
            // shorter than numCards.
            List<int> ids = pictures.Select((_, id) => id).OrderBy(_ => Random.value).Take(numCards / 2)
                .SelectMany(id => new[] { id, id }).OrderBy(_ => Random.value).ToList();
            for (int i = numCards; i < cards.Count; i++)
                cards[i].gameObject.SetActive(false);
            // The cards beyond numCards are hidden and dropped from play, so cards must hold at
            // least numCards entries, because RemoveRange rejects a negative count.
            cards.RemoveRange(numCards, cards.Count - numCards);
            for (int i = 0; i < numCards; i++)
            {
                cards[i].ID = ids[i];
                cards[i].SetPicture(pictures[ids[i]]);
                // When cardsStartInMiddle is false the card already sits at its target, so the
                // move tween has no distance to cover.
                cards[i].transform.localPosition = cardsStartInMiddle ? Vector2.zero : positions[i];
                LeanTween.moveLocal(cards[i].gameObject, positions[i], cardTripTime);
                // Each card gets a random tilt in [-maxCardAngle, maxCardAngle].
                cards[i].JoinTable(cardEnterCurve, cardTripTime, Random.Range(-maxCardAngle, maxCardAngle));
                yield return new WaitForSeconds(timeBetweenCards);
            }
            // Waits a full trip after the last card starts. With 16 cards, 0.1 s between cards and
            // a 1 s trip, the last card starts at 1.5 s and the first turn begins at 2.6 s.
            yield return new WaitForSeconds(cardTripTime);
            // The first NextTurn uses the Red turn set in Inizializza.
            NextTurn();
        }

        private IEnumerator ChangeBackgroundColor()
        {
            // The background goes to the color of the player in turn
            Color start = cam.backgroundColor, end = controller.PrendiColoreGiocatore(turn);
            // Steps once per frame with Time.deltaTime; if backgroundChangeColorTime is 0 the loop
            // is skipped, which also avoids dividing by zero.
            for (float elapsed = 0; elapsed < backgroundChangeColorTime; elapsed += Time.deltaTime)
            {
                cam.backgroundColor = Color.Lerp(start, end, elapsed / backgroundChangeColorTime);
                yield return null;
            }
            // The loop ends before the lerp factor reaches 1, so the exact target color is set
            // here.
            cam.backgroundColor = end;
        }
    }
}
