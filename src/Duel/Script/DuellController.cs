/*
 * Runs a two-blade duel turn by turn. A blade's press records which side acted first and starts
 * its swing, and the swing's cut event decides the turn. Only each blade's first cut per turn
 * counts: the side that pressed first scores when the item matches its colour, where ICE_BOMB
 * counts as blue and every other fruit as red. After a miss or a point, ResetTurn clears the turn
 * and removes the items, and after _delayOnTurnCompleted Inizializza resets both blades and spawns
 * the next item, whose creation event hands it to the CPU. Once a victory is reported, presses and
 * new items are ignored.
 */
using System.Collections;
using UnityEngine;

namespace CalveNor.TalviDex.Duell
{
    public class DuellController : ControllerLivello
    {
        #region Editor variables

        [Header("References")]
        [SerializeField]
        private SaberController _redSaber;
        [SerializeField]
        private SaberController _blueSaber;
        [SerializeField]
        private SaberCPU _blueSaberCPU;
        [SerializeField]
        private EffectsController _effectsController;
        [SerializeField]
        private ItemsController _itemsController;
        [SerializeField]
        private CameraController _cameraController;

        [Header("Settings")]
        [SerializeField]
        private float _delayOnTurnCompleted;
        #endregion

        #region Private variables
        /// <summary>
        /// Which side pressed first this turn; it stays None until a press, and only the first
        /// press of a turn sets it.
        /// </summary>
        private SaberType _firstSaberInteraction;
        private bool _victoryAchieved;
        /// <summary>
        /// Set on a blade's first cut of the turn, so that later cuts in the same turn only play
        /// effects.
        /// </summary>
        private bool _redSaberPlayed;
        private bool _blueSaberPlayed;
        #endregion

