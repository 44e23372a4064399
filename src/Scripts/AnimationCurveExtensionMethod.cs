using UnityEngine;

public static class AnimationCurveExtensionMethod
{
    /// <summary>
    /// Durata della curva: il tempo del suo ultimo keyframe.
    /// </summary>
    public static float DurataCurva(this AnimationCurve curva)
    {
        return curva[curva.length - 1].time;
    }

    /// <summary>
    /// Toglie l'estrapolazione continua: fuori dai suoi keyframe la curva resta ferma sul primo e sull'ultimo valore.
    /// </summary>
    public static void LeaveContinuousExtrapolation(this AnimationCurve curva)
    {
        curva.preWrapMode = WrapMode.ClampForever;
        curva.postWrapMode = WrapMode.ClampForever;
    }

    /// <summary>
    /// Ritorna una nuova curva con i keyframe invertiti nel tempo (la curva di chiusura speculare a quella di apertura).
    /// </summary>
    public static AnimationCurve GivenInvertedKeysNewCurve(this AnimationCurve curva)
    {
        Keyframe[] keys = curva.keys;
        float inizio = keys[0].time;
        float fine = keys[keys.Length - 1].time;
        Keyframe[] invertiti = new Keyframe[keys.Length];
        for (int i = 0; i < keys.Length; i++)
        {
            Keyframe k = keys[keys.Length - 1 - i];
            invertiti[i] = new Keyframe(inizio + fine - k.time, k.value, -k.outTangent, -k.inTangent);
        }
        return new AnimationCurve(invertiti);
    }
}
