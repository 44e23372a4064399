/*
 * Scales an object according to the y of its position as returned by
 * ObsoleteFunctions.MapProspetticoASchermo. Each LateUpdate reads that coordinate and finds the
 * first interval whose range contains it. It then sets the scale to the initial scale times a
 * factor taken from the remapped scale values or from the interval's curve. The interval's 0..1
 * position is sent to that interval's event and stored in U.valoreRemap.
 */
using UnityEngine;
using System.Collections.Generic;

public class ScalaInBaseAdAltezza : MonoBehaviour
{
    [System.Serializable]
    public class IntervalloScala
    {
        public float coordinataA;
        public float scalaA;
        [Space]
        public float coordinataB;
        public float scalaB;
        [Space]
        public AnimationCurve curvaScala;
        public EventoWrapped<float> eventoOnUpdate;
    }
    [Header("Impostazioni")]
    public Asse asse;
    [Reordable]
    public List<IntervalloScala> intervalli;
    [ButtonInspector(nameof(PrendiCoordinata))][SerializeField]
    private bool inspector_bottone_29;
    [SerializeField][ReadOnly]
    private float coordinataAttuale;
    private Vector3 scalaIniziale;
    private Transform myTransform;

    void Start()
    {
        myTransform = GetComponent<Transform>();
        scalaIniziale = myTransform.localScale;
        PrendiCoordinata();
    }

    private void LateUpdate()
    {
        float posizioneTemp = PrendiCoordinata();
        float valoreTra0E1 = 0;
        for(int i = 0; i < intervalli.Count; i++)
        {
            // A and B may be given in either order; the bounds are inclusive, so a coordinate on a
            // shared boundary matches the earlier interval in the list.
            float minimo = Mathf.Min(intervalli[i].coordinataA, intervalli[i].coordinataB);
            float massimo = Mathf.Max(intervalli[i].coordinataA, intervalli[i].coordinataB);
            if(posizioneTemp >= minimo == false)
            {
                continue;
            }
            if(posizioneTemp <= massimo == false)
            {
                continue;
            }
            valoreTra0E1 = LorrariaFramework.Remap(posizioneTemp, intervalli[i].coordinataA, intervalli[i].coordinataB, 0, 1);
            if(intervalli[i].curvaScala == null || intervalli[i].curvaScala.length == 0)
            {
                float temp = LorrariaFramework.Remap(posizioneTemp, intervalli[i].coordinataA, intervalli[i].coordinataB, intervalli[i].scalaA, intervalli[i].scalaB);
                // Lerp with t of 1 returns its second argument, so the scale becomes scalaIniziale
                // times the factor, e.g. initial (2,2,2) and factor 0.5 give (1,1,1).
                myTransform.localScale = Vector3.Lerp(scalaIniziale, scalaIniziale * temp, 1);
            }
            else
            {
                float temp = intervalli[i].curvaScala.Evaluate(valoreTra0E1);
                myTransform.localScale = Vector3.Lerp(scalaIniziale, scalaIniziale * temp, 1);
            }
            intervalli[i].eventoOnUpdate.Invoke(valoreTra0E1);
            // Stopping at the first match means overlapping intervals later in the list are
            // ignored.
            break;
        }
        // When no interval matches, the scale is left unchanged and 0 is published.
        U.valoreRemap = valoreTra0E1;
    }

    private float PrendiCoordinata()
    {
        coordinataAttuale = ObsoleteFunctions.MapProspetticoASchermo(transform.position).y;
        return coordinataAttuale;
    }

    private void Reset()
    {
        IntervalloScala temp = new IntervalloScala();
        temp.eventoOnUpdate = new EventoWrapped<float>();
        intervalli.Add(temp);
    }

    private void AggiungiElemento()
    {
        IntervalloScala temp = new IntervalloScala();
        temp.eventoOnUpdate = new EventoWrapped<float>();
        intervalli.Add(temp);
    }
}
