using System.Collections.Generic;
using System.Linq;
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

        public PieceInfo pieceInfo;

        public Color pieceColor;

        public bool isSelected;

        [Tooltip("Le caselle dove il pezzo si è posato")]
        public List<Slot> slotsToPop = new List<Slot>();

        private Vector3 traySize;

        /// <summary>
        /// Costruisce il pezzo: la forma ruotata come il pezzo è nato (a quarti di giro, attorno al perno), una tessera per
        /// casella con il perno nell'origine, il collider che le copre. Entra tra i pezzi vivi ("Piece0".."Piece2") e compare.
        /// </summary>
        public void Setup(GameObject piecePrefab, GameObject pieceTilePrefab, PieceInfo pieceInfo, float scale, float spawnDuration, AnimationCurve spawnCurve)
        {
            blockController = BlockPuzzleController.instance;
            tilePrefab = pieceTilePrefab;
            float angolo = transform.eulerAngles.z * Mathf.Deg2Rad;
            // Rounding cos and sin gives a unit step only for quarter turns: 90° gives (0,1), 180°
            // gives (-1,0). Other angles snap to the nearest axis or diagonal.
            rotation = new Vector2Int(Mathf.RoundToInt(Mathf.Cos(angolo)), Mathf.RoundToInt(Mathf.Sin(angolo)));
            // Rotates each cell about the pivot as (x·cos − y·sin, x·sin + y·cos). At 90°, (1,0)
            // becomes (0,1) and (0,1) becomes (-1,0).
            positions = pieceInfo.cells.Select(c => new Vector2Int(c.x * rotation.x - c.y * rotation.y, c.x * rotation.y + c.y * rotation.x)).ToList();
            // The stored info shares the rotated positions list, so later readers see the shape as
            // placed. The caller's info is left unchanged.
            this.pieceInfo = new PieceInfo { cells = positions, difficulty = pieceInfo.difficulty, format = pieceInfo.format };
            // The rotation now lives in the cells, so the transform is reset to keep the tiles
            // from being turned twice.
            transform.rotation = Quaternion.identity;
            pieceColor = tilePrefab.GetComponent<PieceTile>().spriteRenderer.color;

            tiles = new List<PieceTile>();
            foreach (var position in positions)
            {
                var tile = Instantiate(tilePrefab, transform).GetComponent<PieceTile>();
                tile.transform.localPosition = (Vector2)position * scale;
                tile.transform.localScale = Vector3.one * scale;
                tile.piece = this;
                tile.pivotOffset = position;
                // OnKeep reads pivot.position, so the shape must contain the cell (0,0).
                tile.isPivot = position == Vector2Int.zero;
                if (tile.isPivot) pivot = tile.transform;
                tiles.Add(tile);
            }
            // Bounding box in cells. With min (-1,0), max (1,2) and scale 1, the offset is (0,1)
            // and the size is (3,3); the +1 is there because both ends are whole tiles.
            var (min, max) = (positions.Aggregate(Vector2Int.Min), positions.Aggregate(Vector2Int.Max));
            var collider = GetComponent<BoxCollider2D>();
            collider.offset = (Vector2)(min + max) * scale / 2;
            collider.size = ((Vector2)(max - min) + Vector2.one) * scale;

            origin = transform.position;
            traySize = transform.localScale;
            // The count is read before Add, so the names run from 0.
            name = "Piece" + blockController.alivePieces.Count;
            blockController.alivePieces.Add(this);
            PieceAvailability();
            StartCoroutine(SKUnityToolkit.LeanTween.scale3D(gameObject, traySize, spawnDuration, (x, t) => x.localScale = t, spawnCurve));
        }

        /// <summary>
        /// Il pezzo è disponibile se entra in almeno una casella della griglia; le sue tessere lo mostrano
        /// </summary>
        public void PieceAvailability()
        {
            // The 2D grid is flattened, and Any stops at the first fitting slot. An empty grid
            // makes the piece unavailable.
            isAvailable = blockController.GetSlots().Cast<Slot>().Any(Fits);
            foreach (var tile in tiles) tile.SetAvailable(isAvailable);
        }

        // Il pezzo entra con il perno sulla casella: tutte le sue caselle sono nella griglia e libere
        private bool Fits(Slot slot)
        {
            var slots = blockController.GetSlots();
            foreach (var position in positions)
            {
                int x = slot.index.x + position.x, y = slot.index.y + position.y;
                // The bounds tests come before the indexing, so short-circuiting keeps out-of-grid
                // cells from being read.
                if (x < 0 || y < 0 || x >= slots.GetLength(0) || y >= slots.GetLength(1) || slots[x, y].isTaken()) return false;
            }
            return true;
        }

        private Vector2 PuntoDelDito(Tocco tocco) => Camera.main.ScreenToWorldPoint(tocco.posizione);

        // Il dito prende il pezzo: cresce alla misura della griglia e lo segue
        private void OnPress(Tocco tocco)
        {
            if (!blockController.canTap) return;
            PieceAvailability();
            isDragging = isSelected = true;
            transform.localScale = Vector3.one;
            offset = (Vector2)transform.position - PuntoDelDito(tocco);
            AudioManager.Instance.Play(blockController.pickPieceSound);
        }

        // Mentre lo trascina, la casella sotto il perno (entro touchRadius) si accende con il pezzo, se il pezzo ci entra
        private void OnKeep(Tocco tocco)
        {
            if (!isDragging) return;
            transform.position = PuntoDelDito(tocco) + offset + Vector2.up * touchOffset;
            var slot = blockController.GetClosestSlot(pivot.position);
            if (Vector2.Distance(slot.centerPosition, pivot.position) > touchRadius) slot = null;
            // Highlights change only when the slot under the pivot changes, not on every drag
            // step.
            if (slot == closestSlot) return;
            closestSlot = slot;
            if (slot != null && Fits(slot)) blockController.SetTiles(this, slot);
            else blockController.ClearHighlight();
        }

        // Lasciato su una casella, il pezzo ci si posa e il controller conta i punti; altrimenti torna al suo posto
        private void OnRelease(Tocco tocco)
        {
            if (!isDragging) return;
            // A last move at the release point, so closestSlot matches where the finger lifted.
            OnKeep(tocco);
            isDragging = false;
            // Cleared first, so slots from an earlier drop cannot count as a placement.
            slotsToPop.Clear();
            blockController.CheckPiece(closestSlot, this);
            // A placement counts only if the first recorded slot is now taken. On success, the
            // piece keeps its place and stays selected.
            if (slotsToPop.Count > 0 && slotsToPop[0].isTaken())
            {
                foreach (var slot in slotsToPop) slot.color = pieceColor;
                blockController.ClearHighlight();
                blockController.CheckScore();
                return;
            }
            slotsToPop.Clear();
            blockController.ClearHighlight();
            closestSlot = null;
            isSelected = false;
            transform.position = origin;
            transform.localScale = traySize;
        }
    }
}
