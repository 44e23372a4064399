using System;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Un evento di un'animazione (Muovi, Rotazione, Pendolo...): viene emesso quando l'avanzamento
/// dell'animazione passa la sua percentuale. Porta anche velocità e curva del tratto che finisce con lui.
/// </summary>
[Serializable]
public class EventoAnimazione
{
    [Tooltip("Percentuale di avanzamento (0-1) a cui l'evento viene emesso")]
    [Range(0, 1)] public float percentualeProgressoEmittente;
    [Tooltip("Se attivo l'evento viene emesso anche al ritorno dell'animazione")]
    public bool isDueVolte;
    [ReadOnly] public bool alreadyEmessed;
    [Tooltip("Velocità del tratto di animazione")]
    public float velocita = 1;
    [Tooltip("Curva del tratto di animazione")]
    public AnimationCurve curvaAnimazione = AnimationCurve.Linear(0, 0, 1, 1);
    public UnityEvent OnAnimazioneEmessa = new UnityEvent();
}