        #region Methods
        /// <summary>
        /// Handlers are attached before base.Start and Inizializza, so any event raised while the
        /// first item spawns is already heard. The CPU raises press and cut events into the same
        /// blue handlers as the player's blue blade.
        /// </summary>
        public override void Start()
        {
            _victoryAchieved = false;
            _redSaberPlayed = false;
            _blueSaberPlayed = false;
            _firstSaberInteraction = SaberType.None;

            _redSaber.OnPressEvent += OnRedSaberPressed;
            _redSaber.OnCutTriggeredEvent += OnRedSaberCutTriggered;
            _redSaber.OnCompletedActionEvent += OnRedSaberCompletedAction;

            _blueSaber.OnPressEvent += OnBlueSaberPressed;
            _blueSaber.OnCutTriggeredEvent += OnBlueSaberCutTriggered;
            _blueSaber.OnCompletedActionEvent += OnBlueSaberCompletedAction;

            _blueSaberCPU.OnPressEvent += OnBlueSaberPressed;
            _blueSaberCPU.OnCutTriggeredEvent += OnBlueSaberCutTriggered;

            _itemsController.OnCreatedNewItemEvent += OnCreatedNewItem;

            // The level's start (the Controller, the CPU's controls, the first item) and its points at zero
            base.Start();
            base.Inizializza();
        }
        /// <summary>
        /// Called at the start of each turn: puts both blades back and spawns one item.
        /// </summary>
        public override void Inizializza()
        {
            _redSaber.Reset();
            _blueSaber.Reset();
            _itemsController.SpawnItem();
        }
        /// <summary>
        /// Clearing the flags and the first-interaction side lets the next turn's first cut be
        /// counted again; the CPU is stopped and both items are removed before the delayed restart.
        /// </summary>
        private void ResetTurn()
        {
            _blueSaberCPU.StopChoosingMove();
            _blueSaberCPU.DestroyInteractingItem();
            
            _redSaberPlayed = false;
            _blueSaberPlayed = false;
            _firstSaberInteraction = SaberType.None;

            _itemsController.DestroyCurrentItem();

            StartCoroutine(ReinitializeAfterDelay());
        }
        /// <summary>
        /// Raises the item controller's limits, cuts the item from the left and adds one point for
        /// Giocatore.Rosso with OnVictoryAchieved as the callback; a new turn is scheduled only
        /// when AumentaPunteggioGiocatore returns false.
        /// </summary>
        private void IncreaseScoreRedPlayer()
        {
            _itemsController.IncreaseMaxSpeedIfNeeded();
            _itemsController.IncreaseMaxSpawnRateIfNeeded();
            _itemsController.IncreaseMaxItemToSpawnIfNeeded();
            _itemsController.GetCurrentItem().CutByBladeFromLeftDirection();
            if (!AumentaPunteggioGiocatore(Giocatore.Rosso, 1, true, OnVictoryAchieved))
                ResetTurn();
        }
        /// <summary>
        /// Same as the red path, but cuts from the right and scores for Giocatore.Blu.
        /// </summary>
        private void IncreaseScoreBluePlayer()
        {
            _itemsController.IncreaseMaxSpeedIfNeeded();
            _itemsController.IncreaseMaxSpawnRateIfNeeded();
            _itemsController.IncreaseMaxItemToSpawnIfNeeded();
            _itemsController.GetCurrentItem().CutByBladeFromRightDirection();
            if (!AumentaPunteggioGiocatore(Giocatore.Blu, 1, true, OnVictoryAchieved))
                ResetTurn();
        }
        /// <summary>
        /// CheckFirstInteraction is called after every red press that is not ignored, even when
        /// blue was already first.
        /// </summary>
        private void OnRedSaberPressed()
        {
            if (_victoryAchieved)
                return;

            if (_firstSaberInteraction == SaberType.None)
                _firstSaberInteraction = SaberType.RedSaber;

            StartCoroutine(_redSaber.Swing());

            _blueSaberCPU.CheckFirstInteraction();
        }
        /// <summary>
        /// The swoosh and the cut or fail effect play on every trigger, chosen by whether the
        /// current item collides; the scoring below runs once per turn.
        /// </summary>
        private void OnRedSaberCutTriggered()
        {
            _effectsController.PlaySaberSwoosh();
            _effectsController.PlaySaberRedEffect(_itemsController.CheckCurrentItemCollision());

            if (_redSaberPlayed)
                return;

            _redSaberPlayed = true;
            _cameraController.ShakeCamera();

            FruitController currentItemSpawned = _itemsController.GetCurrentItem();
            if (!currentItemSpawned)
            {
                ResetTurn();
                return;
            }

            // Example: red pressed first and the item is an ICE_BOMB, so its type is BALL_BLUE;
            // red gets no point, the item is cut from the left and the turn resets. If blue
            // pressed first, red's cut only splits the item and scores nothing.
            if (_firstSaberInteraction == SaberType.RedSaber)
            {
                BallType currentItemType = currentItemSpawned.GetFruitType() == FruitType.ICE_BOMB ? BallType.BALL_BLUE : BallType.BALL_RED;
                if (currentItemType == BallType.BALL_RED)
                    IncreaseScoreRedPlayer();
                else
                {
                    currentItemSpawned.CutByBladeFromLeftDirection();
                    _blueSaberCPU.DestroyInteractingItem();
                    ResetTurn();
                }
            }
            else
            {
                currentItemSpawned.CutByBladeFromLeftDirection();
            }
        }
        private void OnRedSaberHitTriggered()
        {
            FruitController currentItemSpawned = _itemsController.GetCurrentItem();
            if (!currentItemSpawned)
            {
                ResetTurn();
            }
            else if (_firstSaberInteraction == SaberType.RedSaber)
            {
                ResetTurn();
            }
        }
        /// <summary>
        /// Puts the red blade back only after its counted cut this turn.
        /// </summary>
        private void OnRedSaberCompletedAction()
        {
            if(_redSaberPlayed)
                _redSaber.Reset();
        }
        /// <summary>
        /// Reached from both the player's blue blade and the CPU; in either case the swing runs on
        /// _blueSaber.
        /// </summary>
        private void OnBlueSaberPressed()
        {
            if (_victoryAchieved)
                return;

            if (_firstSaberInteraction == SaberType.None)
                _firstSaberInteraction = SaberType.BlueSaber;

            StartCoroutine(_blueSaber.Swing());
        }
        private void OnBlueSaberCutTriggered()
        {
            _effectsController.PlaySaberSwoosh();
            _effectsController.PlaySaberBlueEffect(_itemsController.CheckCurrentItemCollision());

            if (_blueSaberPlayed)
                return;

            _blueSaberPlayed = true;
            _cameraController.ShakeCamera();

            FruitController currentItemSpawned = _itemsController.GetCurrentItem();
            if (!currentItemSpawned)
            {
                ResetTurn();
                return;
            }

            // Blue scores only when it pressed first and the item is an ICE_BOMB; any other fruit
            // is cut from the right and the turn resets.
            if (_firstSaberInteraction == SaberType.BlueSaber)
            {
                BallType currentItemType = currentItemSpawned.GetFruitType() == FruitType.ICE_BOMB ? BallType.BALL_BLUE : BallType.BALL_RED;
                if (currentItemType == BallType.BALL_BLUE)
                    IncreaseScoreBluePlayer();
                else
                {
                    currentItemSpawned.CutByBladeFromRightDirection();
                    _blueSaberCPU.DestroyInteractingItem();
                    ResetTurn();
                }
            }
            else
            {
                currentItemSpawned.CutByBladeFromRightDirection();
            }
        }
        private void OnBlueSaberHitTriggered()
        {
            FruitController currentItemSpawned = _itemsController.GetCurrentItem();
            if (!currentItemSpawned)
            {
                ResetTurn();
            }
            else if (_firstSaberInteraction == SaberType.BlueSaber)
            {
                ResetTurn();
            }
        }
        /// <summary>
        /// Attached only to _blueSaber's completion event; it resets the CPU once blue's cut has
        /// counted.
        /// </summary>
        private void OnBlueSaberCompletedAction()
        {
            if(_blueSaberPlayed)
                _blueSaberCPU.Reset();
        }
        /// <summary>
        /// Hands each newly created item to the CPU unless the game is already won.
        /// </summary>
        private void OnCreatedNewItem()
        {
            if (_victoryAchieved)
                return;

            _blueSaberCPU.AgentInteractWithItem(_itemsController.GetCurrentItem());
        }
        /// <summary>
        /// Passed to AumentaPunteggioGiocatore as the victory callback; the flag is set before
        /// Vittoria runs, so later presses are already ignored.
        /// </summary>
        private void OnVictoryAchieved(Giocatore player)
        {
            _victoryAchieved = true;
            Vittoria(player);
        }
        /// <summary>
        /// Waits _delayOnTurnCompleted seconds of scaled time before the next turn starts.
        /// </summary>
        private IEnumerator ReinitializeAfterDelay()
        {
            yield return new WaitForSeconds(_delayOnTurnCompleted);
            Inizializza();
        }
        #endregion
    }
}
