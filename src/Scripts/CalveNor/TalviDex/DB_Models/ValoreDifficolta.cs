/*
 * Stores one inspector-set float per difficulty and returns the one for a given Difficolta,
 * falling back to the medium value.
 */
using System;
using UnityEngine;

[Serializable]
public class ValoreDifficolta
{
    [SerializeField] private float valoreEasy;
    [SerializeField] private float valoreMedium;
    [SerializeField] private float valoreHard;

    public float PrendiValore(Difficolta difficolta) => difficolta == Difficolta.Facile ? valoreEasy : difficolta == Difficolta.Difficile ? valoreHard : valoreMedium;
}
