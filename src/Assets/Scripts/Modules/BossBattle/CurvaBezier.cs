/*
 * Evaluates a cubic Bézier curve from four control points and samples it for drawing. The points
 * live in the Vector3 fields, and Aggiorna copies positions from any assigned transforms into
 * them. After AssegnaTransform, or whenever the transforms move, Aggiorna must run before
 * GetPosizione or Disegna can see the change. Both Disegna overloads sample evenly from 0 to 1 and
 * pass the points either to a LineRenderer or to Debug.DrawLine.
 */
using System;
using UnityEngine;

[Serializable]
public class CurvaBezier {
    [Tooltip("Usa i transform per definire i punti della curva")]
    public bool usaTransform;
    [Space][EnableIf("usaTransform", false)]
    public Vector3 puntoIniziale;
    [EnableIf("usaTransform", false)]
    public Vector3 manigliaIniziale;
    [EnableIf("usaTransform", false)]
    public Vector3 manigliaFinale;
    [EnableIf("usaTransform", false)]
    public Vector3 puntoFinale;

    [EnableIf("usaTransform", true)]
    public Transform puntoInizialeTransform;
    [EnableIf("usaTransform", true)]
    public Transform manigliaInizialeTransform;
    [EnableIf("usaTransform", true)]
    public Transform manigliaFinaleTransform;
    [EnableIf("usaTransform", true)]
    public Transform puntoFinaleTransform;

    /// <summary>
    /// Cubic Bernstein weighting: at 0.5 the weights are 0.125, 0.375, 0.375 and 0.125, and inputs
    /// outside 0 to 1 are not clamped.
    /// </summary>
    public Vector3 GetPosizione(float percentuale) {
        float inverso = 1f - percentuale;
        return inverso * inverso * inverso * puntoIniziale
            + 3f * inverso * inverso * percentuale * manigliaIniziale
            + 3f * inverso * percentuale * percentuale * manigliaFinale
            + percentuale * percentuale * percentuale * puntoFinale;
    }

    public void AssegnaTransform(Transform puntoIniziale, Transform manigliaIniziale, Transform manigliaFinale, Transform puntoFinale) {
        puntoInizialeTransform = puntoIniziale;
        manigliaInizialeTransform = manigliaIniziale;
        manigliaFinaleTransform = manigliaFinale;
        puntoFinaleTransform = puntoFinale;
    }

    /// <summary>
    /// Copies each non-null transform on its own, whatever usaTransform says, so any point without
    /// a transform keeps its Vector3 value.
    /// </summary>
    public void Aggiorna() {
        if (puntoInizialeTransform != null) puntoIniziale = puntoInizialeTransform.position;
        if (manigliaInizialeTransform != null) manigliaIniziale = manigliaInizialeTransform.position;
        if (manigliaFinaleTransform != null) manigliaFinale = manigliaFinaleTransform.position;
        if (puntoFinaleTransform != null) puntoFinale = puntoFinaleTransform.position;
    }

    public void Disegna(LineRenderer lineRenderer, int risoluzione = 30) {
        // A null renderer falls back to white Debug.DrawLine segments.
        if (lineRenderer == null) {
            Disegna(risoluzione, null);
            return;
        }

        Vector3[] punti = new Vector3[risoluzione];
        for (int i = 0; i < risoluzione; i++) {
            // Dividing by risoluzione minus 1 puts the first sample at 0 and the last at 1; with
            // the default of 30, the step is 1/29.
            float percentuale = (float) i / (risoluzione - 1);
            punti[i] = GetPosizione(percentuale);
        }

        lineRenderer.positionCount = risoluzione;
        lineRenderer.SetPositions(punti);
    }

    public void Disegna(int risoluzione = 30, Color? colore = null) {
        Vector3[] punti = new Vector3[risoluzione];
        for (int i = 0; i < risoluzione; i++) {
            float percentuale = (float) i / (risoluzione - 1);
            punti[i] = GetPosizione(percentuale);
        }

        Color coloreLinea = colore ?? Color.white;
        // Draws risoluzione minus 1 segments, each joining two consecutive samples.
        for (int i = 0; i < risoluzione - 1; i++) {
            Debug.DrawLine(punti[i], punti[i + 1], coloreLinea);
        }
    }
}
