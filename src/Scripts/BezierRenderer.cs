/*
 * Draws a CurvaBezier into a LineRenderer by giving it risoluzioneLinea points for the curve to
 * fill. Because of ExecuteAlways, it redraws on every LateUpdate in the editor. In play mode it
 * redraws each frame only when onUpdate is set, and Start always draws once.
 */
using UnityEngine;

[ExecuteAlways]
public class BezierRenderer : MonoBehaviour
{
    [Tooltip("Solo Start")]
    public bool onStart = false;
    [Tooltip("Usa l'update")]
    public bool onUpdate = false;


    [Tooltip("Risoluzione della linea disegnata")]
    public int risoluzioneLinea = 100;
    [Tooltip("Riferimento alla linea da scalare")]
    public LineRenderer lineRenderer;

    public CurvaBezier curva;

    private void Start() {
        Disegna();
    }


    private void LateUpdate() {
        if (curva != null && lineRenderer != null) {
            if (Application.isPlaying && !onUpdate) return;
            Disegna();
        }            
    }
    public void Disegna() {
        lineRenderer.positionCount = risoluzioneLinea;
        curva.Disegna(lineRenderer, lineRenderer.positionCount);
    }

    private void Reset() {
        if (lineRenderer == null) {
            lineRenderer = gameObject.GetComponent<LineRenderer>();
        }
    }
}
