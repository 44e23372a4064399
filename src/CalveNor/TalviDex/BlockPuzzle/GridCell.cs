using UnityEngine;

namespace CalveNor.TalviDex.BlockPuzzle
{
    /// <summary>
    /// La griglia del Block Puzzle: le sue caselle, create dal prefab della casella del controller, a scacchiera di due colori
    /// </summary>
    public static class GridCell
    {
        /// <summary>
        /// Crea size x size caselle figlie di parent ("Slot{x}_{y}"), centrate su di lui a passo scale + distance;
        /// restituisce i centri della casella in basso a sinistra e di quella in alto a destra
        /// </summary>
        public static (Vector2 bottomLeft, Vector2 topRight) CreateGrid(Transform parent, float size, float scale, Color color1, Color color2, float distance)
        {
            // The size is truncated to whole cells, and subtracting meta centres the grid. With
            // lato 8 and passo 1.1, meta is 3.85, so the centres run from -3.85 to 3.85.
            int lato = (int)size;
            float passo = scale + distance, meta = (lato - 1) * passo / 2;
            for (int x = 0; x < lato; x++)
            {
                for (int y = 0; y < lato; y++)
                {
                    var casella = Object.Instantiate(BlockPuzzleController.instance.tile, parent);
                    casella.name = $"Slot{x}_{y}";
                    casella.transform.localPosition = new Vector3(x * passo - meta, y * passo - meta, 0);
                    // Neighbouring cells alternate colours, and the cell at 0,0 takes color1.
                    casella.GetComponent<SpriteRenderer>().color = (x + y) % 2 == 0 ? color1 : color2;
                    casella.SetActive(true);
                }
            }
            return (parent.TransformPoint(new Vector3(-meta, -meta, 0)), parent.TransformPoint(new Vector3(meta, meta, 0)));
        }

        /// <summary>
        /// Le caselle della griglia per indice [x, y], nell'ordine in cui CreateGrid le ha create
        /// </summary>
        public static Slot[,] Slots(Transform parent, int size)
        {
            var slots = new Slot[size, size];
            var caselle = parent.GetComponentsInChildren<Slot>();
            // Child i is read as x = i / size, y = i % size, which matches the x-outer, y-inner
            // order of CreateGrid. With size 8, child 10 lands at [1, 2].
            for (int i = 0; i < caselle.Length; i++) slots[i / size, i % size] = caselle[i];
            return slots;
        }
    }
}
