using System;
using System.Collections.Generic;
using System.Linq;
using CalveNor.TalviDex.TapMatch.Levels.Model.Jsons;

namespace CalveNor.TalviDex.TapMatch.Levels.Model
{
  internal class Level
  {
    internal const int ICON_NUMBERS_COUNT = 20;

    internal static event Action<Level> OnFinished;

    // the level being played
    internal static Level current { get; private set; }

    /// <summary>
    /// A level counts as a tutorial when number + 1 is a defined TutorialLevel value, so number 0
    /// is checked against value 1.
    /// </summary>
    internal bool isTutorial => Enum.IsDefined(typeof(TutorialLevel), number + 1);

    internal const int WIDTH = 9;

    internal const int HEIGHT = 11;

    internal const int OVERSCAN = 3;

    internal const int TILE_SIZE = 2;

    internal string path;

    internal int number
    {
      get => LevelLoader.GetLevelNumber(path);
    }

    internal int initialRemainingTilesCount { get; private set; }

    internal LevelProgress levelProgress => LevelProgress.FindOrInitializeByLevelNumber(number);

    internal LevelStack stack { get; private set; }

    // the tiles taken, for the Back power
    internal GridHistory gridHistory { get; private set; } = new GridHistory();

    internal List<Tile> accessibleTiles { get; private set; }

    internal List<Tile> remainingTiles { get; private set; }

    internal List<Layer> layers { get; private set; } = new List<Layer>();

    internal HashSet<Tile> allTiles { get; private set; }

    internal int overallHeight { get; private set; }

    internal string trackingName => null;

    // the cells that the tiles cover, across and down
    internal int width => allTiles.Max(tile => tile.x) + TILE_SIZE;

    internal int height => overallHeight;

    // how far each layer is drawn shifted from the one below, in cells (0: not shifted, the cells overlap)
    internal float verticalPerspective;

    internal List<Tile> GetFlatTiles()
    {
      return new List<Tile>(remainingTiles);
    }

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
      // stack and allTiles stay null until Initialize runs.
      stack?.tiles.Clear();
      layers.Clear();
      allTiles?.Clear();
    }

    internal void TriggerFinished(FinishReason finishReason)
    {
      finished = true;
      this.finishReason = finishReason;
      levelProgress.LevelFinished(this);
      OnFinished?.Invoke(this);
    }

    internal void CheckFinished()
    {
      // This guard means OnFinished fires once per finish.
      if (finished) return;
      // The board and the stack must both be empty to succeed. This is tested before isFull, so a
      // final pick that clears everything counts as a success.
      if (remainingTiles.Count == 0 && stack.tiles.Count == 0) TriggerFinished(FinishReason.Success);
      else if (stack.isFull) TriggerFinished(FinishReason.StackIsFull);
    }

    internal void Initialize()
    {
      // While Initializing, OnClick ignores taps.
      state = State.Initializing;
      stack = new LevelStack();
      ComputeProperties();
      levelInitializer.Initialize(this);
      // This is integer division, so 62 tiles give 20 triples.
      initialTriplesCount = allTiles.Count / 3;
      state = State.Running;
      current = this;
    }

    internal void ComputeProperties()
    {
      allTiles = new HashSet<Tile>(layers.SelectMany(layer => layer.allTiles));
      remainingTiles = allTiles.Where(tile => !tile.pickedUp && !tile.solved).ToList();
      initialRemainingTilesCount = remainingTiles.Count;
      // Max throws on a level with no tiles. The highest y plus one tile's span gives the cells
      // covered, e.g. y 8 gives 10.
      overallHeight = allTiles.Max(tile => tile.y) + TILE_SIZE;
      ComputeAccessibleAndRemovedTiles();
    }

    internal Layer GetFirstEmptyLayer()
    {
      return layers.FirstOrDefault(layer => layer.allTiles.Count == 0);
    }

    internal void Reset()
    {
      foreach (var tile in allTiles)
      {
        // Only tiles that are off the board go back into the matrix. Flags are cleared after,
        // because ComputeProperties rebuilds remainingTiles from them.
        if (tile.pickedUp || tile.solved) tile.layer.AddTileToMatrix(tile);
        tile.pickedUp = tile.solved = false;
      }
      stack.tiles.Clear();
      finished = false;
      continuedCount = 0;
      ComputeProperties();
    }

    internal void Validate(bool force = false)
    {
      foreach (var layer in layers) layer.Validate();
    }

    private void ComputeAccessibleAndRemovedTiles()
    {
      remainingTiles.RemoveAll(tile => tile.pickedUp || tile.solved);
      accessibleTiles = remainingTiles.Where(tile => tile.IsAccessible()).ToList();
    }

