/*
 * Stores a segment between two points, with its length computed on each read.
 */
using System;
using UnityEngine;

[Serializable]
public struct Linea
{
	public Vector3 puntoA;

	public Vector3 puntoB;

	public float lunghezza { get { return Vector3.Distance(puntoA, puntoB); } }

	public Linea(Vector3 puntoA, Vector3 puntoB) : this()
	{
		this.puntoA = puntoA;
		this.puntoB = puntoB;
	}
}
