/*
 * Builds preset Unity AnimationCurves over time 0 to 1 from hand-set keyframes, returning a new
 * instance on every call, and maps a TipoCurvaAnimazione value to the matching builder. Each
 * Keyframe takes time, value, in tangent and out tangent. The tangents steer how Unity
 * interpolates between keys, so changing a slope changes the shape even when the keys stay put.
 */
using UnityEngine;

public static class CurvaAnimazione {
    /// <summary>
    /// Both tangents equal the slope 1 between the two keys, so the interpolation stays straight:
    /// evaluating at 0.25 gives 0.25.
    /// </summary>
    public static AnimationCurve Lineare() {
        AnimationCurve curva = new AnimationCurve();
        curva.AddKey(new Keyframe(0f, 0f, 1.0f, 1.0f));
        curva.AddKey(new Keyframe(1f, 1f, 1.0f, 1.0f));
        return curva;
    }

    /// <summary>
    /// Mirror of Lineare with slope -1 on both keys, giving 1 minus t; for example, 0.25 gives
    /// 0.75.
    /// </summary>
    public static AnimationCurve LineareInversa() {
        AnimationCurve curva = new AnimationCurve();
        curva.AddKey(new Keyframe(0f, 1f, -1.0f, -1.0f));
        curva.AddKey(new Keyframe(1f, 0f, -1.0f, -1.0f));
        return curva;
    }

    /// <summary>
    /// Flat tangents at both ends and slope 2 through the middle key give an ease-in-out that
    /// starts and stops slowly.
    /// </summary>
    public static AnimationCurve Smooth() {
        AnimationCurve curva = new AnimationCurve();
        curva.AddKey(new Keyframe(0f, 0f, 0.0f, 0.0f));
        curva.AddKey(new Keyframe(0.5f, 0.5f, 2.0f, 2.0f));
        curva.AddKey(new Keyframe(1f, 1f, 0.0f, 0.0f));
        return curva;
    }

    /// <summary>
    /// Only 0.1 is reached at half time, then slope 8 at the last key pushes most of the rise into
    /// the end.
    /// </summary>
    public static AnimationCurve Esponenziale() {
        AnimationCurve curva = new AnimationCurve();
        curva.AddKey(new Keyframe(0f, 0f, 0.0f, 0.0f));
        curva.AddKey(new Keyframe(0.5f, 0.1f, 0.4f, 0.4f));
        curva.AddKey(new Keyframe(1f, 1f, 8.0f, 8.0f));
        return curva;
    }

    /// <summary>
    /// Mirror of Esponenziale: 0.9 is already reached at half time, with the steep slope at the
    /// start.
    /// </summary>
    public static AnimationCurve Logaritmica() {
        AnimationCurve curva = new AnimationCurve();
        curva.AddKey(new Keyframe(0f, 0f, 8.0f, 8.0f));
        curva.AddKey(new Keyframe(0.5f, 0.9f, 0.4f, 0.4f));
        curva.AddKey(new Keyframe(1f, 1f, 0.0f, 0.0f));
        return curva;
    }

    public static AnimationCurve LogaritmicaInversa() {
        AnimationCurve curva = new AnimationCurve();
        curva.AddKey(new Keyframe(0f, 0f, 0.4f, 0.4f));
        curva.AddKey(new Keyframe(0.5f, 0.1f, 0.4f, 0.4f));
        curva.AddKey(new Keyframe(1f, 1f, 8.0f, 8.0f));
        return curva;
    }

    /// <summary>
    /// Overshoots to 1.3 at time 0.7 before settling back on 1.
    /// </summary>
    public static AnimationCurve BackOut() {
        AnimationCurve curva = new AnimationCurve();
        curva.AddKey(new Keyframe(0f, 0f, 0.0f, 0.0f));
        curva.AddKey(new Keyframe(0.7f, 1.3f, 4.0f, 0.0f));
        curva.AddKey(new Keyframe(1f, 1f, 2.0f, 0.0f));
        return curva;
    }

    public static AnimationCurve BackIn() {
        AnimationCurve curva = new AnimationCurve();
        curva.AddKey(new Keyframe(0f, 0f, 0.0f, -1.5f));
        curva.AddKey(new Keyframe(0.5f, 0.9f, 0.5f, 0.5f));
        curva.AddKey(new Keyframe(0.7f, -0.3f, 4.0f, 10.0f));
        curva.AddKey(new Keyframe(0.85f, 1.05f, 3.0f, 3.0f));
        curva.AddKey(new Keyframe(1.0f, 1f, 3.5f, 0.0f));
        return curva;
    }

    /// <summary>
    /// Rises to 1 at half time and returns to 0, so both ends give 0.
    /// </summary>
    public static AnimationCurve Pulse() {
        AnimationCurve curva = new AnimationCurve();
        curva.AddKey(new Keyframe(0f, 0f, 1.0f, 1.0f));
        curva.AddKey(new Keyframe(0.5f, 1f, 0.0f, 0.0f));
        curva.AddKey(new Keyframe(1f, 0f, -1.0f, -1.0f));
        return curva;
    }

    public static AnimationCurve TipoCurva(TipoCurvaAnimazione tipoCurva) {
        switch (tipoCurva) {
            case TipoCurvaAnimazione.Lineare: {
                return Lineare();
            }
            case TipoCurvaAnimazione.LineareInversa: {
                return LineareInversa();
            }
            case TipoCurvaAnimazione.Smooth: {
                return Smooth();
            }
            case TipoCurvaAnimazione.Esponenziale: {
                return Esponenziale();
            }
            case TipoCurvaAnimazione.Logaritmica: {
                return Logaritmica();
            }
            case TipoCurvaAnimazione.LogaritmicaInversa: {
                return LogaritmicaInversa();
            }
            case TipoCurvaAnimazione.BackOut: {
                return BackOut();
            }
            case TipoCurvaAnimazione.BackIn: {
                return BackIn();
            }
            case TipoCurvaAnimazione.Pulse: {
                return Pulse();
            }
            // Any value not listed in the cases above falls back to the straight curve.
            default: {
                return Lineare();
            }
        }
    }
}
