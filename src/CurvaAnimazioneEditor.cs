/*
 * Shows an AnimationCurve in the inspector next to a read-only, serializable copy of each
 * keyframe's fields, along with a curve type choice and two boolean flags drawn through
 * ButtonInspector.
 */
using System;
using UnityEngine;

public class CurvaAnimazioneEditor : MonoBehaviour
{
    public AnimationCurve curva;
    public KeyframeDebug[] keyframesCurva;
    [SerializeField]
    [ButtonInspector]
    private bool inspector_bottone_11, inspector_bottone_50;
    public TipoCurvaAnimazione curvaAnimazione;


    private void Stampa() { }

    private void AggiornaListaKeyframe() { }

    private void OnValidate() { }

    private void Reset() { }

    public void CaricaCurva() { }

    /// <summary>
    /// Serializable so Unity can show the array in the inspector; its fields match those of
    /// UnityEngine.Keyframe.
    /// </summary>
    [Serializable]
    public class KeyframeDebug
    {
        [ReadOnly]
        public float time, value, inTangent, outTangent, inWeight, outWeight;
        [ReadOnly]
        public WeightedMode weightedMode;
    }
}
