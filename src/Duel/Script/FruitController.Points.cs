using UnityEngine;

namespace CalveNor.TalviDex.Duell
{
    public partial class FruitController
    {
        #region Private methods

        /// <summary>
        /// A random point of the rectangle between two corners: where a half of the cut fruit flies
        /// </summary>
        private Vector2 GetPointBetween(Vector2 minRange, Vector2 maxRange)
        {
            return new Vector2(Random.Range(minRange.x, maxRange.x), Random.Range(minRange.y, maxRange.y));
        }

        #endregion
    }
}
