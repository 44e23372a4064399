using System;
using System.Collections;
using UnityEngine;

public partial class MoreGames
{
    /// <summary>
    /// Quanto dura la chiusura della pagina, prima che venga distrutta
    /// </summary>
    private const float TEMPO_SCOMPARSA = 0.5f;

    /// <summary>
    /// Passato il tempo chiama il callback e distrugge la pagina
    /// </summary>
    private void DistruggiDopo(float tempo, Action callback)
    {
        StartCoroutine(Distruggi());

        IEnumerator Distruggi()
        {
            yield return new WaitForSeconds(tempo);
            callback?.Invoke();
            Destroy(gameObject);
        }
    }
}