    internal void ReplaceTile(Tile oldTile, Tile newTile, bool triggerEvent)
    {
      // Place and icon are copied before the matrix swap, so the new tile fills the old one's
      // cells.
      newTile.layer = oldTile.layer;
      newTile.x = oldTile.x;
      newTile.y = oldTile.y;
      newTile.iconNumber = oldTile.iconNumber;
      oldTile.layer.RemoveTileFromFineMatrix(oldTile);
      oldTile.layer.AddTileToMatrix(newTile);
      allTiles.Remove(oldTile);
      allTiles.Add(newTile);
      // oldTile must still be remaining. Otherwise IndexOf gives -1 and the indexer throws.
      remainingTiles[remainingTiles.IndexOf(oldTile)] = newTile;
      ComputeAccessibleAndRemovedTiles();
    }

    internal Tile GetTileAtPosition(int x, int y)
    {
      // The top layer is searched first, so the tile drawn on top wins.
      for (var i = layers.Count - 1; i >= 0; i--)
      {
        var tile = layers[i].GetTileAtPosition(x, y);
        if (tile != null) return tile;
      }
      return null;
    }

    /// <summary>
    /// A tap on an accessible tile sends it to the stack; returns the triple that leaves the stack, or null
    /// </summary>
    internal List<Tile> OnClick(Tile tile)
    {
      if (finished || state != State.Running || !accessibleTiles.Contains(tile)) return null;
      // A tile is recorded before Take, even if it leaves at once in a triple.
      gridHistory.takenTiles.Add(tile);
      var triple = Take(tile);
      ComputeAccessibleAndRemovedTiles();
      CheckFinished();
      return triple;
    }

    // the tile leaves the board for the stack; a triple that leaves the stack is solved
    private List<Tile> Take(Tile tile)
    {
      tile.layer.RemoveTileFromFineMatrix(tile);
      tile.pickedUp = true;
      var triple = stack.Add(tile);
      // Solved tiles drop pickedUp, so the filters treat them as solved rather than taken.
      if (triple != null) foreach (var solvedTile in triple) { solvedTile.pickedUp = false; solvedTile.solved = true; }
      return triple;
    }

    // the level is in play: a power can act on it
    internal bool CanPerformCalls() => state == State.Running && !finished;

    /// <summary>
    /// The Back power: the last tile taken that is still in the stack goes back to its place on the board
    /// </summary>
    internal Tile UndoLastTile()
    {
      var tile = gridHistory.performedStates.LastOrDefault();
      if (tile == null) return null;
      gridHistory.takenTiles.Remove(tile);
      stack.tiles.Remove(tile);
      tile.pickedUp = false;
      tile.layer.AddTileToMatrix(tile);
      remainingTiles.Add(tile);
      ComputeAccessibleAndRemovedTiles();
      return tile;
    }

    /// <summary>
    /// The Complete power: the icon most in the stack (with none there, a free tile's) takes from the board, covered or
    /// not, the tiles its triple lacks; returns the triple
    /// </summary>
    internal List<Tile> CompleteTriple()
    {
      // On a tie in count, the icon met first in the stack wins. With an empty stack and no
      // accessible tile, First throws.
      var iconNumber = stack.tiles.Count > 0
        ? stack.tiles.GroupBy(tile => tile.iconNumber).OrderByDescending(group => group.Count()).First().Key
        : accessibleTiles.First().iconNumber;
      List<Tile> triple = null;
      // Tiles are taken from the highest layer down, until the stack hands back a triple.
      foreach (var tile in remainingTiles.Where(tile => tile.iconNumber == iconNumber).OrderByDescending(tile => tile.layerIndex).ToList())
        if (triple == null) triple = Take(tile);
      ComputeAccessibleAndRemovedTiles();
      CheckFinished();
      return triple;
    }

    /// <summary>
    /// Another chance after a full stack: its last three tiles go back to their places on the board
    /// </summary>
    internal void Continue()
    {
      continuedCount++;
      // This takes at most three tiles: 7 in the stack skip 4, and 2 skip 0.
      var back = stack.tiles.Skip(Math.Max(0, stack.tiles.Count - 3)).ToList();
      foreach (var tile in back)
      {
        stack.tiles.Remove(tile);
        tile.pickedUp = false;
        tile.layer.AddTileToMatrix(tile);
        remainingTiles.Add(tile);
      }
      // Clearing finished lets CheckFinished fire again. finishReason keeps its last value.
      finished = false;
      ComputeAccessibleAndRemovedTiles();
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
