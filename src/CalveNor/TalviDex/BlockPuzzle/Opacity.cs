using UnityEngine;

namespace CalveNor.TalviDex.BlockPuzzle
{
    /// <summary>
    /// L'opacità di un oggetto: il suo SpriteRenderer prende il colore dato con la trasparenza data
    /// </summary>
    public static class Opacity
    {
        public static void fade(GameObject gameObject, Color color, float alpha)
        {
            // Color is a struct, so the caller's colour keeps its own alpha.
            color.a = alpha;
            gameObject.GetComponent<SpriteRenderer>().color = color;
        }
    }
}
