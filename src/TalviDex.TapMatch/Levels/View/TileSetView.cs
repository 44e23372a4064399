/*
 * Clones tile view prefabs by icon number. Awake builds the icon-number table from the TileSet on
 * the same object, but only when its iconMaxCount is 0; otherwise the table stays null.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using CalveNor.TalviDex.TapMatch.Levels.Model;
using UnityEngine;
using UnityEngine.UI;

namespace CalveNor.TalviDex.TapMatch.Levels.View
{
  internal class TileSetView : MonoBehaviour
  {
    [CanBeNull] private Dictionary<int, StandardTileView> standardTileViewsByIconNumber = null;
    [CanBeNull] internal TileSet tileSet { get; private set; }

    internal void Awake()
    {
      tileSet = transform.GetComponent<TileSet>();
      if (tileSet.iconMaxCount == 0)
      {
        standardTileViewsByIconNumber = new Dictionary<int, StandardTileView>();
        var standardTileViewPrefabs = tileSet.standardTileViewPrefabs;
        foreach (var standardTileView in standardTileViewPrefabs)
        {
          // A repeated icon number keeps the last prefab.
          standardTileViewsByIconNumber[standardTileView.iconNumber] = standardTileView;
        }
      }
    }

    internal TileView InstantiateTileView(int iconNumber, Transform parent)
    {
      // An icon number with no prefab throws KeyNotFoundException.
      StandardTileView standardTileViewPrefabView = standardTileViewsByIconNumber[iconNumber];
      var tileView = Instantiate(standardTileViewPrefabView, parent).GetComponent<TileView>();
      // Forces unit scale whatever the prefab's own scale is.
      tileView.transform.localScale = new Vector3(1f, 1f, 1f);
      tileView.iconNumber = iconNumber;
      return tileView;
    }
  }
}
