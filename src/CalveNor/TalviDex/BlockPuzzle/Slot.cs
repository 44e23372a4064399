using UnityEngine;

namespace CalveNor.TalviDex.BlockPuzzle
{
    /// <summary>
    /// Una casella della griglia: il suo indice, il suo centro, se la occupa un blocco e di che colore
    /// </summary>
    public class Slot : MonoBehaviour
    {
        public Vector2Int index;
        public Vector2 centerPosition;
        [Tooltip("Il colore del blocco che occupa la casella")]
        public Color color;
        [Tooltip("Il bordo del blocco, acceso quando la casella è occupata")]
        public GameObject border;

        private Color emptyColor;
        private bool taken;

        /// <summary>
        /// Prende il suo posto nella griglia: l'indice, il centro e la dimensione (il passo della griglia meno i margini)
        /// </summary>
        public void Setup(Transform grid, int x, int y, float scale, Vector4 margin)
        {
            index = new Vector2Int(x, y);
            // This is the world position at this moment; it does not follow the grid if the grid
            // moves later.
            centerPosition = transform.position;
            // This reads the checkerboard colour, so Setup must run after the tile was coloured. A
            // freed cell goes back to this colour.
            emptyColor = GetComponent<SpriteRenderer>().color;
            // Margin x and y shrink the width, z and w the height. Scale 1 with 0.05 margins gives
            // 0.9.
            transform.localScale = new Vector3(scale - margin.x - margin.y, scale - margin.z - margin.w, 1);
            setHasBorder(false);
        }

        public bool isTaken() => taken;

        /// <summary>
        /// Il colore da mostrare: quello del blocco se è occupata, quello della scacchiera se è libera
        /// </summary>
        public Color getColor() => taken ? color : emptyColor;

        public void setIsTaken(bool value)
        {
            taken = value;
            setHasBorder(value);
            var spriteRenderer = GetComponent<SpriteRenderer>();
            // The renderer is enabled again on every change, so a hidden cell shows again.
            spriteRenderer.enabled = true;
            spriteRenderer.color = getColor();
        }

        public void setHasBorder(bool value)
        {
            if (border != null) border.SetActive(value);
        }
    }
}
