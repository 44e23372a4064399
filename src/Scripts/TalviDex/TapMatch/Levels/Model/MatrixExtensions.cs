using System.Collections.Generic;

namespace CalveNor.TalviDex.Helpers
{
    /// <summary>
    /// A matrix as rows of cells (matrix[y][x]) that grows as cells are written
    /// </summary>
    internal static class MatrixExtensions
    {
        internal static bool TryGetItem2D<T>(this List<List<T>> matrix, int x, int y, out T item) where T : class
        {
            item = matrix.GetItem2D(x, y);
            return item != null;
        }

        internal static T GetItem2D<T>(this List<List<T>> matrix, int x, int y) where T : class
        {
            return y >= 0 && y < matrix.Count && x >= 0 && x < matrix[y].Count ? matrix[y][x] : null;
        }

        /// <summary>
        /// Grows the matrix, with fill, until it holds the cell x, y; true if it held it already
        /// </summary>
        internal static bool EnsureXY<T>(this List<List<T>> matrix, int x, int y, T fill = default)
        {
            var held = y < matrix.Count && x < matrix[y].Count;
            while (matrix.Count <= y) matrix.Add(new List<T>());
            while (matrix[y].Count <= x) matrix[y].Add(fill);
            return held;
        }
    }
}
