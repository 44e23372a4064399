/*
 * Keeps a trail of the target's past local positions. While attivo, each physics step drags every
 * recorded point toward the next newer one, so the trail eases after the target like a chain.
 */
using System.Collections.Generic;
using UnityEngine;

public class SeguiCatenaFisso : MonoBehaviour
{
    public Transform target;
    public int posizioniPerFrame;
    public int frameDiDistacco;
    Vector3 posizioneVecchiaTarget;
    public List<Vector3> listaPosizioniPassate = new List<Vector3>();
    public bool attivo;

    void FixedUpdate()
    {
        if (attivo)
        {
            // A position is appended only when it differs from the newest entry, so a still target
            // adds nothing.
            if(listaPosizioniPassate.Count == 0 || listaPosizioniPassate[listaPosizioniPassate.Count - 1] != target.localPosition)
                listaPosizioniPassate.Add(target.localPosition);

            for (int i = 0; i < (listaPosizioniPassate.Count - 1); i++)
            {
                // catenaSpeed restarts at 0 on each pass, so the checks below just pick a band:
                // 3.75 for index 0 (the oldest point), then 3.5 up to index 4, 3 up to 6, 2 up to
                // 9, 1 up to 12 and 0.5 beyond.
                float catenaSpeed = 0, catenaDelta;

                if (i == 0)
                    catenaSpeed = 3.75f;
                if(i < 5)
                    catenaSpeed = catenaSpeed < 3.5f ? 3.5f : catenaSpeed;
                else if (i < 7)
                    catenaSpeed = catenaSpeed < 3 ? 3 : catenaSpeed;
                else if(i < 10)
                    catenaSpeed = catenaSpeed < 2 ? 2 : catenaSpeed;
                else if(i < 13)
                    catenaSpeed = catenaSpeed < 1 ? 1 : catenaSpeed;
                else
                    catenaSpeed = catenaSpeed < 0.5f ? 0.5f : catenaSpeed;

                // Inside FixedUpdate, Time.deltaTime returns the fixed step, so at 0.02 s and
                // speed 3.5 a point covers 7% of the gap to its neighbour.
                listaPosizioniPassate[i] = Vector3.Lerp(listaPosizioniPassate[i], listaPosizioniPassate[i + 1], Time.deltaTime * catenaSpeed);
            }

            // Past 25 entries the two oldest are dropped, which keeps the list near that size.
            if (listaPosizioniPassate.Count > 25)
            {
                listaPosizioniPassate.RemoveAt(0);
                listaPosizioniPassate.RemoveAt(0);
            }
        }
    }

    public void SvuotaLista()
    {
        listaPosizioniPassate.Clear();
    }
}
