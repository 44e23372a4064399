using System.Collections.Generic;
using UnityEngine;

namespace CalveNor.TalviDex.BlockPuzzle
{
    public class Piece : MonoBehaviour
    {
        public bool isDragging;

        public List<PieceTile> tiles;

        public List<Vector2Int> positions;

        public float touchRadius;

        [Range(0f, 0.9f)]
        public float scaleReduction;

        public float touchOffset;

        private Transform pivot;

        private Vector2 origin;

        private Slot closestSlot;

        private Vector2 offset;

        private Vector2Int rotation;

        [SerializeField]
        private GameObject tilePrefab;

        private bool locked;

        [Header("Increase")]
        public float increaseDuration;

        public AnimationCurve increaseCurve;

        public bool isAvailable;

        private BlockPuzzleController blockController;
    }
}
