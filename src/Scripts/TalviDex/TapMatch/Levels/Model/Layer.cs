/*
 * Holds one layer of a level's tiles as a grid indexed matrix[y][x], plus a set of the same tiles
 * for fast iteration over all of them. Adding and removing tiles update the grid and the set
 * together while holding a lock on the matrix, and the area queries take that same lock.
 * Neighbouring layers are found by this layer's position in the owning level's layer list.
 * Invalidation spreads from a layer to every earlier layer.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using CalveNor.TalviDex.Helpers;
using UnityEngine;

namespace CalveNor.TalviDex.TapMatch.Levels.Model
{
    internal class Layer
    {
        internal int index { get; private set; }
        internal Level level { get; private set; }
        internal List<List<Tile>> matrix { get; private set; }
        internal HashSet<Tile> allTiles { get; private set; }    // optimized version of the matrix to iterate over all the tiles
        
        internal bool valid { get; set; }

        internal Layer(Level level, int index) {
            this.level = level;
            this.index = index;
            matrix = new List<List<Tile>>();
            allTiles = new HashSet<Tile>();
        }
        
        #region Public methods
        /// <summary>
        /// This recursion walks toward the start of the level's list. For example, invalidating the
        /// fourth layer clears valid on the fourth, third, second and first layers.
        /// </summary>
        internal void InvalidateLayerAndPreviousLayers() {
            valid = false;
            var prevLayer = this.GetPrevious();
            if (prevLayer != null) {
                prevLayer.InvalidateLayerAndPreviousLayers();
            }
        }

        internal Layer GetNext() {
            var layerIndex = level.layers.IndexOf(this);
            // Gives null for the last layer, and also for a layer that is not in the level's list
            // (IndexOf returns -1).
            return layerIndex >= 0 && (layerIndex < level.layers.Count - 1) ? level.layers[layerIndex + 1] : null;
        }

        internal Layer GetPrevious() {
            var layerIndex = level.layers.IndexOf(this);
            // The test layerIndex > 0 also rejects -1, so both the first layer and a layer outside
            // the list get null.
            return layerIndex > 0 ? level.layers[layerIndex - 1] : null;
        }

        /// <summary>
        /// Each cell of the width-by-height box that starts at (startX, startY) is checked with
        /// TryGetItem2D. Because the result is a set, a tile returned for several cells appears
        /// only once.
        /// </summary>
        internal HashSet<Tile> GetTilesInArea(int startX, int startY, int width, int height) {
            var tiles = new HashSet<Tile>();
            lock (matrix) {
                for(var j = 0; j < height; ++j) {
                    for(var i = 0; i < width; ++i) {
                        Tile item;
                        if (matrix.TryGetItem2D(startX + i, startY + j, out item)) {
                            tiles.Add(item);
                        }
                    }
                }
            }
            return tiles;
        }

        internal void AddTileToMatrix(Tile tile) {
            lock (matrix) {
                matrix.EnsureXY(tile.x, tile.y, null);
                // The row is tile.y and the column is tile.x, the same [y][x] order every query
                // here uses. The tile stored in the grid is the one added to allTiles.
                allTiles.Add((matrix[tile.y][tile.x] = tile));
            }
        }

        internal Tile GetTileAtPosition(int x, int y) {
            return matrix.GetItem2D(x, y);
        }

        internal bool IsAreaEmpty(int left, int top, int width, int height) {
            lock (matrix) {
                // Negative left and top are clamped to 0. The loops also stop at the stored row
                // count and row lengths, so any cell outside the grid counts as empty. A zero-size
                // box returns true.
                for (int y = Mathf.Max(0, top); y < matrix.Count && y < top + height; ++y) {
                    for (int x = Mathf.Max(0, left); x < matrix[y].Count && x < left + width; ++x) {
                        if (matrix[y][x] != null) {
                            return false;
                        }
                    }
                }
            }
            return true;
        }

        internal bool IsAreaFull(int left, int top, int width, int height) {
            lock (matrix) {
                // These loops are not bounded by the grid. Any cell of the box past the stored
                // rows or row lengths counts as missing and makes the result false. Cells left of
                // or above 0 are skipped because of the clamp.
                for (int y = Mathf.Max(0, top); y < top + height; ++y) {
                    for (int x = Mathf.Max(0, left); x < left + width; ++x) {
                        var exists = (matrix.Count > y && matrix[y].Count > x && matrix[y][x] != null);
                        if (!exists) {
                            return false;
                        }
                    }
                }
            }
            return true;
        }

        internal void RemoveTileFromFineMatrix(Tile tile) {
            lock (matrix) {
                // The grid slot is cleared only when EnsureXY returns true. The tile is removed
                // from allTiles in every case.
                if (matrix.EnsureXY(tile.x, tile.y)) {
                    matrix[tile.y][tile.x] = null;
                }
                allTiles.Remove(tile);
            }
        }
        #endregion

        #region Editor
        
        /// <summary>
        /// Clears valid on this layer only. Earlier layers are left as they are.
        /// </summary>
        internal void Validate() {
            valid = false;
        }
        #endregion
    }
}
