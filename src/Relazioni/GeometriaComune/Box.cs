/*
 * Holds an axis-aligned box whose bounds come from one of three sources picked by tipoBox: two
 * Transforms, two corner vectors, or six min/max coordinates. Every measurement, containment test,
 * clamp, random point and debug drawing first calls Aggiorna, which brings corners and min/max
 * fields in line in the direction the current mode sets, so the six coordinates are current when
 * read. The EnableIf attributes name the private Tipo predicates by string.
 */
using System;
using UnityEngine;

[Serializable]
public class Box
{
	public enum TipoBox
	{
		Transform,
		Vertici,
		Coordinate
	}

	[Tooltip("Il metodo di calcolo delle coordinate del box.")]
	public Box.TipoBox tipoBox;

	[Space]
	[Header("Dati per \"TIPO = TRANSFORM\"")]
	[EnableIf("TipoTransform")]
	public Transform verticeTransformUno;

	[EnableIf("TipoTransform")]
	public Transform verticeTransformDue;

	[Header("Dati per \"TIPO = VERTICI\"")]
	[EnableIf("TipoVertici")]
	public Vector3 verticeAngoloUno;

	[EnableIf("TipoVertici")]
	public Vector3 verticeAngoloDue;

	[Header("Dati per \"TIPO = COORDINATE\"")]
	[EnableIf("TipoCoordinate")]
	public float xMinima;

	[EnableIf("TipoCoordinate")]
	public float xMassima;

	[EnableIf("TipoCoordinate")]
	public float yMinima;

	[EnableIf("TipoCoordinate")]
	public float yMassima;

	[EnableIf("TipoCoordinate")]
	public float zMinima;

	[EnableIf("TipoCoordinate")]
	public float zMassima;

	[SerializeField]
	[ButtonInspector]
	private bool inspector_bottone_2450;

	private bool TipoTransform() { return tipoBox == Box.TipoBox.Transform; }

	private bool TipoVertici() { return tipoBox == Box.TipoBox.Vertici; }

	private bool TipoCoordinate() { return tipoBox == Box.TipoBox.Coordinate; }
	
	public float width { get { return GetDimensioni().x; } }
	
	public float height { get { return GetDimensioni().y; } }
	
	public float depth { get { return GetDimensioni().z; } }
	
	public Vector3 centro { get { return GetCentro(); } }

	public Vector3 GetDimensioni()
	{
		Aggiorna();
		return new Vector3(xMassima - xMinima, yMassima - yMinima, zMassima - zMinima);
	}

	public Vector3 GetCentro()
	{
		Aggiorna();
		return new Vector3((xMinima + xMassima) / 2f, (yMinima + yMassima) / 2f, (zMinima + zMassima) / 2f);
	}

	/// <summary>
	/// Transform and Vertici modes derive min/max from the corners, while Coordinate mode runs the
	/// other way, so typed coordinates are never overwritten by stale corners. A null Transform
	/// keeps that corner's previous value.
	/// </summary>
	public void Aggiorna()
	{
		switch (tipoBox)
		{
			case Box.TipoBox.Transform:
				if (verticeTransformUno != null) verticeAngoloUno = verticeTransformUno.position;
				if (verticeTransformDue != null) verticeAngoloDue = verticeTransformDue.position;
				CalcolaCoordinate();
				break;
			case Box.TipoBox.Vertici:
				CalcolaCoordinate();
				break;
			case Box.TipoBox.Coordinate:
				CalcolaVettoriVertici();
				break;
		}
	}

	private void CalcolaVettoriVertici()
	{
		verticeAngoloUno = new Vector3(xMinima, yMinima, zMinima);
		verticeAngoloDue = new Vector3(xMassima, yMassima, zMassima);
	}

	private void CalcolaCoordinate()
	{
		// Min and Max per axis make corner order irrelevant: corners (2,0,5) and (-1,3,5) give x
		// -1..2, y 0..3 and a flat z 5..5.
		xMinima = Mathf.Min(verticeAngoloUno.x, verticeAngoloDue.x);
		xMassima = Mathf.Max(verticeAngoloUno.x, verticeAngoloDue.x);
		yMinima = Mathf.Min(verticeAngoloUno.y, verticeAngoloDue.y);
		yMassima = Mathf.Max(verticeAngoloUno.y, verticeAngoloDue.y);
		zMinima = Mathf.Min(verticeAngoloUno.z, verticeAngoloDue.z);
		zMassima = Mathf.Max(verticeAngoloUno.z, verticeAngoloDue.z);
	}

	/// <summary>
	/// Il box prende i limiti nel mondo del collider 2D
	/// </summary>
	public void SetCollider2DBox(BoxCollider2D collider)
	{
		// Setting Vertici mode makes the next Aggiorna rebuild min/max from these bounds; the box
		// holds a snapshot and does not follow later collider moves.
		tipoBox = Box.TipoBox.Vertici;
		verticeAngoloUno = collider.bounds.min;
		verticeAngoloDue = collider.bounds.max;
	}

	public bool IsPositionInside(Vector3 position)
	{
		Aggiorna();
		// Every face is inclusive, so a point exactly on the surface counts as inside.
		return position.x >= xMinima && position.x <= xMassima
			&& position.y >= yMinima && position.y <= yMassima
			&& position.z >= zMinima && position.z <= zMassima;
	}

	public bool IsPositionOutside(Vector3 position)
	{
		return !IsPositionInside(position);
	}

	public Vector3 Clampa(Vector3 posizione)
	{
		Aggiorna();
		return new Vector3(
			Mathf.Clamp(posizione.x, xMinima, xMassima),
			Mathf.Clamp(posizione.y, yMinima, yMassima),
			Mathf.Clamp(posizione.z, zMinima, zMassima));
	}

	public Vector3 Random()
	{
		Aggiorna();
		return new Vector3(
			UnityEngine.Random.Range(xMinima, xMassima),
			UnityEngine.Random.Range(yMinima, yMassima),
			UnityEngine.Random.Range(zMinima, zMassima));
	}

	public void Disegna(Color? colore = null)
	{
		Aggiorna();
		Color c = colore ?? Color.green;
		Vector3[] v = new Vector3[8];
		for (int i = 0; i < 8; i++)
		{
			// Bit 0 picks the x bound, bit 1 the y bound, bit 2 the z bound; for example i = 5
			// (binary 101) gives (xMassima, yMinima, zMassima).
			v[i] = new Vector3((i & 1) == 0 ? xMinima : xMassima, (i & 2) == 0 ? yMinima : yMassima, (i & 4) == 0 ? zMinima : zMassima);
		}
		// i 12 spigoli: coppie di vertici che differiscono in una sola coordinata
		for (int i = 0; i < 8; i++)
		{
			for (int bit = 1; bit < 8; bit <<= 1)
			{
				// Drawing only from the vertex where the bit is clear avoids drawing each edge a
				// second time from its other end: 8 vertices times 3 bits over 2 gives 12.
				if ((i & bit) == 0) Debug.DrawLine(v[i], v[i | bit], c);
			}
		}
	}
}
