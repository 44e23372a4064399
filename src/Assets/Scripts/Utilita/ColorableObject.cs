/*
 * Reads and writes color and alpha on whichever drawing component the object carries, trying
 * Graphic, SpriteRenderer, TextMesh, then any Renderer's material, in that order; alfa uses a
 * CanvasGroup when present and otherwise goes through colore.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Oggetto di cui si può leggere e cambiare il colore e l'alfa, qualunque sia l'elemento grafico che lo disegna
/// (CanvasGroup per l'alfa, Graphic, SpriteRenderer, TextMesh o il material del Renderer).
/// </summary>
public class ColorableObject : MonoBehaviour
{
    public Color colore
    {
        get
        {
            Graphic graphic = GetComponent<Graphic>();
            if (graphic) return graphic.color;

            // SpriteRenderer is itself a Renderer, so it is checked before the generic branch,
            // which would otherwise read or write the material color instead.
            SpriteRenderer spriteRenderer = GetComponent<SpriteRenderer>();
            if (spriteRenderer) return spriteRenderer.color;

            TextMesh textMesh = GetComponent<TextMesh>();
            if (textMesh) return textMesh.color;

            Renderer renderer = GetComponent<Renderer>();
            if (renderer) return renderer.material.color;

            // With none of these components the getter yields an all-zero Color and the setter
            // does nothing.
            return default;
        }
        set
        {
            Graphic graphic = GetComponent<Graphic>();
            if (graphic) { graphic.color = value; return; }

            SpriteRenderer spriteRenderer = GetComponent<SpriteRenderer>();
            if (spriteRenderer) { spriteRenderer.color = value; return; }

            TextMesh textMesh = GetComponent<TextMesh>();
            if (textMesh) { textMesh.color = value; return; }

            Renderer renderer = GetComponent<Renderer>();
            if (renderer) renderer.material.color = value;
        }
    }

    public float alfa
    {
        get
        {
            CanvasGroup canvasGroup = GetComponent<CanvasGroup>();
            if (canvasGroup) return canvasGroup.alpha;

            return colore.a;
        }
        set
        {
            CanvasGroup canvasGroup = GetComponent<CanvasGroup>();
            if (canvasGroup) { canvasGroup.alpha = value; return; }

            // Color is a struct, so it is copied, its alpha changed, then assigned back; for
            // example alfa 0.5 on red (1,0,0,1) gives (1,0,0,0.5).
            Color tmp = colore;
            tmp.a = value;
            colore = tmp;
        }
    }
}
