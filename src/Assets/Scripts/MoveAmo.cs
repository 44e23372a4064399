using System;
using System.Collections;
using UnityEngine;

namespace CalveNor.TalviDex.Fishing
{
    /// <summary>
    /// Il movimento dell'amo di una canna (il lancio "LanciAmo", il ritiro "RitiraAmo"): da un punto all'altro lungo la curva
    /// di animazione, alla velocità data (1 = un secondo per tutto il tragitto); alla fine chiama la callback.
    /// </summary>
    public static class MoveAmo
    {
        public static IEnumerator Do(GameObject amo, Vector3 partenza, Vector3 arrivo, AnimationCurve curva, float velocita, string nome, Action callback = null)
        {
            float percentuale = 0f;
            while (percentuale < 1f)
            {
                percentuale = Mathf.Clamp01(percentuale + velocita * Time.deltaTime);
                Vector3 posizione = Vector3.LerpUnclamped(partenza, arrivo, curva.Evaluate(percentuale));
                amo.transform.position = new Vector3(posizione.x, posizione.y, amo.transform.position.z);
                yield return null;
            }
            callback?.Invoke();
        }
    }
}
