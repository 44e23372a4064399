/*
 * Shows a Level as Unity objects: Content holds one object per layer, named by the layer's index,
 * and each of those holds tile views named x_y. PlayLevel clears any shown level and runs
 * Initialize to store the level and offset. It then creates the layer objects and starts
 * AddTileViewsCo to place a view per tile. Positions read level, offset and layerOffset, so
 * Initialize must come first. TileTapped hands a tap to the level, and Moved tells levelHandler of
 * cleared triples and of a finished level, in multiplayer per half of the board.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using CalveNor.TalviDex.TapMatch.Levels.Model;
using System.Linq;
using UnityEngine;

namespace CalveNor.TalviDex.TapMatch.Levels.View
{
 internal class LevelViewBase : MonoBehaviour
 {
   /// <summary>
   /// Added to every tile position so that the first tile of the first layer lands at minus half a
   /// tile on both axes; set by CalculatePositionsOffset.
   /// </summary>
   internal Vector3 offset { get; private protected set; }
   /// <summary>
   /// Index of the first layer; subtracting it from a tile's layer index gives the first layer no
   /// perspective shift.
   /// </summary>
   internal int layerOffset { get; private set; }
   internal Level level { get; private set; }
   internal bool performTileViewUpdate;
   internal RectTransform contentChild { get; private set; }
   internal TileSetView tileSetView;
   private protected Transform prefabsChild;
   // the stack (tray) of this view's level, and who hears of the level's end and triples
   [SerializeField] internal LevelStackView gridView;
   internal LevelViewHandler levelHandler;

   internal virtual void Awake()
   {
   }

   internal virtual void Start()
   {
   }

   internal T FindTileView<T>(string name) where T : TileView
   {
     return FindTileView(name).GetComponent<T>();
   }

   internal TileView FindTileView(string name)
   {
     return contentChild.transform.Find(name)?.GetComponent<TileView>();
   }

   internal T FindTileView<T>(Tile tile) where T : TileView
   {
     return FindTileView(tile).GetComponent<T>();
   }

   internal TileView FindTileView(Tile tile)
   {
     // The path is the layer object, then the tile view: a tile on layer 2 at x 3, y 5 is found at
     // 2/3_5, and null is returned when no view is there.
     var tileViewName = $"{tile.layerIndex}/{tile.x}_{tile.y}";
     return contentChild.transform.Find(tileViewName)?.GetComponent<TileView>();
   }

   /// <summary>
   /// When animating, a frame passes after tiles 0, 8, 16 and so on, so the first frame adds one
   /// tile and each later frame eight.
   /// </summary>
   internal virtual IEnumerator AddTileViewsCo(bool animate)
   {
     var flatTiles = level.GetFlatTiles();

     var centerTileX = level.width / 2f;
     var centerTileY = level.height / 2f;
     // Nearest to the level's center first: with width 6 and height 4 the center is (3, 2), so
     // tile (0, 0), about 3.61 away, comes after tile (3, 2); equal distances keep no set order.
     flatTiles.Sort((aTile, bTile) =>
     {
       var aCenterDist = Mathf.Sqrt((aTile.x - centerTileX) * (aTile.x - centerTileX)
                                    + (aTile.y - centerTileY) * (aTile.y - centerTileY));
       var bCenterDist = Mathf.Sqrt((bTile.x - centerTileX) * (bTile.x - centerTileX)
                                    + (bTile.y - centerTileY) * (bTile.y - centerTileY));

       if (aCenterDist > bCenterDist)
         return 1;
       else if (aCenterDist < bCenterDist)
         return -1;
       else
         return 0;
     });

     for (var i = 0; i < flatTiles.Count; i++)
     {
       var tile = flatTiles[i];
       var tileView = AddTileView(tile);

       if (animate)
       {
         tileView.ShowPrefabsChild(false);
       }

       if (animate && i % 8 == 0)
       {
         yield return null;
       }
     }

     yield break;
   }

   internal virtual TileView InstantiateTileView(int iconNumber, Transform parent)
   {
     var tileView = tileSetView.InstantiateTileView(iconNumber, parent);
     return tileView;
   }

   internal virtual TileView AddTileView(Tile tile)
   {
     Transform firstParent = contentChild.transform.Find($"{tile.layerIndex}");

     var tileView = InstantiateTileView(tile.iconNumber, firstParent);
     var tileViewTransform = tileView.transform;
     var tileViewName = $"{tile.x}_{tile.y}";
     tileViewTransform.name = tileViewName;
     tileViewTransform.localPosition = CalculateTileViewPosition(tile.x, tile.y, tile.layerIndex);

     InitializeTileView(tileView, tile);
     return tileView;
   }

   protected virtual TileView InitializeTileView(TileView tileView, Tile tile)
   {
     tileView.name = $"{tile.x}_{tile.y}";
     tileView.Initialize(this, tile);
     return tileView;
   }

   internal virtual void Initialize(Level level, bool calculatePositionsOffset, bool performTileViewUpdate)
   {
     var layer = level.layers[0];
     var layerIndex = layer.index;
     layerOffset = layerIndex;
     this.level = level;
     contentChild = transform.Find("Content").GetComponent<RectTransform>();
     this.performTileViewUpdate = performTileViewUpdate;
     if (calculatePositionsOffset)
     {
       CalculatePositionsOffset();
     }
   }

   protected virtual void CalculatePositionsOffset()
   {
     // Example with a tile size of 100: a first tile at (2, 3) gives an offset of (-250, -350), so
     // CalculateTileViewPosition puts that tile at (-50, -50).
     var firstTile = level.layers[0].allTiles.First();

     var tileHalfSize = GameConfig.TILE_SIZE / 2;
     offset =
       new Vector3(-firstTile.x * GameConfig.TILE_SIZE - tileHalfSize, -firstTile.y * GameConfig.TILE_SIZE - tileHalfSize);
   }

   /// <summary>
   /// Each layer above the first is shifted by verticalPerspective tiles per layer, lower on y when
   /// it is positive and along x otherwise. With perspective 0.5, layerOffset 0 and layer 2, y 4
   /// becomes 3 tiles; with -0.5, x 4 becomes 5 tiles; with 0 there is no shift.
   /// </summary>
   internal Vector3 CalculateTileViewPosition(int x, int y, int layerIndex)
   {
     if (level.verticalPerspective > 0)
     {
       return new Vector3(x * GameConfig.TILE_SIZE + offset.x,
         (y - (layerIndex - layerOffset) * level.verticalPerspective) * GameConfig.TILE_SIZE +
         offset.y);
     }
     else
     {
       return new Vector3((x - (layerIndex - layerOffset) * level.verticalPerspective) * GameConfig.TILE_SIZE +
                          offset.x, y * GameConfig.TILE_SIZE + offset.y);
     }
   }

   internal void DeleteAllTileViews()
   {
     var contentTransform = contentChild.transform;
     // Each child is detached before Destroy because Destroy only takes effect at the end of the
     // frame; without that, childCount would never drop and the loop would not end. The layer
     // objects go too, not only the tile views.
     while (contentTransform.childCount > 0)
     {
       var tileView = contentTransform.GetChild(0);
       tileView.SetParent(null);
       Destroy(tileView.gameObject);
     }
   }

   internal virtual void ClearLevel()
   {
     DeleteAllTileViews();
     gridView.Clear();
   }

   /// <summary>
   /// Shows the level's tiles, then the taps on them play it
   /// </summary>
   internal void PlayLevel(Level level)
   {
     if (this.level != null)
       ClearLevel();
     Initialize(level, true, true);
     for (var i = 0; i < level.layers.Count; i++)
     {
       // a tile view goes into its layer's, the layers above nearer to the camera
       var layerTransform = new GameObject($"{level.layers[i].index}").transform;
       layerTransform.SetParent(contentChild, false);
       // Layers later in the list sit 0.1 nearer the camera each, so the layer at list position 3
       // gets z -0.3.
       layerTransform.localPosition = new Vector3(0, 0, -0.1f * i);
     }
     // With animate false the coroutine never yields, so every tile view exists when
     // StartCoroutine returns.
     StartCoroutine(AddTileViewsCo(false));
   }

   // a tap on a tile: the level takes it if it can; a triple gone, the end of the level go to the handler
   internal void TileTapped(TileView tileView)
   {
     // an open tutorial lets through only the tile it asks for
     var receiver = CalveNor.TalviDex.TapMatch.Shared.InputManagement.InputRouter.instance.receiver;
     // && binds before ||, so a finished level blocks every tap, and a set receiver blocks every
     // tile view but itself.
     if (level.finished || receiver != null && receiver != (object)tileView)
       return;
     Moved(level.OnClick(tileView.tile));
   }

   // after a move (a tap, a power): a triple gone, the end of the level go to the handler
   internal void Moved(List<Tile> triple)
   {
     if (triple != null)
       levelHandler.TilesSolved();
     // The completion flags keep each player from being reported twice; one move can clear both
     // halves and start NextLevelCo twice.
     if (GameModel.multiplayer)
     {
       // in two, the left half of the board is Red's, the right half Blue's: each clearing his half tells the handler
       bool rosso = !GameModel.Player1CompletedLevel && HalfCleared(true), blu = !GameModel.Player2CompletedLevel && HalfCleared(false);
       if (rosso)
       {
         GameModel.Player1CompletedLevel = true;
         StartCoroutine(levelHandler.NextLevelCo(null));
       }
       if (blu)
       {
         GameModel.Player2CompletedLevel = true;
         StartCoroutine(levelHandler.NextLevelCo(null));
       }
     }
     else if (level.finished && level.finishReason == Level.FinishReason.Success)
       levelHandler.LevelCompleted(level);
   }

   private bool HalfCleared(bool left)
   {
     // A tile whose position x is below half the width is in the left half: with width 8, x 3.5 is
     // left and x 4 is right.
     return !level.remainingTiles.Exists(tile => tile.position.x < level.width / 2f == left);
   }
 }
}
