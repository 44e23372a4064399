using System;
using UnityEngine;
using UnityEngine.Events;

// UnityEvent con parametro, serializzabili per poterli collegare dall'inspector.

[Serializable]
public class UnityEventVector2 : UnityEvent<Vector2>
{
}

[Serializable]
public class UnityEventTrigger : UnityEvent<Collider>
{
}

[Serializable]
public class UnityEventTrigger2D : UnityEvent<Collider2D>
{
}

[Serializable]
public class UnityEventCollisione : UnityEvent<Collision>
{
}

[Serializable]
public class UnityEventCollisione2D : UnityEvent<Collision2D>
{
}

[Serializable]
public class UnityEventStringa : UnityEvent<string>
{
    /// <summary>
    /// Il nome del pulsante che la pagina di riserva mostra quando l'evento è quello di un fallimento
    /// </summary>
    public string NomePulsanteBackup;
}
