using System;
using UnityEngine;
using UnityEngine.Events;

// UnityEvent con parametro Transform, serializzabile per poterlo collegare dall'inspector.

[Serializable]
public class UnityEventTransform : UnityEvent<Transform>
{
}
