using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace CalveNor.TalviDex.Memory
{
    public class MemoryController : ControllerLivello
    {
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

        private Giocatore turn;

        [Tooltip("Cards on table")]
        public List<MemoryCard> chosenCards;

        public void PlayCardFlipAudio()
        {
        }

        private void Awake()
        {
        }

        public override void Inizializza()
        {
        }

        public override void Start()
        {
        }

        public void AddCard(MemoryCard card)
        {
        }

        public void RemoveCard(MemoryCard card)
        {
        }

        private IEnumerator StartGameRoutine()
        {
            return null;
        }

        private IEnumerator ChangeBackgroundColor()
        {
            return null;
        }
    }
}
