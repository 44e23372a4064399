/*
 * One square of a piece. Piece.Setup creates each tile and fills in its owner, its cell offset and
 * whether it is the pivot, and Piece.PieceAvailability tints every tile through SetAvailable.
 */
using UnityEngine;

namespace CalveNor.TalviDex.BlockPuzzle
{
    public class PieceTile : MonoBehaviour
    {
        public Piece piece;

        public bool isPivot;

        public SpriteRenderer spriteRenderer;

        /// <summary>
        /// Cell offset from the pivot, already rotated; only the pivot tile has (0,0).
        /// </summary>
        public Vector2Int pivotOffset;

        [SerializeField]
        private Color originalColor;

        [SerializeField]
        private Color highlightColor;

        [SerializeField]
        private Color unavailableColor;

        [SerializeField]
        private Transform shadow;

        [SerializeField]
        private SpriteRenderer shadowSpriteRenderer;

        [SerializeField]
        private Vector2 offsetSmall;

        [SerializeField]
        private Vector2 offsetBig;

        [SerializeField]
        private Color colorSmall;

        [SerializeField]
        private Color colorBig;

        public bool isHighlighted;

        /// <summary>
        /// Overwrites the sprite color outright, so the last call decides the tint.
        /// </summary>
        public void SetAvailable(bool available)
        {
            spriteRenderer.color = available ? originalColor : unavailableColor;
        }
    }
}
