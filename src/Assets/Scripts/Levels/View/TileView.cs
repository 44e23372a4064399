using System.Collections;
using System.Collections.Generic;
using CalveNor.TalviDex.TapMatch.Common;
using CalveNor.TalviDex.TapMatch.Levels.Data.Definitions;
using CalveNor.TalviDex.TapMatch.Levels.Model;
using CalveNor.TalviDex.TapMatch.Levels.View.Exchanges;
using UnityEngine;

namespace CalveNor.TalviDex.TapMatch.Levels.View
{
    internal abstract class TileView : MonoBehaviour
    {
        internal GameObject solveAnimation;
        internal Tile tile;
        private protected LevelViewBase levelView;
        internal Vector3 targetPosition { get; private set; }
        internal Animator animator { get; private set; }
        internal bool performUpdate;
        private static Dictionary<Color, Material> iconMaterialByColor = new Dictionary<Color, Material>();
        private bool triggerUpdateOnUpdated;
        private bool destroyed;
        private bool wasAccessible;

        private Vector3 movingToSlotPosition;
        private bool started;
        private LTDescr movingToSlotPositionLTDescr;
        private bool wasFullyCovered;

        internal virtual void Awake()
        {
            animator = GetComponentInChildren<Animator>();
            this.transform.localScale = this.transform.parent.localScale;
        }

        internal void Start()
        {
            this.performUpdate = true;
            AudioManager.instance.PlaySound(AudioManager.SoundId.LevelGetTile);

            PerformUpdateAfterStarted();
        }

        protected virtual void PerformUpdate()
        {
            if (tile.pickedUp)
            {
                var slot = tile.assignedSlot;
                if (slot != null)
                {
                    this.transform.SetParent(levelView.gridView.slotViews[slot.idx].transform);
                    MoveToSlotPosition(new Vector3(0, -0.1f, 0));

                    if (tile.assignedSlot == levelView.gridView.star)
                    {
                        if (destroyed)
                            return;
                        
                        destroyed = true;
                        levelView.levelModel.solvedTileCount = levelView.levelModel.totalTileCount;
                    }

                    performUpdate = false;
                }
            }
            else if (!destroyed)
            {
                var level = EventManager.instance.GetEvent<LevelUpdatedEvent>().eventData;
                this.transform.SetParent(levelView.transform);
                MoveToSlotPosition(targetPosition);
                
                if (tile.isClone == false)
                    this.transform.localScale = this.transform.parent.localScale;
                
                float num;
                var parent = transform.parent;
                Vector3 aspectScale = parent.localScale;
                if (level.tilesCanBeRemoved)
                {
                    Vector3 vz = this.targetPosition;
                    Vector3 vec = transform.localPosition;
                    num = aspectScale.x * vz.x * (0.08f - Mathf.Abs((vec.x - parent.localPosition.x) * -0.222942f) * 0.1f);
                }
                else
                {
                    num = aspectScale.x * 0.08f;
                }

                this.solveAnimation.transform.localScale = new Vector3(num, num, num);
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
            if (isAccessible == false)
                StartCoroutine(HideOnFullyCoveredCo());
        }

        private IEnumerator HideOnFullyCoveredCo()
        {
            yield return new WaitForSeconds(1);

            if (tile.won == false)
            {
                if (tile.UpstackableTileCount == 2)
                    wasFullyCovered = true;
            }
        }

        protected virtual Color GetAccessibleMaterialColor()
        {
            return new Color(0.8f, 0.8f, 0.8f);
        }

        internal virtual void UpdatePosition()
        {
            var unassignedMatch = levelView.levelModel.GetMatch(Tile.State.Unassigned, tile.type);
            var targetMatchSlotView = levelView.gridView.matchViewByMatch[unassignedMatch].targetMatchSlotView;
            LeanTween.move(this.gameObject, targetMatchSlotView.slotGO.transform.position, 1.2f)
                .setOnComplete(() => {
                this.tile.solved = true;
            });
        }

        internal virtual void CalculateTargetPosition()
        {
            float num;
            var tile = this.tile;
            
            var level = EventManager.instance.GetEvent<LevelUpdatedEvent>().eventData;
            
            Vector3 targetPosition = - level.gridSizeVec3 * 0.5f + tile.coordinates;

            this.targetPosition = new Vector3(targetPosition.x, - targetPosition.y, 0f);
            var cameraOrthographicSize = levelView.cameraOrthographicSize;
            num = (cameraOrthographicSize * 2f) / level.gridHeight;
            float aspectRatio = levelView.aspectRatio;
            if (level.gridWidth < 10)
                num *= aspectRatio / (5f / 3f);

            Vector3 itemScale = new Vector3(num * 0.5f, num * 0.5f);
            this.transform.localPosition = new Vector3(0f, 0f, 0f);
            this.transform.localScale = new Vector3(itemScale.x, itemScale.y, 1f);
        }

        internal virtual void Initialize(LevelViewBase levelView, Tile tile)
        {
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
            destroyed = true;
            
            DestroyVisibleChildren();
            DestroyImmediate(this.solveAnimation);
            
            UnsubscribeEvents();
        }

        internal void OnDestroy()
        {
            if (started == false && Application.isPlaying)
            {
                EventManager.instance.RemoveEvents<TileView>();
            }
        }

        internal void UnsubscribeEvents()
        {
            if (Application.isPlaying)
            {
                EventManager.instance.RemoveEvents<TileView>();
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
            animator.SetInteger(ConstAnimator.ClipStateParam, state);
        }

        internal void MoveToSlotPosition(Vector3 slotPosition)
        {
            movingToSlotPosition = slotPosition;

            this.transform.localPosition = new Vector3(slotPosition.x, slotPosition.y, 0);
        }

        public override string ToString()
        {
            return $"({tile.coordinates.x}, {tile.coordinates.y})";
        }
    }
}
