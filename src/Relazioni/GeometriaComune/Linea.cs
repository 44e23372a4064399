using System;
using UnityEngine;

[Serializable]
public struct Linea
{
	public Vector3 puntoA;

	public Vector3 puntoB;

	public float lunghezza { get; }

	public Linea(Vector3 puntoA, Vector3 puntoB) : this() { }
}
