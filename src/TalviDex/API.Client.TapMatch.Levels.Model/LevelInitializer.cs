using System;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

namespace CalveNor.TalviDex.TapMatch.Levels.Model {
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

        internal void Initialize(Level level) {
        }

        internal void Reshuffle() {
        }

        void ResetState() {
        }

        void AddIconsToPlaceOrder(IEnumerable<Tile> tiles) {
        }

        void InitializeIconNumbersToUse(TileSet tileSet) {
        }

        int RemoveAlreadyInitializedTiles(int iconsCount, List<int> candidates) {
            return 0;
        }

        void InitializeIconNumbersPlaceOrder() {
        }

        Tile InitializeNextTile(List<Tile> tiles, bool allowStackOverProvision) {
            return null;
        }

        List<Tile> GetCandidates(List<Tile> tiles) {
            return null;
        }

        void AddTilePlacements(List<LevelInitializer.TilePlacement> tilePlacements, List<Tile> tiles, int stackIndex) {
        }

        int GetScore(Tile tile, int stackIndex) {
            return 0;
        }

        class TilePlacement {
            internal int iconNumber;
            internal int stackIndex;
            internal int score;
            internal Tile tile;
        }
    }
}
