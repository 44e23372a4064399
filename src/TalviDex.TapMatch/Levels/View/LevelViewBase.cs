using System;
using System.Collections;
using System.Collections.Generic;
using CalveNor.TalviDex.TapMatch.Levels.Model;
using CalveNor.TalviDex.TapMatch.Shared.Logic;
using CalveNor.TalviDex.UI.Shared.View;
using UnityEngine;

namespace CalveNor.TalviDex.TapMatch.Levels.View
{
 internal class LevelViewBase : MonoBehaviour
 {
   internal Vector3 offset { get; private protected set; }
   internal int layerOffset { get; private set; }
   internal Level level { get; private set; }
   internal bool performTileViewUpdate;
   internal RectTransform contentChild { get; private set; }
   internal TileSetView tileSetView;
   private protected Transform prefabsChild;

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
     var tileViewName = $"{tile.x}_{tile.y}";
     return contentChild.transform.Find(tileViewName)?.GetComponent<TileView>();
   }

   internal virtual IEnumerator AddTileViewsCo(bool animate)
   {
     var flatTiles = level.GetFlatTiles();

     var centerTileX = level.width / 2f;
     var centerTileY = level.height / 2f;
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
     tileView.logicTile = tile;
     var tileViewRectTransform = tileView.GetComponent<RectTransform>();
     tileViewRectTransform.sizeDelta = new Vector2((level.width - 1) * 115 + 140, (level.height - 1) * 115 + 140);
     return tileView;
   }

   internal virtual void Initialize(Level level, bool calculatePositionsOffset, bool performTileViewUpdate)
   {
     var layer = level.layers[0];
     var levelPosition = layer.position;
     var layerIndex = Tile.CalculateLayerIndex(levelPosition);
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
     var firstTile = level.layers[0].tiles[0];

     var tileHalfSize = GameConfig.TILE_SIZE / 2;
     offset =
       new Vector3(-firstTile.x * GameConfig.TILE_SIZE - tileHalfSize, -firstTile.y * GameConfig.TILE_SIZE - tileHalfSize);
   }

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
     while (contentTransform.childCount > 0)
     {
       var tileView = contentTransform.GetChild(0);
       tileView.SetParent(null);
       Destroy(tileView.gameObject);
     }
   }

   internal virtual void ClearLevel()
   {
   }
 }
}
