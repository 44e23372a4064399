/*
 * Runs a block-placing puzzle on a square grid of slots. Setup, CreateGrid and CreatePieces lay
 * out the frame, score panel and grid from the screen bounds and the chosen difficulty, then spawn
 * three random pieces below the grid. A dropped piece goes through CheckPiece and Place, which
 * mark its cells as taken. CheckScore clears every full row and column, adds to the score, pops
 * the cleared slots outward from the piece and respawns pieces once all three are used.
 * TryGameOver runs after pops finish and, when no remaining piece fits, fades the UI, saves the
 * record and period scores and shows the result panel. The slots grid, alivePieces, turns, streak
 * and the popping counter are shared by all of these steps.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using SKUnityToolkit;
using TMPro;
using UnityEngine;
using UnityEngine.Rendering.Universal;
using UnityEngine.UI;
using Random = UnityEngine.Random;

namespace CalveNor.TalviDex.BlockPuzzle
{
    /// <summary>
    /// Relies on the base controller for Start, Inizializza, the canTap flag, the controller
    /// reference and GameFinishedSingle.
    /// </summary>
    public class BlockPuzzleController : ControllerLivello
    {
        /// <summary>
        /// Set in Awake and cleared in OnDestroy, so it is null before this component wakes and
        /// after it is destroyed.
        /// </summary>
        public static BlockPuzzleController instance;

        // Il gioco del gestore, il punteggio della partita e il record, il messaggio della serie
        private BloccoGioco livello;
        private HighscoreDataBlock score;
        private int maxScore;
        /// <summary>
        /// Only assigned in MigrateOldData, from the current difficulty setting.
        /// </summary>
        private int difficolta;
        /// <summary>
        /// Recomputed after each successful placement and again at game over; what it counts
        /// depends on the difficulty, as traced in TryGameOverRoutine.
        /// </summary>
        private float scorePieceLeft;
        /// <summary>
        /// Number of running pop animations; TryGameOver does nothing while it is above zero, so a
        /// game can't end while slots are still being freed.
        /// </summary>
        private int popping;
        public TMP_Text scoreMessage;

        public Camera myCamera;

        public GameObject tile;
        public Color color1;
        public Color color2;

        public Transform gridParent;
        /// <summary>
        /// Passed straight to GridCell.CreateGrid as the spacing between cells.
        /// </summary>
        public float gridDistance;
        /// <summary>
        /// Used as the inset on all four sides of each slot and subtracted twice from the width
        /// used to scale pieces.
        /// </summary>
        public float margin;
        /// <summary>
        /// Upper bound on the grid width in world units; CreateGrid divides it by the grid side to
        /// get the cell size.
        /// </summary>
        public float maxScale;
        /// <summary>
        /// World size of one cell, set in CreateGrid and used for spacing the score panel, spawn
        /// points and streak label.
        /// </summary>
        private float scale;

        /// <summary>
        /// Indexed [x, y]; both sides equal the grid side chosen by difficulty.
        /// </summary>
        private Slot[,] slots;
        /// <summary>
        /// Hold the screen's world bounds until CreateGrid replaces them with the grid's corners.
        /// </summary>
        private Vector2 bottomLeft;
        private Vector2 topRight;
        /// <summary>
        /// Slots tinted by SetTiles as a preview of where the dragged piece would go.
        /// </summary>
        private List<Slot> highlight = new List<Slot>();
        private HashSet<Slot> scoreHighlight = new HashSet<Slot>();

        /// <summary>
        /// Full piece catalogue; CreatePieces splits it into the three per-difficulty pools.
        /// </summary>
        [SerializeField] private List<PieceInfo> pieces;
        [SerializeField] private List<Grid> grids;
        [SerializeField] private GameObject piecePrefab;
        [SerializeField] private GameObject pieceTilePrefab;
        /// <summary>
        /// Pieces waiting to be placed; when it reaches zero CheckScore respawns a new set of
        /// three.
        /// </summary>
        public List<Piece> alivePieces;
        /// <summary>
        /// Anchors left, middle and right of the grid, repositioned in CreateGrid once the grid
        /// size is known.
        /// </summary>
        [SerializeField] private Transform left;
        [SerializeField] private Transform middle;
        [SerializeField] private Transform right;
        [SerializeField] private Transform frameTop;
        [SerializeField] private Transform frameBottom;
        [SerializeField] [Range(0F, 1F)] private float pieceHeightRate;

        public GameObject gameOver;
        [Header("Grid")] public float spawnDuration;
        public AnimationCurve spawnCurve;
        [Header("UI")]
        public Canvas scoreCanvas;
        public RectTransform scoreRectTransform;
        public float scoreTopDistance;
        public float distanceTextGrid;
        private int turns;
        private int streak;
        [Header("Frame")]
        public GameObject frame;
        [Header("Between piece and score animations")]
        public float delayBeforeAnimation;
        public float delayBetweenPops;
        public GameObject solveParticle;

        [Header("GAME MANAGER")]
        public Vector3 difficulty;
        /// <summary>
        /// Filled in CreatePieces; CreatePiece draws from the one matching the current difficulty.
        /// </summary>
        private List<PieceInfo> easyPieces;
        private List<PieceInfo> mediumPieces;
        private List<PieceInfo> hardPieces;
        
        [Header("Streak")] public GameObject streakObject;
        public TMP_Text streakText;
        /// <summary>
        /// Indexed by streak minus threshold in StreakRoutine, with the last entry used as the
        /// fallback colour.
        /// </summary>
        public Color[] streakColors;
        /// <summary>
        /// Scale targets for the streak label, indexed like streakColors; GetScoreMessageColorSound
        /// bounds the index by this length, so streakColors needs at least as many entries.
        /// </summary>
        public float[] streakSizes;
        public float streakScaleDuration;
        public float streakStayDuration;
        public float streakFadeDuration;
        public AnimationCurve streakScaleCurve;

        /// <summary>
        /// Keeps the running streak animation so Streak can stop it before starting the next one.
        /// </summary>
        private IEnumerator streakRoutine;

        [Header("Combo parameters")]
        public Color comboColor;
        [Header("Try game over")]
        public RectTransform textRectTransform;
        public GameObject newScoreObject;
        public GameObject noNewScoreObject;
        public TMP_Text newScoreText;
        public float durationBeforeFadeOut;
        public float fadeOutDuration;
        public AnimationCurve fadeOutCurve;
        public float uiFadeOutDuration;
        
        public TMP_Text scoreText;
        public GameObject[] easyElement;
        public GameObject[] mediumElement;
        public GameObject[] hardElement;
        public Image badge;
        public TMP_Text scoreBadge;
        public TMP_Text scoreDaily;
        public TMP_Text scoreWeekly;
        public TMP_Text scoreMonthly;
        public TMP_Text scoreAllTime;

        [Header("Sound")]
        public AudioClip pickPieceSound;
        public AudioClip dropPieceSound;
        public AudioClip returnPieceSound;
        public AudioClip normalScoreSound;
        public AudioClip comboScoreSound;
        public AudioClip streakScoreSound;
        public AudioClip gameOverSound;

        [Header("Strings")]
        public StringaTradotta streakString;
        public StringaTradotta comboString;

        /// <summary>
        /// Fixes the game type, starts an empty score and reads the stored best score for the
        /// current difficulty.
        /// </summary>
        private void Awake()
        {
            instance = this;
            livello = BloccoGioco.BLOCK_PUZZLE;
            score = new HighscoreDataBlock();
            int difficolta = GestoreNew.GetDifficoltaBlockPuzzle();
            maxScore = GestoreNew.GetHighscore(livello, difficolta);
        }

        private void OnDestroy()
        {
            instance = null;
        }

        /// <summary>
        /// Calls the base Start first, then lets the tutorial handler act, then reads legacy score
        /// keys.
        /// </summary>
        public override void Start()
        {
            base.Start();
            TutorialHandler.TryHandleCurrent(TutorialHandler.Mode.Standard);

            //MigrateOldData
            MigrateOldData();
        }

        public Slot[,] GetSlots()
        {
            return slots;
        }

        /// <summary>
        /// Places the camera-independent layout from screen bounds: top and bottom frames at half
        /// the screen height, side anchors at half the screen width.
        /// </summary>
        private void Setup()
        {
            scoreCanvas.enabled = false;
            myCamera.orthographic = true;
            frameBottom.localPosition = new Vector3(0, (SKScreen.getScreenWorldBounds().bl.y / 2), 50);
            frameTop.localPosition = new Vector3(0, (SKScreen.getScreenWorldBounds().tr.y / 2), 50);
            alivePieces = new List<Piece>();
            left.localPosition = new Vector3(SKScreen.getScreenWorldBounds().bl.x / 2, middle.localPosition.y, 11);
            right.localPosition = new Vector3(SKScreen.getScreenWorldBounds().tr.x / 2, middle.localPosition.y, 11);
            (right.position, right.eulerAngles) = (left.position, left.eulerAngles);
            right.localScale = new Vector3(-1, 1, 1);
            // Finché non c'è la griglia, lo spazio per lei è lo schermo
            (bottomLeft, topRight) = SKScreen.getScreenWorldBounds();
        }

        /// <summary>
        /// Order matters: Setup provides the bounds CreateGrid needs, and CreateGrid provides the
        /// grid corners and cell size CreatePieces uses for spawn points. The score is reset last
        /// for a fresh game.
        /// </summary>
        public override void Inizializza()
        {
            base.Inizializza();
            Setup();
            CreateGrid();
            CreatePieces();
            UpdatePiecesAvailability();
            score = new HighscoreDataBlock();
        }

        /// <summary>
        /// Applies the colour lookup texture from the scriptable object to the render pipeline
        /// asset and scales the background to the screen aspect. Example: a 1080x1920 screen gives
        /// 0.5625; with a sprite size of (10, 20) the scale is 0.5625 / 10 * 20 = 1.125.
        /// </summary>
        private void AdjustBackground()
        {
            var gymSO = SKResources.FindObjectOfTypeWithSKResourceName<BlockPuzzleSO>("Block Puzzle SO");
            var gymURD = SKResources.FindObjectOfTypeWithSKResourceName<UniversalRenderPipelineAsset>("Block Puzzle Renderer");
            var gym = gymSO.setting;
            gymURD.colorGradingLut = gym.colorLut;
            var backgroundImage = gymSO.backgroundImage.GetComponentInChildren<SpriteRenderer>();
            var prefabScaling = (float)Screen.width / Screen.height / backgroundImage.size.x * backgroundImage.size.y;
            gymSO.backgroundImage.transform.localScale = new Vector3(prefabScaling, prefabScaling, prefabScaling);
        }

        /// <summary>
        /// Sizes the cells, places the score panel and frames, builds the slots and then re-anchors
        /// the piece spawn area around the finished grid.
        /// </summary>
        private void CreateGrid()
        {
            // Picks the grid side for the current difficulty; this ternary is repeated wherever
            // the side is needed.
            var difficultyInfo = GestoreNew.GetDifficoltaBlockPuzzle() == 0 ? difficulty[0] :
                                 GestoreNew.GetDifficoltaBlockPuzzle() == 1 ? difficulty[1] :
                                                                              difficulty[2];
            // If maxScale is wider than the available space the grid fills that space, otherwise
            // it is capped at maxScale. Example: width 5, maxScale 6, side 8 gives 5 / 8 = 0.625;
            // width 10 gives 6 / 8 = 0.75.
            scale = maxScale > topRight.x - bottomLeft.x
                        ? (topRight.x - bottomLeft.x) / difficultyInfo
                        : maxScale / difficultyInfo;

            // Makes the score panel's height match the grid width in world units. Example: scale
            // 0.625 and side 8 give a 5-unit grid; with sizeDelta.y 100 the panel scale is 0.05.
            var scoreBackgroundLocalScaleY = scale * difficultyInfo / scoreRectTransform.sizeDelta.y;
            var worldSize = SKScreen.getScreenWorldBounds();
            var elementScale = GestoreNew.GetDifficoltaBlockPuzzle() == 0
                                   ? (worldSize.tr.y * 2 - (difficultyInfo + 2) * scale)
                                   : (worldSize.tr.y - difficultyInfo * scale) / 2 / GetComponent<BackgroundAttivo>().background_.transform.localScale.y;
            scoreRectTransform.transform.localScale = new Vector3(scoreBackgroundLocalScaleY, scoreBackgroundLocalScaleY, scoreBackgroundLocalScaleY);
            // At this point topRight is still the screen bound from Setup, so the panel is placed
            // relative to the screen, one cell plus a share of the screen height above it.
            scoreRectTransform.position = new Vector3(0, topRight.y + scale + ((topRight.y - bottomLeft.y) * scoreTopDistance), 0);
            textRectTransform.localScale = new Vector3(scoreBackgroundLocalScaleY, scoreBackgroundLocalScaleY, scoreBackgroundLocalScaleY);
            textRectTransform.position = scoreRectTransform.position + new Vector3(0, textRectTransform.rect.height * scoreBackgroundLocalScaleY / 2, 0);
            (bottomLeft, topRight) = GridCell.CreateGrid(gridParent, difficultyInfo, scale, color1, color2, gridDistance);
            slots = GridCell.Slots(gridParent, (int)difficultyInfo);
            // Difficulty 0 turns elementScale into a frame width relative to the grid top; other
            // difficulties apply it to the background first and halve it for the frames.
            if (GestoreNew.GetDifficoltaBlockPuzzle() == 0) elementScale = (elementScale - scale) / topRight.y - (margin);
            else
            {
                GetComponent<BackgroundAttivo>().background_.transform.localScale = new Vector3(elementScale, elementScale, elementScale);
                elementScale /= 2;
            }

            frameTop.transform.localScale = new Vector3(elementScale, 1, 1);
            frameBottom.transform.localScale = new Vector3(elementScale, 1, 1);
            for (var x = 0; x < difficultyInfo; x++)
            {
                for (var y = 0; y < difficultyInfo; y++)
                {
                    // Every slot gets its grid index, cell size and the same margin on all four
                    // sides.
                    slots[x, y].Setup(gridParent, x, y, scale, new Vector4(margin, margin, margin, margin));
                }
            }
            (left.position, middle.position, right.position) = (
                new Vector3((bottomLeft.x - scale) / 2, (topRight.y - scale + bottomLeft.y) / 2, left.position.z),
                new Vector3((topRight.x - bottomLeft.x) / 2 + bottomLeft.x, (topRight.y + bottomLeft.y) / 2, middle.position.z),
                new Vector3((topRight.x + scale) / 2, (topRight.y - scale + bottomLeft.y) / 2, right.position.z)
            );
            // The frame sits midway between the left and right spawn anchors and its height
            // excludes the score panel's scaled height.
            frame.transform.position = new Vector3((((topRight.x + scale) / 2) + ((bottomLeft.x - scale) / 2)) / 2, (topRight.y + bottomLeft.y - scoreRectTransform.rect.height * scoreRectTransform.transform.localScale.y) / 2, 0);
            frame.transform.localScale = new Vector3((((topRight.x - scale) / 2) - ((bottomLeft.x + scale) / 2)), (topRight.y - bottomLeft.y - scoreRectTransform.rect.height * scoreRectTransform.transform.localScale.y), 0);
            // Setting each sprite's size to the inverse of its lossy scale makes it draw one world
            // unit across whatever the frame's scale is.
            frame.GetComponentsInChildren<SpriteRenderer>().ForEach(it =>
            {
                it.size = new Vector2(1 / it.transform.lossyScale.x, 1 / it.transform.lossyScale.y);
            });
        }

        /// <summary>
        /// Spawns one random piece from the current difficulty's pool at the given point, turned by
        /// 0, 90, 180 or 270 degrees since the integer Random.Range excludes 4.
        /// </summary>
        public void CreatePiece(Vector3 position)
        {
            var difficultyInfo = GestoreNew.GetDifficoltaBlockPuzzle() == 0 ? difficulty[0] :
                                 GestoreNew.GetDifficoltaBlockPuzzle() == 1 ? difficulty[1] :
                                                                              difficulty[2];
            var pieceList = GestoreNew.GetDifficoltaBlockPuzzle() == 0 ? easyPieces :
                            GestoreNew.GetDifficoltaBlockPuzzle() == 1 ? mediumPieces :
                                                                         hardPieces;
            var pieceInfo = pieceList[Random.Range(0, pieceList.Count)];
            var piece = Instantiate(
                                    piecePrefab,
                                    position,
                                    Quaternion.Euler(0, 0, 90 * Random.Range(0, 4))
                                   )
                                  .GetComponent<Piece>();
            // Width between the side anchors minus both margins, shared across the grid side.
            var scaleFactor = (middle.localPosition.x * 2 - (margin * 2)) / difficultyInfo;
            piece.transform.localScale = new Vector3(scaleFactor, scaleFactor, 1);
            piece.Setup(piecePrefab, pieceTilePrefab, pieceInfo, scale, spawnDuration, spawnCurve);
            pieceHeightRate
                = (float)pieceInfo.shape.GetLength(0) / GestoreNew.GetDifficoltaBlockPuzzle() == 0 ? pieces.Count :
                  GestoreNew.GetDifficoltaBlockPuzzle() == 1                                       ? hardPieces.Count :
                  ((difficultyInfo - 1.5F) / difficultyInfo)
                  * pieceHeightRate * (right.localPosition.x - left.localPosition.x) / (scale * difficultyInfo) / scaleFactor;
        }

        /// <summary>
        /// Rebuilds the pools on every call: difficulty 0 uses only easy pieces, difficulty 1 easy
        /// and medium together, difficulty 2 only hard ones. Spawning itself is spread over frames
        /// by the coroutine.
        /// </summary>
        public void CreatePieces()
        {
            easyPieces = pieces.Where(piece => piece.difficulty == Difficolta.Facile).ToList();
            mediumPieces = pieces.Where(piece => piece.difficulty == Difficolta.Facile || piece.difficulty == Difficolta.Medio).ToList();
            hardPieces = pieces.Where(piece => piece.difficulty == Difficolta.Difficile).ToList();
            StartCoroutine(CreatePiecesRoutine());
        }
        
        /// <summary>
        /// Destroys the Piece-tagged children under the grid parent, then spawns a new piece at
        /// each of three points one cell below the grid.
        /// </summary>
        private IEnumerator CreatePiecesRoutine()
        {
            foreach (Transform child in gridParent.GetComponentsInChildren<Transform>())
                if (child.CompareTag("Piece"))
                    Destroy(child.gameObject);
            var difficultyInfo = GestoreNew.GetDifficoltaBlockPuzzle() == 0 ? difficulty[0] :
                                 GestoreNew.GetDifficoltaBlockPuzzle() == 1 ? difficulty[1] :
                                                                              difficulty[2];;
            var scaleFactor = (middle.localPosition.x * 2 - (margin * 2)) / difficultyInfo;
            // Points are left of the grid, under its centre and right of it; all three
            // difficulties use the same three.
            Vector3[] positions = GestoreNew.GetDifficoltaBlockPuzzle() == 0 ? new Vector3[] {
                new Vector3(bottomLeft.x - scale, bottomLeft.y - scale, 0),
                new Vector3(middle.position.x, bottomLeft.y - scale, 0),
                new Vector3(topRight.x + scale, bottomLeft.y - scale, 0)
            } : GestoreNew.GetDifficoltaBlockPuzzle() == 1 ? new Vector3[] {
                new Vector3(bottomLeft.x - scale, bottomLeft.y - scale, 0),
                new Vector3(middle.position.x, bottomLeft.y - scale, 0),
                new Vector3(topRight.x + scale, bottomLeft.y - scale, 0)
            } : new Vector3[] {
                new Vector3(bottomLeft.x - scale, bottomLeft.y - scale, 0),
                new Vector3(middle.position.x, bottomLeft.y - scale, 0),
                new Vector3(topRight.x + scale, bottomLeft.y - scale, 0)
            }; ;
            foreach (Vector3 position in positions)
            {
                // Each spawn waits 0.1 seconds first, so three pieces take about 0.3 seconds to
                // appear.
                yield return new WaitForSeconds(0.1F);
                CreatePiece(position);
            }
        }

        /// <summary>
        /// Asks each live piece to refresh its isAvailable flag against the current slots.
        /// </summary>
        public void UpdatePiecesAvailability()
            {
            foreach (Piece piece in alivePieces)
            {
                piece.PieceAvailability();
            }
        }

        /// <summary>
        /// Used by CheckScore with a delay that roughly matches the pop animation.
        /// </summary>
        private IEnumerator TryGameOverDelayed(float delay)
        {
            yield return new WaitForSeconds(delay);
            TryGameOver();
        }

        public void TryGameOver()
        {
            // Finita solo quando nessun pezzo entra più nella griglia, a caselle scoppiate
            UpdatePiecesAvailability();
            // Stops if input is already blocked, pops are running, the next set of pieces has not
            // spawned yet, or any piece still fits; clearing canTap then blocks a second run.
            if (!canTap || popping > 0 || alivePieces.Count == 0 || alivePieces.Any(it => it.isAvailable)) return;
            canTap = false;
            // Outside play mode or on an inactive component the routine can't run as a coroutine,
            // so it is stepped through at once.
            if (Application.isPlaying && isActiveAndEnabled)
                StartCoroutine(TryGameOverRoutine());
            else
                TryGameOverCall();
        }

        /// <summary>
        /// Uses unscaled time so the fade runs even when the time scale is changed. Example: with
        /// uiFadeOutDuration 0.5, after 0.25 seconds alpha is 1 - 0.25 / 0.5 = 0.5; the clamp makes
        /// the last step land exactly on 0.
        /// </summary>
        private IEnumerator FadeOutUI()
        {
            var counter = 0F;
            while (true)
            {
                counter = Mathf.Clamp(counter + Time.unscaledDeltaTime, 0, uiFadeOutDuration);
                scoreCanvas.GetComponent<CanvasGroup>().alpha = 1 - counter / uiFadeOutDuration;
                if (counter >= uiFadeOutDuration) break;
                yield return null;
            }
        }

        /// <summary>
        /// Fades the UI, waits, stores and reports scores, fills the result panel and finally
        /// reports the finished game to the base controller.
        /// </summary>
        private IEnumerator TryGameOverRoutine()
        {
            StartCoroutine(FadeOutUI());
            yield return new WaitForSeconds(durationBeforeFadeOut);
            var difficultyInfo = GestoreNew.GetDifficoltaBlockPuzzle() == 0 ? difficulty[0] :
                                 GestoreNew.GetDifficoltaBlockPuzzle() == 1 ? difficulty[1] :
                                                                              difficulty[2];
            // Difficulty 0 counts taken slots; difficulty 1 counts free slots minus the smallest
            // remaining piece (9 if none); difficulty 2 counts free slots minus all remaining
            // piece sizes (1 if none). Example: 8x8 with 40 taken and pieces of size 3 and 5 gives
            // 21 for difficulty 1 and 16 for difficulty 2.
            scorePieceLeft
                = GestoreNew.GetDifficoltaBlockPuzzle() == 0 ?
                      slots.Cast<Slot>().Count(it => it.isTaken()) :
                      GestoreNew.GetDifficoltaBlockPuzzle() == 1 ?
                          difficultyInfo * difficultyInfo - slots.Cast<Slot>().Count(it => it.isTaken())
                          - (alivePieces.Count > 0 ? alivePieces.Min(it => it.pieceInfo.size) : 9) :
                          difficultyInfo * difficultyInfo - slots.Cast<Slot>().Count(it => it.isTaken())
                          - (alivePieces.Count > 0 ? alivePieces.Sum(it => it.pieceInfo.size) : 1);
            
            // Read before any write so the record checks below compare against the previous best.
            var bestScore = GestoreNew.GetHighscore(livello, GestoreNew.GetDifficoltaBlockPuzzle());
            var badgeColors = GestoreNew.GetCurrentLevelColorTable;
            var badgeIconIndex = GestoreNew.GetCurrentBlockPuzzleSkin(GestoreNew.GetDifficoltaBlockPuzzle());
            // Only a strictly higher total replaces the record and is submitted; an equal total
            // counts as no new record.
            if (score.total > bestScore)
            {
                GestoreNew.SetHighscore(livello, GestoreNew.GetDifficoltaBlockPuzzle(), score.total);
                GestoreNew.ScoreReport.SubmitScore(
                                                   (int)livello,
                                                   GestoreNew.GetDifficoltaBlockPuzzle(),
                                                   score.total,
                                                   GestoreNew.GetCurrentBlockPuzzleSkin(GestoreNew.GetDifficoltaBlockPuzzle()),
                                                   GestoreNew.GetCurrentLevelColorTable,
                                                   GestoreNew.GetCurrentLevelSkin(livello),
                                                   GestoreNew.NicknameDaInviareAlServer,
                                                   GestoreNew.DailyScorePrizes.Find(it => it.bloccoGioco == livello).TimeToReset.Seconds
                                                  );
            }

            // Shows only the element group for the current difficulty; a value outside 0 to 2
            // leaves every group as it was.
            switch (GestoreNew.GetDifficoltaBlockPuzzle())
            {
                case 0:
                    foreach (var easyElement in easyElement)
                        easyElement.SetActive(true);
                    foreach (var mediumElement in mediumElement)
                        mediumElement.SetActive(false);
                    foreach (var hardElement in hardElement)
                        hardElement.SetActive(false);
                    break;
                case 1:
                    foreach (var easyElement in easyElement)
                        easyElement.SetActive(false);
                    foreach (var mediumElement in mediumElement)
                        mediumElement.SetActive(true);
                    foreach (var hardElement in hardElement)
                        hardElement.SetActive(false);
                    break;
                case 2:
                    foreach (var easyElement in easyElement)
                        easyElement.SetActive(false);
                    foreach (var mediumElement in mediumElement)
                        mediumElement.SetActive(false);
                    foreach (var hardElement in hardElement)
                        hardElement.SetActive(true);
                    break;
            }
            scoreText.text = score.total.ToString();
            badge.color = badgeColors.primario.GetColoreSfondoBadge();
            scoreBadge.color = badgeColors.secondario.GetColorePunteggioBadge();

            // Each period keeps one score entry per skin id; the total is saved into the entry for
            // the current skin before its text is read back.
            var daily = GestoreNew.DailyScorePrizes.Find(it => it.bloccoGioco == livello).Scores.Find(it => it.skinID == badgeIconIndex);
            daily.SaveScore(score.total);
            var weekly = GestoreNew.WeeklyScorePrizes.Find(it => it.bloccoGioco == livello).Scores.Find(it => it.skinID == badgeIconIndex);
            weekly.SaveScore(score.total);
            var monthly = GestoreNew.MonthlyScorePrizes.Find(it => it.bloccoGioco == livello).Scores.Find(it => it.skinID == badgeIconIndex);
            monthly.SaveScore(score.total);
            var allTime = GestoreNew.AllTimeScorePrizes.Find(it => it.bloccoGioco == livello).Scores.Find(it => it.skinID == badgeIconIndex);
            allTime.SaveScore(score.total);
            // Each period's text is built from that period's rank and the current total.
            scoreDaily.text = $"{daily.GetScoreAs(GestoreNew.DailyScorePrizes.Find(it => it.bloccoGioco == livello).rank,            score.total)}";
            scoreWeekly.text = $"{weekly.GetScoreAs(GestoreNew.WeeklyScorePrizes.Find(it => it.bloccoGioco == livello).rank,         score.total)}";
            scoreMonthly.text = $"{monthly.GetScoreAs(GestoreNew.MonthlyScorePrizes.Find(it => it.bloccoGioco == livello).rank,     score.total)}";
            scoreAllTime.text = $"{allTime.GetScoreAs(GestoreNew.AllTimeScorePrizes.Find(it => it.bloccoGioco == livello).rank,       score.total)}";

            // Exactly one of the two panels is shown, decided by the same comparison as the record
            // save.
            newScoreObject.SetActive(score.total > bestScore);
            noNewScoreObject.SetActive(score.total <= bestScore);
            newScoreText.text = $"{score.total}";
            newScoreText.gameObject.GetComponents<QualityColore>().ForEach(it => it.setImpostazioniQualita());
            // Tweens the frame with the fade-out curve while the solve particles play.
            StartCoroutine(SKUnityToolkit.LeanTween.scale3D(frame, frame.transform.localScale, fadeOutDuration, (x, t) => x.localScale = t, fadeOutCurve));
            solveParticle.SetActive(true);
            // The game-over sound and panel come two seconds after the particles start.
            yield return new WaitForSeconds(2);
            AudioManager.Instance.Play(gameOverSound, 1);
            gameOver.SetActive(true);

            scoreCanvas.gameObject.SetActive(false);
            myCamera.enabled = true;
            // Hands the end of the game to the base controller as a single-player game over.
            GameFinishedSingle(Models.GameFinishedState.SINGLE_GAME_OVER, false);
        }

        // Fuori dal ciclo dei frame la fine della partita avviene tutta subito
        private void TryGameOverCall()
        {
            // Each MoveNext runs the routine up to its next yield; the yielded wait objects are
            // discarded, so no time passes between steps.
            var routine = TryGameOverRoutine();
            while (routine.MoveNext()) { }
        }

        /// <summary>
        /// Null slot or piece returns without sound. A successful Place plays the drop sound,
        /// vibrates and refreshes scorePieceLeft with the same rules as at game over; a failed one
        /// plays the return sound at 0.8.
        /// </summary>
        public void CheckPiece(Slot slot, Piece piece)
        {
            if (slot == null || piece == null) return;

            if (Place(slot, piece))
            {
                AudioManager.Instance.Play(dropPieceSound, 1);
                Handheld.Vibrate();
                scorePieceLeft
                    = GestoreNew.GetDifficoltaBlockPuzzle() == 0 ?
                          slots.Cast<Slot>().Count(it => it.isTaken()) :
                          GestoreNew.GetDifficoltaBlockPuzzle() == 1 ?
                              difficulty[GestoreNew.GetDifficoltaBlockPuzzle()] * difficulty[GestoreNew.GetDifficoltaBlockPuzzle()] - slots.Cast<Slot>().Count(it => it.isTaken())
                              - (alivePieces.Count > 0 ? alivePieces.Min(it => it.pieceInfo.size) : 9) :
                              difficulty[GestoreNew.GetDifficoltaBlockPuzzle()] * difficulty[GestoreNew.GetDifficoltaBlockPuzzle()] - slots.Cast<Slot>().Count(it => it.isTaken())
                          - (alivePieces.Count > 0 ? alivePieces.Sum(it => it.pieceInfo.size) : 1);
            }
            else AudioManager.Instance.Play(returnPieceSound, 0.8F);
        }

        /// <summary>
        /// Collects every fully taken column and row, scores them, removes the selected piece and
        /// either shows the running streak or, after the last of three pieces, awards the set bonus
        /// and respawns.
        /// </summary>
        public void CheckScore()
        {
            var columnDrops = new HashSet<Slot>();
            var rowDrops = new HashSet<Slot>();
            for (var x = 0; x < slots.GetLength(0); x++)
            {
                // A column is only examined when its first slot is taken; the inner loop breaks at
                // the first free slot, so exitLoop stays false only when the whole column is
                // taken.
                if (slots[x, 0].isTaken())
                {
                    var exitLoop = false;
                    for (var y = 1; y < slots.GetLength(1); y++)
                    {
                        if (!slots[x, y].isTaken() || y == slots.GetLength(1) - 1)
                        {
                            if (!slots[x, y].isTaken())
                            {
                                exitLoop = true;
                                break;
                            }
                        }
                    }
                    // A full column adds all its slots. Example: on an 8x8 grid a full column adds
                    // 8 slots.
                    if (!exitLoop)
                        for (var y = 0; y < slots.GetLength(1); y++) columnDrops.Add(slots[x, y]);
                }
            }
            // Same test as the columns above, walking each row along x.
            for (var y = 0; y < slots.GetLength(1); y++)
            {
                if (slots[0, y].isTaken())
                {
                    var exitLoop = false;
                    for (var x = 1; x < slots.GetLength(0); x++)
                    {
                        if (!slots[x, y].isTaken() || x == slots.GetLength(0) - 1)
                        {
                            if (!slots[x, y].isTaken())
                            {
                                exitLoop = true;
                                break;
                            }
                        }
                    }
                    if (!exitLoop)
                        for (var x = 0; x < slots.GetLength(0); x++) rowDrops.Add(slots[x, y]);
                }
            }
            // The union counts a slot at the crossing of a full row and a full column once.
            // Example: one full row and one full column on 8x8 give 8 + 8 - 1 = 15 slots.
            var slotsToPop = new HashSet<Slot>();
            slotsToPop.UnionWith(rowDrops);
            slotsToPop.UnionWith(columnDrops);

            // Needs one selected piece in alivePieces with at least one slot recorded by Place;
            // its first slot is the centre the pops spread from.
            var pivotSlot = alivePieces.First(it => it.isSelected).slotsToPop.ToList()[0];

            ScoreAnimation(slotsToPop, alivePieces.First(it => it.isSelected), pivotSlot);
            // Adds a line score for the number of cleared slots, which may be zero.
            score.AddScoreLine(slotsToPop.Count, true, false, false);
            // Counts placements since the last respawn; reset to 0 when the set of three is used
            // up.
            turns++;
            // The selected piece is destroyed and dropped from the list before the emptiness check
            // below.
            Destroy(alivePieces.First(it => it.isSelected).gameObject);
            alivePieces.Remove(alivePieces.First(it => it.isSelected));
            // The last piece of the set was placed: the streak grows, a bonus line is added whose
            // first argument is 1 when nothing was cleared and 0 otherwise, and a new set spawns.
            if (alivePieces.Count == 0)
            {
                streak += 1;
                var difficultyInfo = GestoreNew.GetDifficoltaBlockPuzzle() == 0 ? difficulty[0] :
                                     GestoreNew.GetDifficoltaBlockPuzzle() == 1 ? difficulty[1] :
                                                                                  difficulty[2];
                // The combo flag is true when the set took no more turns than the grid side.
                // Example: side 8 and 3 turns gives true.
                Streak(pivotSlot.transform.position, turns <= difficultyInfo);
                score.AddScoreLine(slotsToPop.Count == 0 ? 1 : 0, false, true, turns <= difficultyInfo);
                turns = 0;
                CreatePieces();
            }
            else Streak(pivotSlot.transform.position, turns <= difficulty[GestoreNew.GetDifficoltaBlockPuzzle()]);
            // Reports the new total to the base controller.
            controller.PuntoSingle(score.total);
            UpdatePiecesAvailability();
            // Waits for the pops to finish before checking for game over. Example:
            // delayBeforeAnimation 0.3, 15 slots and delayBetweenPops 0.05 give 0.3 + 15 * 0.05 =
            // 1.05 seconds.
            StartCoroutine(TryGameOverDelayed(delayBeforeAnimation + slotsToPop.Count * delayBetweenPops));
        }

        /// <summary>
        /// Linear scan over all slots; starting from a point at float.MaxValue makes the first slot
        /// win, and the strict comparison keeps the earlier slot on ties. With zero slots it
        /// returns null.
        /// </summary>
        public Slot GetClosestSlot(Vector2 position)
        {
            var closestPoint = new Vector2(float.MaxValue, float.MaxValue);
            Slot closestSlot = null;
            for (var x = 0; x < slots.GetLength(0); x++)
            {
                for (var y = 0; y < slots.GetLength(1); y++)
                {
                    if (Vector2.Distance(position, closestPoint) > Vector2.Distance(position, slots[x, y].centerPosition))
                    {
                        closestPoint = slots[x, y].centerPosition;
                        closestSlot = slots[x, y];
                    }
                }
            }
            return closestSlot;
        }

        /// <summary>
        /// Maps the piece's shape onto the grid around the given slot and marks those slots taken;
        /// it returns false without marking anything if the piece is unavailable, leaves the grid
        /// or hits a taken slot.
        /// </summary>
        public bool Place(Slot slot, Piece piece)
        {
            if (!piece.isAvailable)
                return false;
            // Finds the given slot in the grid by reference.
            var pivotSlot = slots.Cast<Slot>().First(it => it == slot);
            var slotsToTop = new Slot[piece.pieceInfo.shape.GetLength(0), piece.pieceInfo.shape.GetLength(1)];
            if (pivotSlot == null)
                return false;
            var pivotX = -1;
            var pivotY = -1;
            // Shape rows are walked from the last y down while sy counts up from 0, so shape
            // column y becomes a grid x offset and shape x becomes a grid y offset. Example: a
            // shape with lengths 2 and 3, pivot (0, 0) and slot (4, 4): cell [1, 2] has sy 0 and
            // lands on (4, 5).
            for (int y = piece.pieceInfo.shape.GetLength(1) - 1, sy = 0; y >= 0; y--, sy++)
            {
                for (var x = 0; x < piece.pieceInfo.shape.GetLength(0); x++)
                {
                    if (piece.pieceInfo.shape[x, y])
                    {
                        var xIndex = slot.index.x + sy - piece.pieceInfo.pivot.x;
                        var yIndex = slot.index.y + x - piece.pieceInfo.pivot.y;
                        // Any cell off the grid rejects the whole placement before any slot is
                        // changed.
                        var outOfBounds = xIndex < 0 || yIndex < 0 || xIndex >= slots.GetLength(0) || yIndex >= slots.GetLength(1);
                        if (outOfBounds)
                            return false;
                        if (slots[xIndex, yIndex] == null)
                            return false;
                        if (pivotSlot == slots[xIndex, yIndex]) (pivotX, pivotY) = (xIndex, yIndex);
                        slotsToTop[x, y] = slots[xIndex, yIndex];
                    }
                }
            }
            // Second pass over the same cells rejects on any taken slot and records each target
            // slot in the piece's slotsToPop.
            for (var y = piece.pieceInfo.shape.GetLength(1) - 1; y >= 0; y--)
            {
                for (var x = 0; x < piece.pieceInfo.shape.GetLength(0); x++)
                {
                    if (piece.pieceInfo.shape[x, y])
                    {
                        if (slotsToTop[x, y].isTaken())
                            return false;
                        piece.slotsToPop.Add(slotsToTop[x, y]);
                    }
                }
            }
            // Slots are only marked taken once every cell has passed both passes.
            foreach (Slot pice in piece.slotsToPop) pice.setIsTaken(true);
            // Sets the score message text, colour and sound from the current turns and streak.
            ScoreInformation scoreInformation = GetScoreMessageColorSound(turns + 1 < difficulty[GestoreNew.GetDifficoltaBlockPuzzle()]);
            scoreMessage.text = scoreInformation.text;
            scoreMessage.color = scoreInformation.color;
            AudioManager.Instance.Play(scoreInformation.audioClip, 1);
            return true;
        }

        /// <summary>
        /// threshold is the stored last streak plus one. limitNoStreak is 20 divided by the grid
        /// side in integers: side 8 or 10 gives 2, side 6 gives 3. Enough turns gives the combo
        /// message; a streak below threshold shows how many are left; otherwise the streak offset
        /// picks a colour, falling back to the last colour once past the sizes array.
        /// </summary>
        private BlockPuzzleController.ScoreInformation GetScoreMessageColorSound(bool combo)
        {
            int threshold = (int)PlayerPrefs.GetFloat("LastStreakReached", 0) + 1;
            int limitNoStreak = 20 / (int)difficulty[GestoreNew.GetDifficoltaBlockPuzzle()];
            return turns >= limitNoStreak ? new ScoreInformation(comboString.GetStringaTradotta(), comboColor, comboScoreSound)
                   : streak < threshold                ? new ScoreInformation(streakString.GetStringaTradotta() + (threshold - streak), streakColors[streakColors.Length - 1], streakScoreSound)
                   : streak - threshold < streakSizes.Length ? new ScoreInformation(streakString.GetStringaTradotta() + (streak - threshold), streakColors[streak - threshold], streakScoreSound)
                   : new ScoreInformation(streakString.GetStringaTradotta(), streakColors[streakColors.Length - 1], streakScoreSound);
        }

        /// <summary>
        /// Stops the running streak animation first so only one streak display runs at a time.
        /// </summary>
        public void Streak(Vector2 piecePosition, bool combo)
        {
            if (streakRoutine != null) StopCoroutine(streakRoutine);
            StartCoroutine(streakRoutine = StreakRoutine(piecePosition, combo));
        }

        /// <summary>
        /// Shows the combo or streak label beside the score panel, grows it, holds it, shrinks it
        /// and then may play the streak sound.
        /// </summary>
        public IEnumerator StreakRoutine(Vector2 piecePosition, bool combo)
        {
            var difficultyInfo = GestoreNew.GetDifficoltaBlockPuzzle() == 0 ? difficulty[0] :
                                 GestoreNew.GetDifficoltaBlockPuzzle() == 1 ? difficulty[1] :
                                                                              difficulty[2];
            
            // Same threshold as in GetScoreMessageColorSound: the stored last streak plus one.
            var threshold = (int)PlayerPrefs.GetFloat("LastStreakReached", 0) + 1;
            // Without the combo flag the label takes the combo colour with empty text and only the
            // combo sound plays.
            if (!combo)
            {
                streakObject.transform.position = new Vector3(topRight.x + scale * (31F / 32F), scoreRectTransform.position.y, 0);
                streakText.color = comboColor;
                streakText.gameObject.GetComponents<QualityColore>().ForEach(it => it.setImpostazioniQualita());
                streakText.text = "";
                AudioManager.Instance.Play(comboScoreSound, 1);
                yield return new WaitForSeconds(streakFadeDuration);
            }
            else
            {
                // Below the grid side the label counts down to the threshold using the last colour
                // and size.
                if (streak < difficulty[GestoreNew.GetDifficoltaBlockPuzzle()])
                {
                    textRectTransform.anchoredPosition = new Vector2(0, (bottomLeft.y + topRight.y) / 2 - distanceTextGrid);
                    streakObject.transform.position = new Vector3(topRight.x + scale * (31F / 32F), scoreRectTransform.position.y, 0);
                    streakText.color = streakColors[streakColors.Length - 1];
                    streakText.gameObject.GetComponents<QualityColore>().ForEach(it => it.setImpostazioniQualita());
                    streakText.text = $"{streakString.GetStringaTradotta()}{(threshold - streak)}";
                    StartCoroutine(SKUnityToolkit.LeanTween.scale3D(streakObject, new Vector3(streakSizes[streakSizes.Length - 1], streakSizes[streakSizes.Length - 1]), streakScaleDuration, (x, t) => x.localScale = t, streakScaleCurve));
                    yield return new WaitForSeconds(streakScaleDuration);
                    yield return new WaitForSeconds(streakStayDuration);
                    StartCoroutine(SKUnityToolkit.LeanTween.scale3D(streakObject, new Vector3(2, 2), streakFadeDuration / 2, (x, t) => x.localScale = t, streakScaleCurve));
                    yield return new WaitForSeconds(streakFadeDuration);
                }
                else
                {
                    // Past that, the offset from the threshold picks the colour and size while it
                    // is inside the sizes array; beyond it the last entry is used with the bare
                    // streak text.
                    if (streak - threshold < streakSizes.Length)
                    {
                        textRectTransform.anchoredPosition = new Vector2(0, (bottomLeft.y + topRight.y) / 2 - distanceTextGrid);
                        streakObject.transform.position = new Vector3(topRight.x + scale * (31F / 32F), scoreRectTransform.position.y, 0);
                        streakText.color = streakColors[streak - threshold];
                        streakText.gameObject.GetComponents<QualityColore>().ForEach(it => it.setImpostazioniQualita());
                        streakText.text = $"{streakString.GetStringaTradotta()}{(streak - threshold)}";
                        StartCoroutine(SKUnityToolkit.LeanTween.scale3D(streakObject, new Vector3(streakSizes[streak - threshold], streakSizes[streak - threshold]), streakScaleDuration, (x, t) => x.localScale = t, streakScaleCurve));
                        yield return new WaitForSeconds(streakScaleDuration);
                        yield return new WaitForSeconds(streakStayDuration);
                        StartCoroutine(SKUnityToolkit.LeanTween.scale3D(streakObject, new Vector3(streakSizes[streak - threshold] / 2, streakSizes[streak - threshold] / 2), streakFadeDuration / 2, (x, t) => x.localScale = t, streakScaleCurve));
                        yield return new WaitForSeconds(streakFadeDuration);
                    }
                    else
                    {
                        textRectTransform.anchoredPosition = new Vector2(0, (bottomLeft.y + topRight.y) / 2 - distanceTextGrid);
                        streakObject.transform.position = new Vector3(topRight.x + scale * (31F / 32F), scoreRectTransform.position.y, 0);
                        streakText.color = streakColors[streakColors.Length - 1];
                        streakText.gameObject.GetComponents<QualityColore>().ForEach(it => it.setImpostazioniQualita());
                        streakText.text = $"{streakString.GetStringaTradotta()}";
                        StartCoroutine(SKUnityToolkit.LeanTween.scale3D(streakObject, new Vector3(streakSizes[streakSizes.Length - 1], streakSizes[streakSizes.Length - 1]), streakScaleDuration, (x, t) => x.localScale = t, streakScaleCurve));
                        yield return new WaitForSeconds(streakScaleDuration);
                        yield return new WaitForSeconds(streakStayDuration);
                        StartCoroutine(SKUnityToolkit.LeanTween.scale3D(streakObject, new Vector3(streakSizes[streakSizes.Length - 1] / 2, streakSizes[streakSizes.Length - 1] / 2), streakFadeDuration / 2, (x, t) => x.localScale = t, streakScaleCurve));
                        yield return new WaitForSeconds(streakFadeDuration);
                    }
                }
            }
            // Past the threshold the sound plays only when the offset hits the middle of the sizes
            // array. Below it, the second argument is a per-difficulty base times 2 to the power
            // streak / 12. Example: difficulty 1 with streak 6 gives 0.875 * 2^0.5 ≈ 1.24.
            if (streak >= threshold && streak - threshold == streakSizes.Length / 2) AudioManager.Instance.Play(streakScoreSound, 1);
            else if (streak < threshold)
                AudioManager.Instance.Play(streakScoreSound, (float)(new List<float> { 0.75F, 0.875F, 1 }[GestoreNew.GetDifficoltaBlockPuzzle()] * Math.Pow(2, streak / 12F)));
        }

        /// <summary>
        /// Flood-fills taken slots from the min corner inside the rectangle from min to max and
        /// returns the visited slots only when every cell of the rectangle was reached; otherwise
        /// null. Example: min (0, 0) and max (2, 1) needs 6 slots. min and max have to lie inside
        /// the grid.
        /// </summary>
        public List<Slot> CheckCombo(Vector2Int min, Vector2Int max)
        {
            var registerKeyCombo = new List<Slot>();
            var checkCombo = new List<Slot>();
            checkCombo.Add(slots[min.x, min.y]);
            while (checkCombo.Count > 0)
            {
                var tmp = checkCombo[0];
                // Each neighbour test first checks the rectangle edge, so the index it reads stays
                // inside the rectangle.
                if (tmp.index.x != min.x && slots[tmp.index.x - 1, tmp.index.y].isTaken() && !registerKeyCombo.Contains(slots[tmp.index.x - 1, tmp.index.y]) && slots[tmp.index.x - 1, tmp.index.y].index.x >= min.x && slots[tmp.index.x - 1, tmp.index.y].index.x <= max.x && slots[tmp.index.x - 1, tmp.index.y].index.y >= min.y && slots[tmp.index.x - 1, tmp.index.y].index.y <= max.y)
                    checkCombo.Add(slots[tmp.index.x - 1, tmp.index.y]);
                if (tmp.index.y != min.y && slots[tmp.index.x, tmp.index.y - 1].isTaken() && !registerKeyCombo.Contains(slots[tmp.index.x, tmp.index.y - 1]) && slots[tmp.index.x, tmp.index.y - 1].index.x >= min.x && slots[tmp.index.x, tmp.index.y - 1].index.x <= max.x && slots[tmp.index.x, tmp.index.y - 1].index.y >= min.y && slots[tmp.index.x, tmp.index.y - 1].index.y <= max.y)
                    checkCombo.Add(slots[tmp.index.x, tmp.index.y - 1]);
                if (tmp.index.x != max.x && slots[tmp.index.x + 1, tmp.index.y].isTaken() && !registerKeyCombo.Contains(slots[tmp.index.x + 1, tmp.index.y]) && slots[tmp.index.x + 1, tmp.index.y].index.x >= min.x && slots[tmp.index.x + 1, tmp.index.y].index.x <= max.x && slots[tmp.index.x + 1, tmp.index.y].index.y >= min.y && slots[tmp.index.x + 1, tmp.index.y].index.y <= max.y)
                    checkCombo.Add(slots[tmp.index.x + 1, tmp.index.y]);
                if (tmp.index.y != max.y && slots[tmp.index.x, tmp.index.y + 1].isTaken() && !registerKeyCombo.Contains(slots[tmp.index.x, tmp.index.y + 1]) && slots[tmp.index.x, tmp.index.y + 1].index.x >= min.x && slots[tmp.index.x, tmp.index.y + 1].index.x <= max.x && slots[tmp.index.x, tmp.index.y + 1].index.y >= min.y && slots[tmp.index.x, tmp.index.y + 1].index.y <= max.y)
                    checkCombo.Add(slots[tmp.index.x, tmp.index.y + 1]);
                // A slot can be queued more than once; the Contains check below keeps the result
                // free of duplicates.
                checkCombo.RemoveAt(0);
                if (!registerKeyCombo.Contains(tmp)) registerKeyCombo.Add(tmp);
            }

            // Full coverage means the visited count equals the rectangle's area; an empty result
            // also gives null.
            return registerKeyCombo.Count == (max.x - min.x + 1) * (max.y - min.y + 1) &&
                   registerKeyCombo.Count > 0 ? registerKeyCombo : null;
        }

        /// <summary>
        /// Starts the piece's Score animation and groups the cleared slots by truncated Euclidean
        /// distance from the pivot. Example: an offset of (3, 4) gives 5, and (1, 1) gives 1.41,
        /// truncated to 1.
        /// </summary>
        public void ScoreAnimation(HashSet<Slot> slotsToPop, Piece piece, Slot pivotSlot)
        {
            piece.gameObject.GetComponentInChildren<Animator>().SetTrigger("Score");
            var distSlot = new Dictionary<int, List<Slot>>();
            foreach (Slot slot in slotsToPop)
            {
                int distance = (int)Mathf.Sqrt(Mathf.Pow(Mathf.Abs(slot.index.x - pivotSlot.index.x), 2) + Mathf.Pow(Mathf.Abs(slot.index.y - pivotSlot.index.y), 2));
                if (!distSlot.ContainsKey(distance)) distSlot[distance] = new List<Slot>();
                distSlot[distance].Add(slot);
            }

            StartCoroutine(ScoreAnimationRoutine(distSlot));
        }

        /// <summary>
        /// Pops the groups nearest first. popping rises before the first wait, so a game-over check
        /// during the delay is blocked.
        /// </summary>
        private IEnumerator ScoreAnimationRoutine(Dictionary<int, List<Slot>> distSlot)
        {
            int[] keys = distSlot.Keys.OrderBy(it => it).ToArray();
            popping++;
            yield return new WaitForSeconds(delayBeforeAnimation);
            foreach (int key in keys)
            {
                foreach (Slot slot in distSlot[key])
                {
                    if (slot == null) continue;
                    slot.setHasBorder(false);
                    // The slot is hidden and its collider removed before the shake and shrink, so
                    // it can no longer be hit while it animates.
                    slot.GetComponent<SpriteRenderer>().enabled = false;
                    var particle = Instantiate(
                                               Resources.Load<ParticlePool>($"Fogliea/CWParticlePool"),
                                               slot.transform.position, Quaternion.identity
                                              );
                    // The particle takes the controller's world scale so it matches the grid's
                    // scaling.
                    particle.transform.localScale = transform.lossyScale;
                    particle.PlayParticle(slot.color);
                    Destroy(slot.GetComponentInChildren<BoxCollider2D>());
                    StartCoroutine(SKUnityToolkit.LeanTween.shake(slot.gameObject, 0.05F, new Vector3(0.1F, 0.1F, 1)));
                    yield return new WaitForSeconds(0.05F);
                    StartCoroutine(SKUnityToolkit.LeanTween.shake(slot.gameObject, 0.05F, new Vector3(0.1F, 0.1F, 1)));
                    // Shrinks the slot to a third of its size over 0.45 seconds along an ease
                    // curve from 1 to 0.
                    StartCoroutine(SKUnityToolkit.LeanTween.scale3D(slot.gameObject, slot.transform.localScale / 3, 0.45F, (x, t) => slot.transform.localScale = t, AnimationCurve.EaseInOut(0, 1, 1, 0)));
                    yield return new WaitForSeconds(delayBetweenPops);
                    // The slot only becomes free after its own delay, so availability checks made
                    // during the pops still see it as taken.
                    slot.setIsTaken(false);
                }
            }
            // Only the last pop routine to finish triggers the game-over check.
            if (--popping == 0) TryGameOver();
        }

        /// <summary>
        /// Previews the piece at the slot by tinting the target slots with the piece colour, using
        /// the same shape mapping as Place.
        /// </summary>
        public void SetTiles(Piece piece, Slot slot)
        {
            if (piece == null || slot == null) return;

            // Drops the previous preview before building a new one.
            ClearHighlight();

            var pivotSlot = slots.Cast<Slot>().First(it => it == slot);
            if (pivotSlot == null)
            {
                TotalClear();
                return;
            }

            for (var y = piece.pieceInfo.shape.GetLength(1) - 1; y >= 0; y--)
            {
                for (var x = 0; x < piece.pieceInfo.shape.GetLength(0); x++)
                {
                    if (piece.pieceInfo.shape[x, y])
                    {
                        // Same mapping as in Place: shape length minus 1 minus y equals the sy
                        // counter used there.
                        var xIndex = slot.index.x + (piece.pieceInfo.shape.GetLength(1) - 1 - y) - piece.pieceInfo.pivot.x;
                        var yIndex = slot.index.y + x - piece.pieceInfo.pivot.y;
                        var outOfBounds = xIndex < 0 || yIndex < 0 || xIndex >= slots.GetLength(0) || yIndex >= slots.GetLength(1);
                        // Any cell that is off the grid, missing or taken clears the whole
                        // preview, including slots already added to it.
                        if (outOfBounds)
                        {
                            TotalClear();
                            return;
                        }
                        if (slots[xIndex, yIndex] == null)
                        {
                            TotalClear();
                            return;
                        }
                        if (slots[xIndex, yIndex].isTaken())
                        {
                            TotalClear();
                            return;
                        }

                        highlight.Add(slots[xIndex, yIndex]);
                    }
                }
            }

            // Tinting waits until every cell has passed, so a rejected preview never shows partly.
            foreach (Slot highlighted in highlight) highlighted.GetComponent<SpriteRenderer>().color = piece.pieceColor;
        }

        /// <summary>
        /// Passes an opacity of 0.95 when state is true and 0.35 when false to every preview slot.
        /// </summary>
        public void Highlight(bool state)
        {
            foreach (Slot slot in highlight)
            {
                if (slot == null) continue;
                Opacity.fade(slot.gameObject, slot.GetComponent<SpriteRenderer>().color, state ? 0.95F : 0.35F);
            }
        }

        /// <summary>
        /// Restores each preview slot's own colour and empties the list; null entries are skipped.
        /// </summary>
        public void ClearHighlight()
        {
            foreach (Slot slot in highlight)
            {
                if (slot == null) continue;
                slot.GetComponent<SpriteRenderer>().color = slot.getColor();
            }
            highlight.Clear();
        }

        /// <summary>
        /// Same opacity rule as Highlight, applied to the score highlight set.
        /// </summary>
        public void ScoreHighlight(bool state)
        {
            foreach (Slot slot in scoreHighlight)
            {
                if (slot == null) continue;
                Opacity.fade(slot.gameObject, slot.GetComponent<SpriteRenderer>().color, state ? 0.95F : 0.35F);
            }
        }

        /// <summary>
        /// Same as ClearHighlight, for the score highlight set.
        /// </summary>
        public void ClearScoreHighlight()
        {
            foreach (Slot slot in scoreHighlight)
            {
                if (slot == null) continue;
                slot.GetComponent<SpriteRenderer>().color = slot.getColor();
            }
            scoreHighlight.Clear();
        }

        /// <summary>
        /// Restores every slot's colour without emptying either highlight collection.
        /// </summary>
        public void ClearTiles()
        {
            foreach (Slot slot in slots) slot.GetComponent<SpriteRenderer>().color = slot.getColor();
        }

        /// <summary>
        /// Dims the score highlight, then restores and empties the preview.
        /// </summary>
        public void TotalClear()
        {
            ScoreHighlight(false);
            ClearHighlight();
        }

        public void ReturnToMenu()
        {
            // Needs the component active, since it runs as a coroutine.
            StartCoroutine(returnMenu());
        }

        // Torna al menu principale: il Controller chiude il gioco
        private IEnumerator returnMenu()
        {
            // Defers closing the scene by one frame.
            yield return null;
            controller.ChiudiScena();
        }

        /// <summary>
        /// Reads the two legacy PlayerPrefs keys for the current difficulty and prints any stored
        /// value; it doesn't write or delete anything.
        /// </summary>
        private void MigrateOldData()
        {
            difficolta = GestoreNew.GetDifficoltaBlockPuzzle();
            string[] keyNames =
            {
                    $"Block_Score_DIFFICOLTA_{difficolta}",
                    "Block_Puzzle_Alternative",
            };
            foreach (string keyName in keyNames)
            {
                if (PlayerPrefs.HasKey(keyName))
                {
                    int highscore = PlayerPrefs.GetInt(keyName);
                    print($"SETTATO {highscore} per {keyName}");
                }
            }
        }

        /// <summary>
        /// Text, colour and clip picked by GetScoreMessageColorSound and applied to the score
        /// message in Place.
        /// </summary>
        private struct ScoreInformation
        {
            public string text;
            public Color color;
            public AudioClip audioClip;

            public ScoreInformation(string text, Color color, AudioClip audioClip)
            {
                this.text = text;
                this.color = color;
                this.audioClip = audioClip;
            }
        }
    }
}
