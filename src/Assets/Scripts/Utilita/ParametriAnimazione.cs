/*
 * Holds animation timing; the total time is delay plus duration.
 */
using System;
using UnityEngine;

[Serializable]
public class ParametriAnimazione
{
    public float delay;
    public float durata;
   public AnimationCurve curva;

   public float DurataComplessiva()
   {
        return delay + durata;
   }
}
