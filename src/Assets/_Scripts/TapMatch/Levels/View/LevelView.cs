/*
 * Drives the on-screen board for a tap-match level. Awake builds the touch and view handlers and
 * starts loading tile animations. It then either spawns a fresh level from the saved level number
 * or initializes from the level already in the user state. Start subscribes to events and, on
 * levels of 240 tiles or fewer, glows pairs of unblocked tiles. Every frame, Update refits the
 * board scale to the HUD grid. AddTileViewsCo animates the layers and tiles in. PlayCo runs the
 * per-frame game loop until levelRunning turns false, then dispatches the finish events.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using CalveNor.Shared.Tween;
using CalveNor.Shared.Utility;
using CalveNor.Shared.Views;
using CalveNor.TalviDex.TapMatch.Levels.Model;
using CalveNor.TalviDex.TapMatch.Levels.View.Boosters;
using CalveNor.TalviDex.TapMatch.Levels.View.Powers;
using CalveNor.TalviDex.TapMatch.Models;
using CalveNor.TalviDex.TapMatch.Services;
using CalveNor.TalviDex.TapMatch.Views;
using CalveNor.TalviDex.TapMatch.Views.HUD;
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.UI;

namespace CalveNor.TalviDex.TapMatch.Levels.View
{
    /// <summary>
    /// Singleton-style view: Awake stores itself in instance, and PlaySelectedSound,
    /// SearchForTileUsingAlgorithm and GetHintCo read the touch handler's current tile back through
    /// that static rather than through this.
    /// </summary>
    internal class LevelView : LevelViewBase
    {
        [SerializeField] internal GameObject uiCanvasGameObject;
        [SerializeField] internal GameObject uiPositionGameObject;

        [SerializeField] private Vector3 tileScale = new Vector3(1, 1, 1);
        /// <summary>
        /// PlaySelectedSound indexes this array by the current tile's position, so it needs at
        /// least one clip.
        /// </summary>
        [SerializeField] internal AudioClip[] tileSelectedSounds;
        /// <summary>
        /// Scaled by 0.7 at play time while player.playerManagerValue is true; layerFlyInVolume
        /// gets the same treatment.
        /// </summary>
        [SerializeField] internal float tileSelectedVolume = 0.5f;
        [SerializeField] internal AudioClip layerFlyInAudioClip;
        [SerializeField] internal float layerFlyInVolume = 0.5f;
        
        [SerializeField] internal AudioClip stackFullAudioClip;
        [SerializeField] internal float stackFullVolume = 0.5f;

        internal static LevelView instance { get; private set; }
        /// <summary>
        /// Set in Initialize to 50/50 for viral-merge "loadout" levels, otherwise from
        /// level.GetLayerShift. AddTileViewsCo tweens this whole view's local position to this
        /// offset.
        /// </summary>
        internal int layerShiftX;
        internal int layerShiftY;
        internal int dragDistance;
        internal LevelTouchHandler levelTouchHandler;
        internal LevelViewHandler levelViewHandler;
        internal Action OnPlay;
        internal AudioClip startSound;
        /// <summary>
        /// InstantiateTileView calls Array.IndexOf and Length on this, so it must be assigned
        /// before any tile view is created. Listed tiles get the icon look; when the list is
        /// non-empty, every other tile gets a flat coloured texture.
        /// </summary>
        [HideInInspector] internal Tile[] manualHintTiles;
        /// <summary>
        /// Tiles in this list get a flat intro and a hidden TileGlow child. Their glow siblings are
        /// the other listed tiles with the same lookup. Like manualHintTiles, it must be non-null
        /// before tile views are built.
        /// </summary>
        [HideInInspector] internal Tile[] manualInitialBoosterTargetTiles;

        /// <summary>
        /// Taken from level.GetUncapped, in Awake for a freshly spawned level and in Initialize
        /// otherwise.
        /// </summary>
        internal bool isCurrentUserLevelNumberUncapped { get; private set; }

        /// <summary>
        /// A counter rather than a flag, so nested blockers each need their own UnblockInput. For
        /// example, two BlockInput calls and one UnblockInput still leave input blocked.
        /// </summary>
        private int inputBlockedCounter;
        /// <summary>
        /// Counts coroutines started through StartFinishableCoroutine that have not yet finished.
        /// </summary>
        private int runningCoroutinesCount;
        private float canvasPixelsPerUnit;
        // ReSharper disable once UnusedMember.Local
        private CoroutineQueueComponent coroutineQueueComponent;
        /// <summary>
        /// PlayCo's loop runs while this is true. UsePowerCo clears it, which ends the loop and
        /// starts the finish sequence.
        /// </summary>
        protected bool levelRunning;

        /// <summary>
        /// Time.time of the last hint. PlayCo waits until more than 3 seconds have passed before
        /// hinting again.
        /// </summary>
        private float viralSpawnTilesHintLastShownAt;
        internal virtual bool inputBlocked => inputBlockedCounter > 0;
        internal bool dimBlockedTiles;
        
        /// <summary>
        /// Threshold for hint picking: a matched tile is hinted only when more matched candidates
        /// exist than this value. Defaults to 3 when no A/B value is cached.
        /// </summary>
        private int hintInterval;
        
        /// <summary>
        /// Non-null only while a hint glow is being started. AddTileViewsCo reads it through
        /// tileView.levelViewInitial to decide which tiles get a flat intro.
        /// </summary>
        private Tile[] hintPair;

        /// <summary>
        /// Recomputed every frame. AddTileViewsCo divides tile target positions by it.
        /// </summary>
        internal float scaleRatio { get; private set; }
        /// <summary>
        /// Starts at 0, so the first Update always applies the scale.
        /// </summary>
        private float previousScaleRatio;

        internal bool levelViewInitialized { get; private set; }

        internal TileSetsView tileSetsView { get; private set; }

        /// <summary>
        /// Collects unblocked tiles in Start and is reset to null each time it reaches two.
        /// </summary>
        internal Tile[] whitelistedTiles;   

        internal override void Awake()
        {
            base.Awake();

            instance = this;

            // The same physics layer is handed to both handlers.
            var tileLayer = LayerMask.NameToLayer("Tile");
            levelViewHandler = new LevelViewHandler(GameView.instance, this, tileLayer);
            levelTouchHandler = new LevelTouchHandler(this, tileLayer);
            GameView.instance.animationLoader.LoadTiles(OnLoadTilesFinished);
            Player player = TalviDex.instance.player;

            Level level = TalviDex.instance.userState.level;
            
            // A cached A/B value is used immediately. Otherwise the default of 3 applies, and a
            // fetch is requested so the value can be cached for a later run.
            if (ABTestService.instance.foundResourceValueCached<int>("tile_hint_interval"))
            {
                hintInterval = ABTestService.instance.getValueInt("tile_hint_interval");
            }
            else
            {
                hintInterval = 3;
                ABTestService.instance.fetch(APISerializer.ABTestNodeId.LEVEL_VIEW_HINT_INTERVAL_1);
            }
            
            // No current level: spawn one from the saved level number (a float truncated to int,
            // default 0) and store it in the user state. Initialize is not called on this path.
            if (level == null)
            {
                var gameView = GameView.instance;
                level = new ParamsSerializer.LevelsParamsSerializer.LevelSpawner((int)UserDefaultsService.FloatRestore(UserDefaultManager.CURRENT_LEVEL_NUMBER, 0.0f)).Spawn(null);
                gameView.loseTransition.currentLevelNumberValue = player.levelNumber - 1;
                TalviDex.instance.userState.SetLevel(level, true);
                isCurrentUserLevelNumberUncapped = level.GetUncapped();
            }
            else
            {
                // Initialize ends with userState.SetLevel, which keeps the assertion below true on
                // this path too.
                Initialize(level,false,true);
            }

            // Both branches must leave the user state holding exactly this level object.
            Assert.IsTrue(TalviDex.instance.userState.level == level);
            AdjustmentsComponent.instance.Register(this);
            // Removed again in OnDestroy.
            LevelManager.instance.OnAddBooster += OnAddBooster;

            // Requires a Canvas on this same GameObject.
            canvasPixelsPerUnit = GetComponent<Canvas>().referencePixelsPerUnit;
        }

        void OnLoadTilesFinished(IList<AnimationLoader.AnimationFile.TilesFile.TileFile> tileFiles)
        {
            // Stored statically on Tile, where InstantiateTileView indexes entry 2 for manual hint
            // tiles, before the loader's tiles are unloaded.
            Tile.animationFiles = tileFiles;
            var animationLoader = GameView.instance.animationLoader;
            animationLoader.UnloadTiles();
        }

        internal void UsePower(PowerView powerView)
        {
            StartCoroutine(UsePowerCo(powerView));
        }

        /// <summary>
        /// Switches to boss music and moves each selected tile view onto the UI layer. It dims
        /// every other tile view to 0.2 alpha for 2 seconds, then fades them back over 0.5 s.
        /// Finally it stops the play loop and applies the power.
        /// </summary>
        private IEnumerator UsePowerCo(PowerView powerView)
        {
            levelViewHandler.TransitionIn();
            AudioManager.instance.PlayMusic(levelViewHandler.bossMusic.id);

            // The set removes duplicate views, so each tile is dimmed and faded once.
            var tileViewsSet = new HashSet<TileView>(tileViews);
            var selectedTileViews = powerView.powerTileSelectors.Select(t => t.selectedTileView).ToArray();
            foreach (var selectedTileView in selectedTileViews)
            {
                // Only views still parented directly to this view are moved. A view selected by
                // two selectors is therefore reparented once.
                if (selectedTileView.transform.parent == transform)
                {
                    selectedTileView.transform.SetParent(uiPositionGameObject.transform);
                    MonoUtility.SwitchCanvasRederModeToScreenSpaceCamera(selectedTileView.gameObject);
                }
            }
            foreach (var tileView in tileViewsSet)
            {
                if (!selectedTileViews.Contains(tileView))
                {
                    tileView.GetComponent<CanvasGroup>().alpha = 0.2f;
                }
            }
            yield return new WaitForSeconds(2f);
            foreach (var tileView in tileViewsSet)
            {
                if (!selectedTileViews.Contains(tileView))
                {
                    // The fades are not awaited, so the power is used while they are still
                    // running.
                    LeanTween.alphaCanvas(tileView.GetComponent<CanvasGroup>(), 1f, 0.5f);
                }
            }

            // Ends PlayCo's loop; PlayCo then waits gameFinishDelay and dispatches the finish
            // events.
            levelRunning = false;
            powerView.Use();
        }

        internal override void Start()
        {
            base.Start();
            // Queued coroutines arrive through this event and are wrapped so they count toward
            // runningCoroutinesCount.
            TalviDex.instance.eventManager.AddListener(Events.Type.QUEUED_CO_RUTINE, StartFinishableCoroutine);
            TalviDex.instance.eventManager.AddListener<Level>(Events.Type.LEVEL_FINISHED, LevelOnFinished);
            
            AudioManager.instance.PlayMusic(levelViewHandler.levelMusic.id);
            
            // Levels over 240 tiles skip the opening hint glow. UpdateScaleAndPosition uses the
            // same limit before refreshing the tray.
            if (TalviDex.instance.userState.level.numberOfTiles > 240)
            {
                return;
            }
            
            // Walks the layers and their tiles in order and collects the unblocked ones. Each
            // second collected tile starts a glow on the pair. For example, unblocked A, B, C, D,
            // E glow as A–B and C–D, and E is left in whitelistedTiles.
            TalviDex.instance.userState.level.layers.ForEach(layer => 
            {
                layer.tiles.ForEach(tile =>
                {
                    if (!tile.isBlocked())
                    {
                        if (whitelistedTiles == null)
                            whitelistedTiles = new[] { tile };
                        else
                            whitelistedTiles = whitelistedTiles.Append(tile).ToArray();
                                    
                        if (whitelistedTiles.Length == 2)
                        {
                            // StartCoroutine runs the glow up to its first yield before returning.
                            // hintPair is therefore non-null only during that synchronous step.
                            hintPair = whitelistedTiles;
                            StartCoroutine(GlowWhitelistedTiles(hintPair));
                            hintPair = null;
                            whitelistedTiles = null;
                        }
                    }
                });
            });
        }
        
        /// <summary>
        /// Undoes the subscriptions made in Awake and Start.
        /// </summary>
        internal void OnDestroy()
        {
            AdjustmentsComponent.instance.Unregister(this);
            TalviDex.instance.player.OnVIP -= OnVIP;
            LevelManager.instance.OnAddBooster -= OnAddBooster;
            TalviDex.instance.eventManager.RemoveListener(Events.Type.QUEUED_CO_RUTINE, StartFinishableCoroutine);
            TalviDex.instance.eventManager.RemoveListener<Level>(Events.Type.LEVEL_FINISHED, LevelOnFinished);
        }

        private void LevelOnFinished(Level level)
        {
            AudioManager.instance.StopMusic();
        }

        /// <summary>
        /// Only the CanvasGroup alpha changes; the GameObject stays active.
        /// </summary>
        internal void Show(bool visible)
        {
            transform.GetComponent<CanvasGroup>().alpha = visible ? 1f : 0f;
        }

        private void Update()
        {
            UpdateScaleAndPosition();
        }
        
        /// <summary>
        /// Computes the board's aspect ratio: grid width over grid height plus 350 for the tray and
        /// 100 for the hint strip. If the board fits by width, scale fits the columns; otherwise it
        /// fits rows plus one. Example: 8×10 grid of 100-unit tiles gives 800/1450 ≈ 0.55. In an
        /// 800×1200 rect, 0.55×800 &lt; 1200, so the ratio is (800/8)/100 = 1.0.
        /// </summary>
        float GetRecommendedScaleRatio()
        {
            var gridColCount = TalviDex.instance.userState.level.gridColCount;
            var gridRowCount = TalviDex.instance.userState.level.gridRowCount;
            var tileHUDWidth = TileView.width;
            var tileHUDHeight = TileView.height;
            var tileTrayHeight = 350f;
            var tileHintDisplayHeight = 100f;

            var aspectRatio = gridColCount * tileHUDWidth / (gridRowCount * tileHUDHeight + tileTrayHeight + tileHintDisplayHeight);

            RectTransform gridRectTransform = GameView.instance.hud.playerView.tileGridView.GetComponent<RectTransform>();

            return (aspectRatio * gridRectTransform.rect.width < gridRectTransform.rect.height) ? (gridRectTransform.rect.width / gridColCount) /  tileHUDWidth : (gridRectTransform.rect.height / (gridRowCount + 1)) / tileHUDHeight;
        }
        
        /// <summary>
        /// Pulls the raw ratio toward 1 by the configured factor. With a factor of 0.5, a raw 1.4
        /// becomes 1.2 and a raw 0.6 becomes 0.8.
        /// </summary>
        private void UpdateScaleAndPosition()
        {
            scaleRatio = GetRecommendedScaleRatio();

            if (scaleRatio > 1f)
            {
                scaleRatio = 1f + (scaleRatio - 1f) * TalviDex.instance.configuration.giveSpaceRatioFromLevelView;
            }
            else if (scaleRatio < 1f)
            {
                scaleRatio = 1f - ((1f - scaleRatio) * TalviDex.instance.configuration.giveSpaceRatioFromLevelView);
            }
            // NaN fails both comparisons above, so it reaches this check unchanged and falls back
            // to 0.3.
            if (float.IsNaN(scaleRatio))
            {
                scaleRatio = 0.3f;
            }

            // The threshold keeps the scale, VIP refresh and tray update from being reapplied
            // every frame when nothing changed.
            if (UnityEngine.Mathf.Abs(scaleRatio - previousScaleRatio) > 0.00001f)
            {
                // Applied slightly under the ratio; a ratio of 1.0 gives a local scale of 0.985.
                transform.localScale = Vector3.one * (scaleRatio - 0.015f);

                if (TalviDex.instance.player.vip)
                {
                    UpdateVIP();
                }

                if (TalviDex.instance.userState.level.numberOfTiles <= 240)
                {
                    GameView.instance.hud.playerView.tileTrayView.OnLevelScaleUpdated();
                }

                previousScaleRatio = scaleRatio;
            }
        }

        /// <summary>
        /// Each call must be matched by one UnblockInput; see inputBlockedCounter.
        /// </summary>
        internal void BlockInput()
        {
            ++inputBlockedCounter;
        }
 
        internal void UnblockInput()
        {
            --inputBlockedCounter;
        }

        /// <summary>
        /// Hands the coroutine to LevelManager's queue instead of starting it here.
        /// </summary>
        internal void QueueFinishableCoroutine(IEnumerator coroutine)
        {
            LevelManager.instance.QueueCoroutine(coroutine);
        }

        internal void StartFinishableCoroutine(IEnumerator coroutine)
        {
            StartCoroutine(StartFinishableCoroutineCo(coroutine));
        }

        /// <summary>
        /// Increments before the wrapped coroutine runs and decrements after it completes. If this
        /// component is destroyed or disabled mid-run, Unity stops the coroutine and the decrement
        /// never happens.
        /// </summary>
        internal IEnumerator StartFinishableCoroutineCo(IEnumerator coroutine)
        {
            ++runningCoroutinesCount;

            yield return coroutine;

            --runningCoroutinesCount;
        }

        /// <summary>
        /// Creates a tile from the prefab under parent and drops it at a random x inside the
        /// configured box, at the configured start height. It assigns an animation file on icon
        /// levels, styles manual hint tiles, and flags booster targets for a flat intro with glow
        /// siblings.
        /// </summary>
        internal override TileView InstantiateTileView(int iconNumber, Transform parent)
        {
            var tilePrefabGameObject = GameView.instance.tilePrefab;
            var tileGameObject = Instantiate(tilePrefabGameObject);
            var configuration = TalviDex.instance.configuration;
            var newTransform = tileGameObject.transform;

            // With worldPositionStays false, the prefab keeps its local values under the parent.
            // The world position is then overwritten below.
            newTransform.SetParent(parent, false);
            newTransform.localPosition = Vector3.zero;

            var randomPosition = Randomize.PointInside(configuration.tileInitialPositionBox.bounds);

            newTransform.position = new Vector3(randomPosition.x, configuration.tileInitialPosY, 0f);

            var tileView = tileGameObject.GetComponent<TileView>();

            // Only non-negative icon numbers on ICON rules with loaded files get an animation
            // file. isIcon is cleared here and set back to true below for manual hint tiles.
            if (iconNumber >= 0 && level.rule.SimpleTileType() == Tile.Type.ICON &&
                GameView.instance.animationLoader.files.Length > 0)
            {
                var animationFile = AnimationLoader.instance.files[iconNumber];

                tileView.animationFile = animationFile;
                tileView.isIcon = false;
            }
            
            if(Array.IndexOf(manualHintTiles, tileView.tile) != -1)
            {
                tileView.isIcon = true;
                var texture = Tile.animationFiles[2].textures[2];
                var sprite = Sprite.Create(texture,
               new Rect(0, 0, 1, 1),
               new Vector2(0.5f, 0.5f), 16);
                tileView.sprite = sprite;
                tileView.image.sprite = sprite;
                var col = GameView.instance.hud.playerView.setting.userInterfaceThemeManager.GetColor("#" + tileView.tile.darkColor);
                // Fully opaque only when the tile's value equals Tile.visibleValue; otherwise
                // fully transparent.
                col.a = tileView.tile.value == Tile.visibleValue ? 1 : 0;
                tileView.image.sprite = tileView.spriteRenderer.sprite = sprite;
                tileView.image.color = tileView.spriteRenderer.color = col;
                tileView.image.SetNativeSize();
                tileView.SpawnDummyIconTile(tileView.animationFile, 2, 2, tileView.tile.value == Tile.visibleValue);
                // With SendMessage's default options, Unity logs an error if no component on the
                // tile defines IconTileLoadFinished.
                tileView.SendMessage("IconTileLoadFinished");
            }

            else if (manualHintTiles.Length > 0)
                {
                // Reached when manual hint tiles exist but this tile is not one of them.
                // Hinted-for-challenge, visible or collect tiles stay opaque, others drop to 0.4
                // alpha, and the Shadow image takes the same alpha.
                tileView.isIcon = false;
                var col = GameView.instance.hud.playerView.setting.userInterfaceThemeManager.GetColor("#" + tileView.tile.darkColor);
                var colGO = tileGameObject.transform.Find("Shadow").GetComponent<Image>();
                col.a = (tileView.hintedForChallenge || tileView.tile.value == Tile.visibleValue || tileView.tile.value == Tile.collectValue) ? 1 : 0.4f;
                Color origCol = colGO.color;
                origCol.a = col.a;
                colGO.color = origCol;
                tileView.image.sprite = tileView.spriteRenderer.sprite = spawnDummyColoredTexture();
                tileView.image.color = tileView.spriteRenderer.color = col;
            }
            // A tile gets a flat intro when it is in the base class's initial booster targets or
            // in the manual list, but only while the base list is non-null.
            if (initialBoosterTargetTiles != null)
                if(Array.IndexOf(initialBoosterTargetTiles, tileView.tile) != -1 || Array.IndexOf(manualInitialBoosterTargetTiles, tileView.tile) != -1)
                {
                    tileView.levelViewInitial = this;
                    tileView.flatIntro = true;
                }

            // Example: manual targets X, Y, Z with lookups 1, 1, 2. X gets Y as a glow sibling, Y
            // gets X, and Z gets none.
            if (Array.IndexOf(manualInitialBoosterTargetTiles, tileView.tile) != -1)
            {
                tileView.glowObject = tileGameObject.transform.Find("TileGlow");
                tileGameObject.transform.Find("TileGlow").gameObject.SetActive(false);
                var lookup = tileView.tile.lookup;
                foreach(var sibling in manualInitialBoosterTargetTiles)
                {
                    if (sibling != tileView.tile && sibling.lookup == lookup)
                    {
                        // Append plus ToArray builds a new array per sibling, so glowSiblings must
                        // already be non-null.
                        tileView.glowSiblings = tileView.glowSiblings.Append(sibling).ToArray();
                    }
                }
            }
            return tileView;
        }

        /// <summary>
        /// The layer shift must be set before base.Initialize runs, and the VIP-adjusted params
        /// decide which shift applies.
        /// </summary>
        internal override void Initialize(Level level, bool calculatePositionsOffset, bool performTileViewUpdate)
        {
            var levelParams = level.ParamsWithVIP();
            if (levelParams.viralMergeTiles && levelParams.ruleName == "loadout")
            {
                layerShiftX = 50;
                layerShiftY = 50;
            }
            else
            {
                var layerShift = level.GetLayerShift();
                layerShiftX = layerShift[0];
                layerShiftY = layerShift[1];
            }
            dragDistance = 50;

            base.Initialize(level, calculatePositionsOffset, performTileViewUpdate);


            isCurrentUserLevelNumberUncapped = level.GetUncapped();

            // An already-built view re-parents every tile view by index and re-initializes the
            // tile sets for the new level.
            if (levelViewInitialized)
            {
                for (var i = 0; i < tileViews.Length; i++)
                {
                    var tileView = tileViews[i];
                    SetParent(tileView, i);
                }

                tileSetsView.Initialize();
            }

            // Keeps the user state pointing at the level this view shows, which Awake's assertion
            // depends on.
            TalviDex.instance.userState.SetLevel(level);
        }

        /// <summary>
        /// For each layer, plays the fly-in sound and tweens the whole view toward the layer shift.
        /// It brings the layer view to zero offset and unit scale, then starts each tile's own
        /// tween 0.03 s apart. Layers are separated by a 0.2 s pause.
        /// </summary>
        internal override IEnumerator AddTileViewsCo(bool animate)
        {
            var configuration = TalviDex.instance.configuration;
            var layerShift = new Vector3(layerShiftX, layerShiftY);
            float shiftSpeed = configuration.minLayerShiftSpeed;

            for (var i = 0; i < level.layers.Count; i++)
            {
                var layerView = layerViews[i];
                var tileViews = layerView.GetComponentsInChildren<TileView>();
                AudioManager.instance.Play(this.layerFlyInAudioClip, volume: this.layerFlyInVolume * (TalviDex.instance.player.playerManagerValue ? 0.7f : 1f));

                // When animating, the faster configured speed is used and every layer is marked as
                // entered. This is repeated on every layer pass.
                if (animate)
                {
                    shiftSpeed = configuration.layerShiftSpeed;
                    foreach (var layerLayers in level.layers)
                    {
                        layerLayers.enteredLevel = true;
                    }
                }
         
                // setSpeed makes LeanTween derive the duration from the distance, so shiftSpeed
                // acts as a speed for this tween.
                LeanTween.moveLocal(gameObject, layerShift, shiftSpeed)
                                      .setSpeed(shiftSpeed)
                                      .setDelay(0.2f)
                                      .setEase(LeanTweenType.easeOutExpo);
                // The layer tween starts after a quarter of shiftSpeed plus 0.2 s. With shiftSpeed
                // 2, that is a 0.7 s delay and a 0.5 s move.
                LeanTween.moveLocal(layerView.gameObject, Vector3.zero, shiftSpeed / 4)
                                      .setDelay(shiftSpeed / 4f + 0.2f);
                LeanTween.scale(layerView.gameObject, Vector3.one, 0.2f)
                                      .setDelay(shiftSpeed / 4f + 0.2f);
                foreach (var tileView in tileViews)
                {
                    var shadowGO = tileView.transform.Find("Shadow");
                    var img = shadowGO.GetComponentInChildren<Image>();
                    img.SetAlpha(UnityEngine.Random.Range(0.7f, 0.9f));
                    // True only when the tile has an owning view and a pair tile, and that view's
                    // hintPair currently contains this tile.
                    bool flatIntro = (tileView.levelViewInitial != null) && (tileView.pairTile != null) ? tileView.levelViewInitial.hintPair != null ? Array.IndexOf(tileView.levelViewInitial.hintPair, tileView.tile) != -1 : false : false;
                    if (flatIntro)
                    {
                        tileView.CheckForPair();
                    }
                    var position = tileView.transform.localPosition;
                    // Target positions are divided by scaleRatio. At a ratio of 0.5, a local x of
                    // 100 targets 200. Non-flat tiles also get a z from Randomize.Double(-150,
                    // -300).
                    var scaleR = 1f / scaleRatio;
                    // The first argument falls from the layer count down to 1 as i rises, so each
                    // layer passes a different value into the 0.3–1.5 delay range.
                    var delay = MonoUtility.MapRange(level.layers.Count- i, 0, level.layers.Count,
                        0.3f,
                        1.5f);
                    StartCoroutine(AddTileViewCo(tileView,
                                    flatIntro ? new Vector3(position.x * scaleR, position.y * scaleR) : new Vector3(position.x * scaleR, position.y * scaleR, Randomize.Double(-150f,-300f)), delay));
                    yield return new WaitForSeconds(0.03f);
                }
                yield return new WaitForSeconds(0.2f);
            }
            // The A/B fetch result is converted to a bool. When it is true, a hint is attempted 5
            // seconds after the last layer lands.
            if (Convert.ToBoolean(ABTestService.instance.fetch(APISerializer.ABTestNodeId.VIRAL_HINT_IMPROVEMENT)))
            {
                StartCoroutine(TryHint());
            }
            GameView.instance.animationLoader.UnloadTiles();
        }
        
        private IEnumerator TryHint()
        {
            yield return new WaitForSeconds(5f);
            StartCoroutine(GetHintCo());
        }
        
        /// <summary>
        /// Hides the shadow and then tweens the tile to position. A flat intro starts at 1.2 scale
        /// with a punch. A paired tile waits for its current tween to stop and then moves with its
        /// partner. Finally the coroutine waits for the tween to stop or arrive.
        /// </summary>
        IEnumerator AddTileViewCo(TileView tileView, Vector3 position, float delay)
        {
            if (tileView.flatIntro)
                AudioManager.instance.Play(AudioManager.instance.wowSound.id, 0.5f);

            // The shadow's alpha and offset are rewritten four times, 0.03 s apart.
            for(int i=0;i<4;i++)
            {
                var shadowGO = tileView.transform.Find("Shadow");
                var img = shadowGO.GetComponentInChildren<Image>();
                img.color = MonoUtility.changeColorAlpha(img.color, 0);
                shadowGO.localPosition = new Vector3(-10, 10, -100);
                yield return new WaitForSeconds(0.03f);
            }

            var tileTransform = tileView.transform;
            if (tileView.flatIntro)
            {
                tileTransform.localScale = Vector3.one * 1.2f;
                TweenService.instance.BeginTween(tileTransform, tileTransform, delay, TweenService.TransformPropType.SCALE);

                // Flat-intro tiles use z 100 instead of the target's z.
                TweenService.instance.BeginTween(tileTransform, new Vector3(position.x, position.y, 100), delay);

                iTween.PunchPosition(tileTransform.gameObject, Vector3.one * 10f, 0.8f);
            } else
            {
                if (tileView.levelViewInitial != null && tileView.pairTile != null)
                {
                    var otherTileView = tileView.levelViewInitial.tileViews.FirstOrDefault(x => x.tile == tileView.pairTile);
                    if (otherTileView != null)
                    {
                        var otherTrans = otherTileView.transform;
                        // Both tiles tween to the same position once this tile's current tween
                        // stops.
                        TweenService.instance.AddStoppedDelegate(tileTransform, () => {
                            TweenService.instance.BeginTween(tileTransform, position, delay);
                            TweenService.instance.BeginTween(otherTrans, position, delay);
                        });
                    }

                }
                else
                {
                    TweenService.instance.BeginTween(tileTransform, position, delay);
                    yield return null;
                }
            }
            float now = Time.time;
            // Vector3 equality in Unity is approximate, so a tween that lands within a tiny
            // distance of the target also ends the wait.
            yield return new WaitUntil(() =>
            {
                return !tileTransform.gameObject.TryGetComponent(out Tween<Vector3> tween) || tween.Stopped || tween.Value == position;
            });

            // If the tween is missing or stopped, the coroutine waits as long again as the first
            // wait took (0.4 s after a 0.4 s wait). It then drops the stop delegate and restarts
            // the tween to position.
            if (!tileTransform.gameObject.TryGetComponent(out Tween<Vector3> t) || t.Stopped)
            {
                yield return new WaitForSeconds(Time.time - now);
                TweenService.instance.RemoveStoppedDelegate(tileTransform);
                yield return null;
                TweenService.instance.BeginTween(tileTransform, position, delay);
                yield return null;
            }
        }

        /// <summary>
        /// Waits a frame, then until no booster power is in use, then to the end of the frame. It
        /// counts a chain, starts running, waits the start delay and dispatches STARTED. After that
        /// it loops each frame until levelRunning is cleared.
        /// </summary>
        internal IEnumerator PlayCo()
        {
            var configuration = TalviDex.instance.configuration;

            levelRunning = false;
            
            yield return null;

            while(GameView.instance.hud.boosterPowerInUse)
            {
                yield return null;
            }

            yield return new WaitForEndOfFrame();

            ++LevelManager.instance.chainCount;

            var dataRule = level.rule;

            levelRunning = true;

            // Only the top (last) layer is put in effect at start.
            layerViews.Last().inEffect = true;

            yield return new WaitForSeconds(configuration.gameStartDelay);

            TalviDex.instance.eventManager.Dispatch(Events.Type.STARTED, this.level);

            while (levelRunning)
            {
                yield return null;

                level.Update();

                // level.Update still runs while input is blocked; spawning, tile checks and hints
                // are skipped.
                if (inputBlocked)
                {
                    continue;
                }

                level.SpawnTiles(Time.deltaTime);

                foreach (var tileView in tileViews)
                {
                    tileView.Check();
                }

                // On COLLECT levels that are not spawning or need ordered tiles, help tiles are
                // spawned as soon as any unmatched SPAWN tile exists. The break limits this to one
                // SpawnHelpTiles call per frame.
                if (dataRule == Level.Rule.COLLECT && (!level.isSpawning || level.layers.First().rule.isOrderRequired))
                {
                    // replace the random tile spawn with a hit tile spawn for finding a pair in collect
                    foreach (var tile in level.tiles)
                    {
                        if (!tile.isMatched && tile.type == Tile.Type.SPAWN)
                        {
                            level.SpawnHelpTiles(Tile.Type.HIT);
                            break;
                        }
                    }
                }
                
                // The spawn-merge hint shows when at least two SPAWN tiles share the value of a
                // matching hit. It needs VIP, more than 3 s since the last hint, and an idle hint
                // view.
                if(TalviDex.instance.player.vip && Time.time - viralSpawnTilesHintLastShownAt > 3f && Time.time - viralSpawnTilesHintLastShownAt > 3f && GameView.instance.hud.viralSpawnMergeHintView.state == "None")
                {
                    var matchingHitResult = level.FindMatchingHit();
                    
                    if(matchingHitResult != null)
                    {
                        var value = matchingHitResult[0].value;
                        var matchingTiles = level.tiles.FindAll(broadTile => broadTile.type == Tile.Type.SPAWN && broadTile.value == value);
                    
                        if(matchingTiles.Count >= 2)
                        { 
                            viralSpawnTilesHintLastShownAt = Time.time;
                            GameView.instance.hud.viralSpawnMergeHintView.Show(true);
                        }
                    }
                }
        
                // With this powerup, the timestamp is not refreshed. The algorithm search
                // therefore repeats each frame while VIP holds and the tray stays at or above the
                // configured length.
                if (TalviDex.instance.userState.PlayerHasPowerupEnabled(Constants.useHintBothPowerId))
                {
                    if (TalviDex.instance.player.vip && Time.time - viralSpawnTilesHintLastShownAt > 3f)
                    {
                        var trays = GameView.instance.hud.playerView.tileTrayView;
                        var trayCount = trays.tileTray.Count();
                        if (trayCount >= Adjustment.instance.Get("tile_tray_pre_balance_hint_reset_length"))
                        {
                            SearchForTileUsingAlgorithm(level.tileViews.Where(tileView => !(tileView.tile.isBlocked())));
                        }
                    }
                }
                else
                {
                    // Without the powerup, VIP players get a hint coroutine at most once every 3
                    // seconds.
                    if (TalviDex.instance.player.vip && Time.time - viralSpawnTilesHintLastShownAt > 3f)
                    {  
                        viralSpawnTilesHintLastShownAt = Time.time;
                        StartCoroutine(GetHintCo());
                    }
                }
            }

            // Colliders are disabled after the finish delay so finished tiles no longer take taps.
            yield return new WaitForSeconds(configuration.gameFinishDelay);
            foreach(var tileView in level.tileViews )
            {
                tileView.GetComponent<Collider2D>().enabled = false;
            }
            LevelManager.instance.chainCount = 0;
            TalviDex.instance.userState.SetLastAction(UserState.LastAction.LEVEL_VIEW_PLAY_CO, 0);

            UserState.RoundType isMatchGame = TalviDex.instance.userState.roundTypeValue;

            // Uncapped levels are treated as round type NONE and finish as ordinary levels unless
            // this is the final match round.
            if (Convert.ToBoolean(level.GetUncapped())) isMatchGame = UserState.RoundType.NONE;

            // A final match round stores match data and dispatches MATCH_FINISHED. A non-final
            // MATCH round dispatches nothing. Any other round fills the streak grid and dispatches
            // LEVEL_FINISHED, which LevelOnFinished hears to stop the music.
            if (isMatchGame == UserState.RoundType.MATCH || level.IsFinalMatchRound())
            {
                if (level.IsFinalMatchRound())
                {
                    TalviDex.instance.userState.SetMatchDataFromMatchLevel();
                    TalviDex.instance.eventManager.Dispatch(Events.Type.MATCH_FINISHED, level);
                }
            }
            else
            {
                level.FillActiveRoundStreakGridToExclude();
                TalviDex.instance.eventManager.Dispatch(Events.Type.LEVEL_FINISHED, level);
            }
        }

        /// <summary>
        /// The current tile's position in tileViews and the clip count go to
        /// MathUtility.CircularIndex. The result is capped at the last clip index.
        /// </summary>
        internal void PlaySelectedSound()
        {
            int index = MathUtility.CircularIndex(Array.IndexOf(this.tileViews, instance.levelTouchHandler.currentTile), this.tileSelectedSounds.Length);
            index = Mathf.Min(this.tileSelectedSounds.Length - 1, index);
            AudioManager.instance.Play(this.tileSelectedSounds[index], volume: this.tileSelectedVolume * (TalviDex.instance.player.playerManagerValue ? 0.7f : 1f));
        }

        /// <summary>
        /// Children are removed from the last index down. Destroy is deferred to the end of the
        /// frame, so the child count is stable during the loop.
        /// </summary>
        internal override void ClearLevel()
        {
            base.ClearLevel();

            for(var i = tileSetsView.transform.childCount - 1; i >= 0; --i)
            {
                var childTransform = tileSetsView.transform.GetChild(i);

                Destroy(childTransform.gameObject);
            }
        }

        /// <summary>
        /// The unit scale can persist until the next frame where the recommended ratio moves more
        /// than 0.00001 from previousScaleRatio.
        /// </summary>
        internal void Continue()
        {
            transform.localScale = Vector3.one;
            TalviDex.instance.userState.SetLastAction(UserState.LastAction.METHOD_CALL, MethodBase.GetCurrentMethod());
        }

        /// <summary>
        /// Builds hints from the level's pairs through its layer, general and viral filters. With
        /// no hints and a visible tile, it pairs that tile with a random matched tile or a random
        /// unblocked unmatched tile. The pair is glowed and sent as a request. With hints, an A/B
        /// value picks the local algorithm or the server.
        /// </summary>
        private void SearchForTileUsingAlgorithm(IEnumerable<TileView> all)
        {
            int hintIntervalValue = hintInterval;

            Tile[] hints = level.FilterHintsByLayerForViral(level.FilterHints(level.FilterHintsByLayer(level.OrganiseIntoPair())));
            // Requires the touch handler to have a current tile.
            Tile currentTile = instance.levelTouchHandler.currentTile.tile;
            Tile visibleTile = level.tiles.FirstOrDefault(x => x.isVisible());
            if (hints.Count() == 0)
            {
                if (visibleTile != null)
                {
                    var allWithoutCurrentTile = all.Where(t => t.tile != currentTile);
                    var matchedTiles = allWithoutCurrentTile.Where(t => t.tile.isMatched);
                    var unblockedUnmatchedTiles = allWithoutCurrentTile.Where(t => !t.tile.isMatched && !t.tile.isBlocked());
                    Tile[] result = null;
                    // With hintInterval 3, four matched candidates pick a matched tile. Three fall
                    // through to the unblocked unmatched tiles, and with none of those, nothing is
                    // hinted.
                    if (matchedTiles.Count() > hintIntervalValue)
                    {
                        result = new Tile[]
                        {visibleTile, matchedTiles.ToList()[UnityEngine.Random.Range(0, matchedTiles.Count())].tile};
                    }
                    else
                    {
                        if (unblockedUnmatchedTiles.Count() > 0)
                        {
                            result = new Tile[]
                            {visibleTile, unblockedUnmatchedTiles.ToList()[UnityEngine.Random.Range(0, unblockedUnmatchedTiles.Count())].tile};
                        }
                    }
                    if(result != null)
                    {
                        StartCoroutine(GlowWhitelistedTiles(result));
                        // result[0] is always the visible tile here, so the hinted index is
                        // result[1]'s.
                        FetchAndHint(new ABTestService.SpawnBackTrayHintRequest()
                        {
                            visibleTileIndex = visibleTile.index,
                            hintedTileIndex = visibleTile.index == result[0].index ? result[1].index : result[0].index,
                        });
                    }
                }
            } else
            {
                if (Convert.ToBoolean(ABTestService.instance.fetch(APISerializer.ABTestNodeId.SPAWN_BACK_DEMO_CASE)))
                {
                    AlgorithmHint();
                }
                else
                {
                    // send it back to server, and this case get decided server side, and server will return us a hint if there's one needed
                    FetchAndHintFromServer(visibleTile);
                }
            }
        }

        /// <summary>
        /// Like SearchForTileUsingAlgorithm, but candidates come from the current tile's matching
        /// tiles. The glow is awaited, and hintPair is held for its whole duration so
        /// AddTileViewsCo can see it.
        /// </summary>
        private IEnumerator GetHintCo()
        {
            int hintIntervalValue = hintInterval;
            Tile[] hints = level.FilterHintsByLayer(level.FilterHints(level.FilterHintsByLayer(level.OrganiseIntoPair())));
            var currentTile = instance.levelTouchHandler.currentTile;
            if (hints.Count() == 0)
            {
                var otherTiles = currentTile.GetMatchingTiles();
                var matchedTiles = otherTiles.Where(t => t.tile.isMatched).ToList();
                var allRemainTiles = otherTiles.Where(t => !t.tile.isMatched).ToList();
                // When there are more matched candidates than hintInterval, a random matched one
                // is paired with the current tile. Otherwise a random unmatched one is used, if
                // any exists.
                if (matchedTiles.Count() > hintIntervalValue)
                {
                    hintPair = new Tile[]
                    {
                        currentTile.tile,
                        matchedTiles[UnityEngine.Random.Range(0, matchedTiles.Count)].tile,
                    };

                    yield return StartCoroutine(GlowWhitelistedTiles(hintPair));

                    hintPair = null;
                }
                else if (allRemainTiles.Count() > 0)
                {
                    hintPair = new Tile[]
                    {
                        currentTile.tile,
                        allRemainTiles[UnityEngine.Random.Range(0, allRemainTiles.Count)].tile,
                    };

                    yield return StartCoroutine(GlowWhitelistedTiles(hintPair));

                    hintPair = null;
                }
            }
        }
    }
}
