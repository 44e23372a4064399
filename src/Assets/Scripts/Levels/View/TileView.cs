/*
 * shows one Tile and mirrors its model state each frame: picked up, it moves under the stack
 * holder at its slot; solved, it tears itself down once; otherwise it sits in its layer at its
 * board position. Initialize must run before Start, since Start's first update reads tile and
 * levelView. Accessibility is tracked each update, and a tile still covered a second after losing
 * it stops being tracked. Taps go to the level view.
 */
using System.Collections;
using System.Collections.Generic;
using CalveNor.TalviDex.TapMatch.Levels.Model;
using UnityEngine;

namespace CalveNor.TalviDex.TapMatch.Levels.View
{
    internal abstract class TileView : MonoBehaviour
    {
        internal GameObject solveAnimation;
        [SerializeField] internal int iconNumber;
        [SerializeField] internal AudioClip getTileSound;
        internal Tile tile;
        private protected LevelViewBase levelView;
        /// <summary>
        /// board position from the tile's x, y and layer, set in Initialize and again at the end of
        /// each PerformUpdate.
        /// </summary>
        internal Vector3 targetPosition { get; private set; }
        internal Animator animator { get; private set; }
        internal bool performUpdate;
        private static Dictionary<Color, Material> iconMaterialByColor = new Dictionary<Color, Material>();
        private bool triggerUpdateOnUpdated;
        private bool destroyed;
        /// <summary>
        /// starts false, so a tile that begins inaccessible starts no covered check until it has
        /// once been accessible.
        /// </summary>
        private bool wasAccessible;

        private Vector3 movingToSlotPosition;
        private bool started;
        private LTDescr movingToSlotPositionLTDescr;
        /// <summary>
        /// once set it is never cleared, and accessibility is no longer checked.
        /// </summary>
        private bool wasFullyCovered;

        internal virtual void Awake()
        {
            animator = GetComponentInChildren<Animator>();
            // needs a parent at Awake; the tile takes its parent's local scale.
            this.transform.localScale = this.transform.parent.localScale;
        }

        internal void Start()
        {
            this.performUpdate = true;
            AudioManager.Instance.Play(getTileSound);

            // runs a first update right away instead of waiting for the next frame.
            PerformUpdateAfterStarted();
        }

        // the tile view follows its tile: in the stack at its slot, on the board at its place, gone with its triple
        internal void Update()
        {
            // both flags must be set, so the level view can pause every tile at once.
            if (performUpdate && levelView.performTileViewUpdate)
                PerformUpdate();
        }

        protected virtual void PerformUpdate()
        {
            if (tile.pickedUp)
            {
                var slot = levelView.level.stack.tiles.IndexOf(tile);
                // IndexOf gives -1 for a picked tile not in the stack, and then it stays where it
                // is.
                if (slot >= 0)
                {
                    this.transform.SetParent(levelView.gridView.itemHolderChild);
                    // stack index 0 maps to slot position 1, so the third tile (index 2) goes to
                    // slot 3.
                    MoveToSlotPosition(levelView.gridView.GetSlotPosition(slot + 1));
                }
            }
            else if (tile.solved)
            {
                // the destroyed flag keeps the teardown to one run; the return skips the
                // accessibility and position work.
                if (destroyed)
                    return;

                Destroy();
                Destroy(gameObject);
                return;
            }
            else if (!destroyed)
            {
                // back from the stack (the Back power), into its layer
                if (transform.parent == levelView.gridView.itemHolderChild)
                    transform.SetParent(levelView.contentChild.Find($"{tile.layerIndex}"), false);
                // uses the target from Initialize or the previous update, since it is recalculated
                // only at the end.
                MoveToSlotPosition(targetPosition);
            }

            if (wasFullyCovered == false)
            {
                var isAccessible = tile.IsAccessible();
                if (wasAccessible != isAccessible)
                {
                    SetAccessibleState(isAccessible);
                }

                wasAccessible = isAccessible;
            }

            CalculateTargetPosition();
        }

