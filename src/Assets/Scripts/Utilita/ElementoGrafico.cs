/*
 * Wraps a GameObject so its colour and alpha can be read and written whether it carries a
 * ColorableObject or a plain Renderer. The single-value accessors and setters defer to a
 * ColorableObject when one is present, and otherwise work on the renderer's materials. The array
 * versions loop over a cached material count. Separately, AggiornaComponenti caches the
 * CanvasGroup, Graphic, SpriteRenderer, TextMesh and Renderer it finds, then strips one
 * overlapping component through Componenti.EliminaDoppioni.
 */
using System;
using System.Runtime.InteropServices;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public partial class ElementoGrafico
{
    public GameObject gameObject;

    [SerializeField, ButtonInspector("CalcolaNumeroMaterialiApplicati", "CalcolaNumeroMaterialiApplicati")]
    private bool inspector_bottone;

    public Componenti componenti;

    /// <summary>
    /// Cached material count that bounds the loops in GetColori, GetAlphas, SetColore and SetAlpha.
    /// Until CalcolaMaterialiApplicati sets it, it is 0, and those loops do nothing or return empty
    /// arrays.
    /// </summary>
    private int _numeroMaterialiApplicati;
    /// <summary>
    /// While true, HasGameObject and IsRenderer skip their log messages; AggiornaComponenti raises
    /// it around its lookups.
    /// </summary>
    private bool sopprimiLog;

    [Serializable]
    public class Componenti
    {
        [ReadOnly]
        public CanvasGroup canvasGroup;

        [ReadOnly]
        public Graphic graphic;

        [ReadOnly]
        public SpriteRenderer spriteRenderer;

        [ReadOnly]
        public TextMesh textMesh;

        [ReadOnly]
        public Renderer renderer;

        /// <summary>
        /// Unity objects convert to false when missing or destroyed, so this is true as soon as one
        /// reference points to a live component.
        /// </summary>
        public bool AlmenoUnComponenteOttenuto()
        {
            return canvasGroup || graphic || spriteRenderer || textMesh || renderer;
        }

        /// <summary>
        /// Removes at most one component per call, tested in this order: Graphic when a CanvasGroup
        /// exists, then SpriteRenderer, then TextMesh, then a Renderer that is not the
        /// SpriteRenderer. The else binds to the TextMesh test, so the Renderer is destroyed only
        /// when an earlier component exists and no TextMesh does. Example: with a CanvasGroup and a
        /// Graphic both set, the Graphic is destroyed and the method returns, leaving any
        /// SpriteRenderer.
        /// </summary>
        public void EliminaDoppioni()
        {
            if (canvasGroup) if (graphic) { UnityEngine.Object.Destroy(graphic); graphic = null; return; }

            if (canvasGroup || graphic) if (spriteRenderer) { UnityEngine.Object.Destroy(spriteRenderer); spriteRenderer = null; return; }

            if (canvasGroup || graphic || spriteRenderer) if (textMesh) { UnityEngine.Object.Destroy(textMesh); textMesh = null; return; }

            else if (renderer && renderer != spriteRenderer) { UnityEngine.Object.Destroy(renderer); renderer = null; return; }
        }
    }

    public bool HasGameObject()
    {
        bool haveGO = gameObject != null;
        if (!haveGO && !sopprimiLog) Debug.Log("<color=olive>Element has no GameObject</color>", gameObject);
        return haveGO;
    }

    public bool IsRenderer()
    {
        bool haveRenderer = gameObject.GetComponent<Renderer>() != null;
        if (!haveRenderer && !sopprimiLog)
            Debug.Log($"<color=yellow>Il gameObject «{gameObject.name}» non ha un material associato per applicare le modifiche! Prova utilizzando il relativo method specifico se disponibile.</color>");

        return haveRenderer;
    }

    public int numeroMaterialiApplicati => _numeroMaterialiApplicati;

    #region GESTIONE COLORI

    public Color colore
    {
        get
        {
            if(!HasGameObject()) return default;

            ColorableObject cmpCO= gameObject.GetComponent<ColorableObject>();
            if(cmpCO) return cmpCO.colore;

            if(IsRenderer())
            {
                // In play mode .material gives this renderer its own material instance, while in
                // edit mode sharedMaterial is read so that no instance is created.
                Material m = Application.isPlaying ? gameObject.GetComponent<Renderer>().material : gameObject.GetComponent<Renderer>().sharedMaterial;
                return m.color;
            }
            
            return default;
        }

        set
        {
            if (!HasGameObject()) return;

            // Writes are refused outside play mode, since the renderer path below would
            // instantiate a material.
            if (!Application.isPlaying) { Debug.Log("Squalificato an-ervar! Funziona soltanto in run mode: non posso mica interferire col defo di mio...", gameObject); return; }

            ColorableObject cmpCO = gameObject.GetComponent<ColorableObject>();
            if(cmpCO)
            {
                cmpCO.colore = value;
                return;
            }

            if(IsRenderer())
            {
                gameObject.GetComponent<Renderer>().material.color = value;
            }
        }
    }

    public float alfa
    {
        get => colore.a;
        set
        {
            if (!HasGameObject()) return;

            // A ColorableObject takes the value directly. Otherwise the main material changes only
            // if its shader exposes _Color, the property that m.color reads and writes.
            ColorableObject cmpCO = gameObject.GetComponent<ColorableObject>();
            if(cmpCO) { cmpCO.alfa = value; return; }

            if (!IsRenderer()) return;

            Material m = gameObject.GetComponent<Renderer>().material;
            if (!m.HasProperty("_Color")) return;

            Color tmp = m.color;
            tmp.a = value;
            m.color = tmp;
        }
    }
    #endregion
    public bool IsInizializzata => numeroMaterialiApplicati == 0;
    private void CalcolaMaterialiApplicati()
    {
        // Renderer.materials returns this renderer's material instances, and only the array length
        // is kept.
        _numeroMaterialiApplicati = gameObject.GetComponent<Renderer>().materials.Length;
    }

    private Material[] GetRendererMaterials()
    {
        return gameObject.GetComponent<Renderer>().materials;
    }

    public Color GetColore([Optional] string nomeProprietaColore)
    {
        ColorableObject cmp = gameObject.GetComponent<ColorableObject>();
        if(cmp) return cmp.colore;

        // Only the first material is read, and an empty or omitted property name falls back to
        // "_Color".
        return GetRendererMaterials()[0].GetColor(!string.IsNullOrEmpty(nomeProprietaColore) ? nomeProprietaColore : "_Color");
    }

    public Color[] GetColori([Optional] string nomeProprietaColore)
    {
        // Re-fetches the materials on each iteration and does not consult a ColorableObject. With
        // a cached count of 2 it returns the colours of materials 0 and 1.
        Color[] colori = new Color[numeroMaterialiApplicati];
        for(int i=0; i< numeroMaterialiApplicati;i++)
            colori[i]= GetRendererMaterials()[i].GetColor(!string.IsNullOrEmpty(nomeProprietaColore) ? nomeProprietaColore : "_Color");

        return colori;
    }

    public void SetColore(Color colore, [Optional, DefaultParameterValue(true)] bool istanziaNuovoMaterial, [Optional] string nomeProprietaColore)
    {
        ColorableObject cmpCO = gameObject.GetComponent<ColorableObject>();
        if(cmpCO) { cmpCO.colore = colore;return;}

        // Writes the colour to each of the first numeroMaterialiApplicati materials, under
        // nomeProprietaColore or "_Color".
        Material[] materiali = GetRendererMaterials();
        for (int i = 0; i < numeroMaterialiApplicati; i++)
            materiali[i].SetColor(!string.IsNullOrEmpty(nomeProprietaColore) ? nomeProprietaColore : "_Color", colore);
    }

    public float GetAlpha([Optional] string nomeProprietaColore)
    {
        ColorableObject cmp = gameObject.GetComponent<ColorableObject>();
        if(cmp) return cmp.alfa;

        return GetRendererMaterials()[0].GetColor(!string.IsNullOrEmpty(nomeProprietaColore) ? nomeProprietaColore : "_Color").a;
    }

    public float[] GetAlphas([Optional] string nomeProprietaColore)
    {
        float[] alfas = new float[numeroMaterialiApplicati];
        for (int i = 0; i < numeroMaterialiApplicati; i++)
            alfas[i] = GetRendererMaterials()[i].GetColor(!string.IsNullOrEmpty(nomeProprietaColore) ? nomeProprietaColore : "_Color").a;

        return alfas;
    }

    public void SetAlpha(float alfa, [Optional, DefaultParameterValue(true)] bool istanziaNuovoMaterial, [Optional] string nomeProprietaColore)
    {
        ColorableObject cmp = gameObject.GetComponent<ColorableObject>();
        if(cmp) { cmp.alfa = alfa;return;}

        Material[] materiali = GetRendererMaterials();
        for (int i = 0; i < numeroMaterialiApplicati; i++)
        {
            // Only the alpha channel changes; the RGB of each material's colour is kept.
            Color tmp = materiali[i].GetColor(!string.IsNullOrEmpty(nomeProprietaColore) ? nomeProprietaColore : "_Color");
            tmp.a = alfa;
            materiali[i].SetColor(!string.IsNullOrEmpty(nomeProprietaColore) ? nomeProprietaColore : "_Color", tmp);
        }
    }

    public void AggiornaComponenti()
    {
        // Once any component is cached the method returns at once, so the lookup runs only while
        // the cache is empty.
        if (componenti.AlmenoUnComponenteOttenuto()) return;

        if (!HasGameObject()) return;

        sopprimiLog = true;

        if(!componenti.canvasGroup)
            componenti.canvasGroup= gameObject.GetComponent<CanvasGroup>();

        if (!componenti.graphic)
            componenti.graphic = gameObject.GetComponent<Graphic>();

        if (!componenti.spriteRenderer)
            componenti.spriteRenderer = gameObject.GetComponent<SpriteRenderer>();

        if (!componenti.textMesh)
            componenti.textMesh = gameObject.GetComponent<TextMesh>();

        if (!componenti.renderer)
            componenti.renderer = gameObject.GetComponent<Renderer>();

        // Destroys at most one overlapping component on the GameObject and clears its reference.
        componenti.EliminaDoppioni();

        sopprimiLog = false;
    }
}
