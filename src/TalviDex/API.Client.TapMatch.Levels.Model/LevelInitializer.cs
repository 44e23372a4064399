using System;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

namespace CalveNor.TalviDex.TapMatch.Levels.Model {
    /// <summary>
    /// Subclasses only choose the stack size the plan may use; the rest fills the tiles by
    /// simulating a player tapping them into that stack.
    /// </summary>
    abstract internal class LevelInitializer {
        [SerializeField] Level level;
        [SerializeField] List<Tile> tilesToSolve;
        [SerializeField] int[] iconNumberCounts;
        [SerializeField] List<int> iconNumbersToUse;
        [SerializeField] HashSet<int> singleIconNumbers;
        [SerializeField] List<int> iconNumbersPlaceOrder;
        [SerializeField] int iconNumbersPlaceOrderIndex;
        [SerializeField] List<int> stackIconNumbers;
        [SerializeField] int blockedStackCount;
        [SerializeField] int initializeIndex;
        [SerializeField] int cappedIconsCount;
        [SerializeField] int maxStackSize;

        private protected readonly TileSet tileSet;

        private protected abstract int GetAdjustedMaxStackSize(int maxStackSize);

        /// <summary>
        /// Gives the level's tiles their icons, in triples, so that the level can be solved: the tiles are taken as a
        /// player could take them (each accessible once those taken before it are gone), each triple's three in a row
        /// </summary>
        internal void Initialize(Level level) {
            this.level = level;
            // The real stack gets the same limit, so play never holds more tiles than the plan
            // assumed.
            maxStackSize = GetAdjustedMaxStackSize(LevelStack.SIZE);
            level.stack.maxSize = maxStackSize;
            ResetState();
            tilesToSolve = new List<Tile>(level.remainingTiles);
            // A negative icon number marks a tile still to be filled; tiles given an icon by the
            // level file keep it.
            tilesToSolve.RemoveAll(tile => tile.iconNumber >= 0);
            InitializeIconNumbersToUse(tileSet);
            InitializeIconNumbersPlaceOrder();
            // Stops once every tile is filled, the order runs out, or no tile can be placed
            // because the simulated stack is full.
            while (tilesToSolve.Count > 0 && InitializeNextTile(tilesToSolve, false) != null) {
            }
        }

        /// <summary>
        /// The icons of the tiles left on the board change places, so that the level can still be solved from the stack
        /// as it is
        /// </summary>
        internal void Reshuffle() {
            ResetState();
            tilesToSolve = new List<Tile>(level.remainingTiles);
            // The stack's icons go into the simulated stack below, so the order first completes
            // their triples.
            blockedStackCount = level.stack.tiles.Count;
            foreach (var tile in level.stack.tiles) {
                stackIconNumbers.Add(tile.iconNumber);
            }
            // Here every remaining tile is refilled, so each must already hold an icon from 0 to
            // ICON_NUMBERS_COUNT - 1.
            AddIconsToPlaceOrder(tilesToSolve);
            InitializeIconNumbersPlaceOrder();
            while (tilesToSolve.Count > 0 && InitializeNextTile(tilesToSolve, true) != null) {
            }
            level.reshufflesCount++;
        }

        void ResetState() {
            iconNumberCounts = new int[Level.ICON_NUMBERS_COUNT];
            iconNumbersToUse = new List<int>();
            singleIconNumbers = new HashSet<int>();
            iconNumbersPlaceOrder = new List<int>();
            iconNumbersPlaceOrderIndex = 0;
            stackIconNumbers = new List<int>();
            blockedStackCount = 0;
            initializeIndex = 0;
        }

        // the icons of these tiles are to be placed again
        void AddIconsToPlaceOrder(IEnumerable<Tile> tiles) {
            foreach (var tile in tiles) {
                // Post-increment: the icon is listed once, on its first tile.
                if (iconNumberCounts[tile.iconNumber]++ == 0) {
                    iconNumbersToUse.Add(tile.iconNumber);
                }
            }
        }

        // the icons of the level: from the tile set (its mandatory ones first), else all; one triple after the other
        void InitializeIconNumbersToUse(TileSet tileSet) {
            var candidates = new List<int>();
            for (var i = 0; i < Level.ICON_NUMBERS_COUNT; i++) {
                candidates.Add(i);
            }
            if (tileSet != null) {
                candidates = new List<int>(tileSet.otherIconNumbers);
            }
            Shuffle(candidates);
            if (tileSet != null) {
                // Mandatory icons go in front after the shuffle, so they are always used first and
                // in their given order.
                candidates.InsertRange(0, tileSet.mandatoryIconNumbers);
            }
            // Only whole triples are planned; with 10 tiles, 3 triples fill 9 tiles and one keeps
            // its negative icon number.
            var triplesCount = tilesToSolve.Count / 3;
            var iconsCount = RemoveAlreadyInitializedTiles(Mathf.Min(level.levelJson.iconsCount, candidates.Count), candidates);
            // At least 1, so the modulo below never divides by zero.
            cappedIconsCount = Mathf.Max(1, Mathf.Min(iconsCount, triplesCount));
            for (var i = 0; i < triplesCount; i++) {
                // Icons are dealt in turn: 7 triples over 3 icons give the first icon 9 tiles and
                // the other two 6 each.
                var iconNumber = candidates[i % cappedIconsCount];
                if (iconNumberCounts[iconNumber] == 0) {
                    iconNumbersToUse.Add(iconNumber);
                }
                iconNumberCounts[iconNumber] += 3;
            }
        }

