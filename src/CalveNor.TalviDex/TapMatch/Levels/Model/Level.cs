using System;
using System.Collections.Generic;
using CalveNor.Audio;
using CalveNor.HomeScene.Models;
using CalveNor.Statistic;
using CalveNor.Statistic.StatisticData;
using CalveNor.TalviDex.TapMatch.Ads;
using CalveNor.TalviDex.TapMatch.Board;
using CalveNor.TalviDex.TapMatch.Core;
using CalveNor.TalviDex.TapMatch.Events;
using CalveNor.TalviDex.TapMatch.GameBooster;
using CalveNor.TalviDex.TapMatch.Levels.Controller;
using CalveNor.TalviDex.TapMatch.Levels.Model.Factories;
using CalveNor.TalviDex.TapMatch.Levels.Model.Jsons;
using CalveNor.TalviDex.TapMatch.Levels.Model.Results;
using CalveNor.TalviDex.TapMatch.Levels.ViewModel;
using CalveNor.TalviDex.TapMatch.TileSkins.TempTileDisplayType2;
using CalveNor.TalviDex.TapMatch.Tutorial;
using UnityEngine;

namespace CalveNor.TalviDex.TapMatch.Levels.Model
{
  internal class Level
  {
    internal const int ICON_NUMBERS_COUNT = 20;

    internal static event Action<Level> OnFinished;

    internal const int WIDTH = 9;

    internal const int HEIGHT = 11;

    internal const int OVERSCAN = 3;

    internal const int TILE_SIZE = 2;

    internal string path;

    internal int number
    {
      get => 0;
    }

    internal int initialRemainingTilesCount { get; private set; }

    internal LevelProgress levelProgress => null;

    internal LevelStack stack { get; private set; }

    internal List<Tile> accessibleTiles { get; private set; }

    internal List<Tile> remainingTiles { get; private set; }

    internal List<Layer> layers { get; private set; }

    internal HashSet<Tile> allTiles { get; private set; }

    internal int overallHeight { get; private set; }

    internal string trackingName => null;

    internal bool finished { get; private set; }

    internal bool isCurrentUserLevelNumberUncapped => false;

    internal bool isCurrentUserLevelNumberCapped => false;

    internal int continuedCount { get; private set; }

    internal FinishReason finishReason { get; private set; }

    internal int reshufflesCount;

    internal int initialTriplesCount;

    internal State state;

    internal LevelInitializer levelInitializer;

    internal LevelJson levelJson;

    internal void Destroy()
    {
    }

    internal void TriggerFinished(FinishReason finishReason)
    {
    }

    internal void CheckFinished()
    {
    }

    internal void Initialize()
    {
    }

    internal void ComputeProperties()
    {
    }

    internal Layer GetFirstEmptyLayer()
    {
      return null;
    }

    internal void Reset()
    {
    }

    internal void Validate(bool force = false)
    {
    }

    private void ComputeAccessibleAndRemovedTiles()
    {
    }

    internal void ReplaceTile(Tile oldTile, Tile newTile, bool triggerEvent)
    {
    }

    internal Tile GetTileAtPosition(int x, int y)
    {
      return null;
    }

    internal void Continue()
    {
    }

    internal enum State
    {
      Initializing,
      Running
    }

    internal enum FinishReason
    {
      Success,
      StackIsFull
    }
  }
}