        internal void SetAccessibleState(bool isAccessible)
        {
            // only losing accessibility starts the check; gaining it does nothing here.
            if (isAccessible == false)
                StartCoroutine(HideOnFullyCoveredCo());
        }

        private IEnumerator HideOnFullyCoveredCo()
        {
            yield return new WaitForSeconds(1);

            // a tile solved or uncovered within that second is not marked fully covered.
            if (tile.solved == false)
            {
                if (!tile.IsAccessible())
                    wasFullyCovered = true;
            }
        }

        protected virtual Color GetAccessibleMaterialColor()
        {
            return new Color(0.8f, 0.8f, 0.8f);
        }

        internal virtual void UpdatePosition()
        {
            var slot = levelView.level.stack.tiles.IndexOf(tile);
            // local slot position made world-space for the 1.2-second tween; a tile not in the
            // stack uses slot position 0.
            var slotPosition = levelView.gridView.itemHolderChild.TransformPoint(levelView.gridView.GetSlotPosition(slot + 1));
            movingToSlotPositionLTDescr = LeanTween.move(this.gameObject, slotPosition, 1.2f);
        }

        internal virtual void CalculateTargetPosition()
        {
            targetPosition = levelView.CalculateTileViewPosition(tile.x, tile.y, tile.layerIndex);
        }

        internal virtual void Initialize(LevelViewBase levelView, Tile tile)
        {
            // starts at y 10, keeping its z, until the first update places it.
            transform.position = new Vector3(0, 10, transform.position.z);

            this.tile = tile;
            this.levelView = levelView;

            CalculateTargetPosition();
            
            AfterInitialize();
        }

        private void PerformUpdateAfterStarted()
        {
            OnUpdated();
            PerformUpdate();

            // set after the first update; OnUpdatedCo clears it again five seconds later.
            if (!triggerUpdateOnUpdated)
            {
                triggerUpdateOnUpdated = true;
            }
        }

        protected virtual void AfterInitialize() { }

        private void OnUpdated()
        {
            StartCoroutine(OnUpdatedCo());
        }

        private IEnumerator OnUpdatedCo()
        {
            yield return new WaitForSeconds(5f);
            triggerUpdateOnUpdated = false;
        }

        internal virtual void Destroy()
        {
            // makes later updates skip both the solved branch and the return to the board.
            destroyed = true;
            
            DestroyVisibleChildren();
            DestroyImmediate(this.solveAnimation);
            
            UnsubscribeEvents();
        }

        internal void OnDestroy()
        {
            // while playing, cancels any LeanTween tweens left on this object.
            if (started == false && Application.isPlaying)
            {
                LeanTween.cancel(gameObject);
            }
        }

        internal void UnsubscribeEvents()
        {
            if (Application.isPlaying)
            {
                LeanTween.cancel(gameObject);
            }
        }

        protected virtual void DestroyVisibleChildren()
        {
        }

        protected virtual void PlaySelectAnimation()
        {
            var animator = GetComponentInChildren<Animator>();
            animator.Play("TactilePressing");
        }

        internal void SetAnimationClipState(int state)
        {
            animator.SetInteger("ClipState", state);
        }

        // hidden until it comes in
        internal void ShowPrefabsChild(bool visible)
        {
            // toggles the whole object, which also stops Unity calling its Update.
            gameObject.SetActive(visible);
        }

        // a tap on the tile (the topmost under the finger)
        internal void OnMouseUpAsButton()
        {
            // Unity calls this when a press and release land on this tile's collider.
            levelView.TileTapped(this);
        }

        internal void MoveToSlotPosition(Vector3 slotPosition)
        {
            movingToSlotPosition = slotPosition;

            // z is forced to 0 in local space; the stored position keeps its own z.
            this.transform.localPosition = new Vector3(slotPosition.x, slotPosition.y, 0);
        }

        public override string ToString()
        {
            // grid coordinates only, without the layer.
            return $"({tile.x}, {tile.y})";
        }
    }
}