        // the icons already on a tile of the level (a tile given in the level file) are not chosen again
        int RemoveAlreadyInitializedTiles(int iconsCount, List<int> candidates) {
            foreach (var tile in level.allTiles) {
                // Remove takes one occurrence, so an icon found on several tiles lowers the count
                // only once.
                if (tile.iconNumber >= 0 && candidates.Remove(tile.iconNumber)) {
                    iconsCount--;
                }
            }
            return iconsCount;
        }

        // first the icons that complete the stack's triples, then the others, three of an icon in a row
        void InitializeIconNumbersPlaceOrder() {
            foreach (var iconNumber in stackIconNumbers) {
                // Each stack icon is handled once, however often it is in the stack.
                if (singleIconNumbers.Add(iconNumber)) {
                    // An icon held once in the stack misses 2; at most that many go first, and
                    // only as many as the board holds.
                    var missing = 3 - stackIconNumbers.FindAll(n => n == iconNumber).Count;
                    for (var i = 0; i < missing && iconNumberCounts[iconNumber] > 0; i++) {
                        iconNumbersPlaceOrder.Add(iconNumber);
                        iconNumberCounts[iconNumber]--;
                    }
                }
            }
            var triples = new List<int>();
            foreach (var iconNumber in iconNumbersToUse) {
                // A count that is not a multiple of three leaves its remainder out of the order.
                for (var i = 0; i < iconNumberCounts[iconNumber] / 3; i++) {
                    triples.Add(iconNumber);
                }
            }
            Shuffle(triples);
            foreach (var iconNumber in triples) {
                // Triples are shuffled as units; the three of a triple always follow each other.
                iconNumbersPlaceOrder.AddRange(new[] { iconNumber, iconNumber, iconNumber });
            }
        }

        // the next icon of the order on one of the tiles that could be taken now
        Tile InitializeNextTile(List<Tile> tiles, bool allowStackOverProvision) {
            if (iconNumbersPlaceOrderIndex >= iconNumbersPlaceOrder.Count) {
                return null;
            }
            // The slot the next taken tile would occupy in the simulated stack.
            var stackIndex = stackIconNumbers.Count + (allowStackOverProvision ? 0 : blockedStackCount);
            var tilePlacements = new List<TilePlacement>();
            AddTilePlacements(tilePlacements, GetCandidates(tiles), stackIndex);
            if (tilePlacements.Count == 0) {
                return null;
            }
            // Highest score first; every placement carries the same icon, so only the tile
            // differs.
            tilePlacements.Sort((a, b) => b.score.CompareTo(a.score));
            var placement = tilePlacements[0];
            placement.tile.iconNumber = placement.iconNumber;
            tiles.Remove(placement.tile);
            stackIconNumbers.Add(placement.iconNumber);
            // Three equal icons leave the simulated stack, as a match does in play.
            if (stackIconNumbers.FindAll(n => n == placement.iconNumber).Count == 3) {
                stackIconNumbers.RemoveAll(n => n == placement.iconNumber);
            }
            iconNumbersPlaceOrderIndex++;
            initializeIndex++;
            return placement.tile;
        }

        // the tiles that no other tile of the list covers
        List<Tile> GetCandidates(List<Tile> tiles) {
            // A tile is covered when a tile of a higher layer lies less than TILE_SIZE away on
            // both axes.
            return tiles.FindAll(tile => !tiles.Exists(other => other.layerIndex > tile.layerIndex
                && Mathf.Abs(other.x - tile.x) < Level.TILE_SIZE && Mathf.Abs(other.y - tile.y) < Level.TILE_SIZE));
        }

        void AddTilePlacements(List<LevelInitializer.TilePlacement> tilePlacements, List<Tile> tiles, int stackIndex) {
            // A full stack gives no placement, which ends the loop in the caller.
            if (stackIndex >= maxStackSize) {
                return;
            }
            foreach (var tile in tiles) {
                tilePlacements.Add(new TilePlacement {
                    iconNumber = iconNumbersPlaceOrder[iconNumbersPlaceOrderIndex],
                    stackIndex = stackIndex,
                    score = GetScore(tile, stackIndex),
                    tile = tile
                });
            }
        }

        // the higher tiles first (they uncover the others), at random among them
        int GetScore(Tile tile, int stackIndex) {
            // Random.Range(0, 1000) gives 0 to 999, so a higher layer always outscores a lower
            // one; stackIndex is the same for every tile of one call.
            return tile.layerIndex * 1000 + Random.Range(0, 1000) - stackIndex;
        }

        static void Shuffle(List<int> list) {
            for (var i = list.Count - 1; i > 0; i--) {
                // The int overload excludes its maximum, so j runs from 0 to i.
                var j = Random.Range(0, i + 1);
                (list[i], list[j]) = (list[j], list[i]);
            }
        }

        class TilePlacement {
            internal int iconNumber;
            internal int stackIndex;
            internal int score;
            internal Tile tile;
        }
    }
}
