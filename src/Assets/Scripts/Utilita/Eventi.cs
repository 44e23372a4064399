/*
 * Wraps Unity events so code can learn how many listeners they hold: persistent ones set in the
 * Inspector come from the UnityEvent, and runtime ones come from a counter kept by the add and
 * remove methods. The generic subclass hides the event field with its own UnityEvent<T> and
 * overrides the persistent count.
 */
using UnityEngine;
using UnityEngine.Events;
using System;

[Serializable]
public class EventoWrapped
{
    [SerializeField]
    public UnityEvent evento;
    /// <summary>
    /// Shared with the subclass, whose typed add and remove methods update it too.
    /// </summary>
    protected int runtimeListenerCount;

    public virtual int GetPersistentEventCount()
    {
        return evento.GetPersistentEventCount();
    }

    public int GetRuntimeEventCount()
    {
        return runtimeListenerCount;
    }

    public int GetEventCount()
    {
        return GetPersistentEventCount() + runtimeListenerCount;
    }

    public void Invoke()
    {
        evento.Invoke();
    }

    public void AddRuntimeListener(UnityAction funzione)
    {
        evento.AddListener(funzione);
        runtimeListenerCount++;
    }

    public void RemoveRuntimeListener(UnityAction funzione)
    {
        evento.RemoveListener(funzione);
        runtimeListenerCount--;
    }
}

// As EventoWrapped, but with a <T> parameter
[Serializable]
public class EventoWrapped<T> : EventoWrapped
{
    [SerializeField]
    new public UnityEvent<T> evento;

    /// <summary>
    /// Virtual dispatch lets the base GetEventCount read this typed field rather than the hidden
    /// base one.
    /// </summary>
    public override int GetPersistentEventCount()
    {
        return evento.GetPersistentEventCount();
    }

    public void Invoke(T parametro)
    {
        evento.Invoke(parametro);
    }

    public void AddRuntimeListener(UnityAction<T> funzione)
    {
        evento.AddListener(funzione);
        runtimeListenerCount++;
    }

    public void RemoveRuntimeListener(UnityAction<T> funzione)
    {
        evento.RemoveListener(funzione);
        runtimeListenerCount--;
    }
}
