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

	private bool TipoTransform() { return default(bool); }

	private bool TipoVertici() { return default(bool); }

	private bool TipoCoordinate() { return default(bool); }
	
	public float width { get; }
	
	public float height { get; }
	
	public float depth { get; }
	
	public Vector3 centro { get; }

	public Vector3 GetDimensioni() { return default(Vector3); }

	public Vector3 GetCentro() { return default(Vector3); }

	public void Aggiorna() { }

	private void CalcolaVettoriVertici() { }

	private void CalcolaCoordinate() { }

	public bool IsPositionInside(Vector3 position) { return default(bool); }

	public bool IsPositionOutside(Vector3 position) { return default(bool); }

	public Vector3 Clampa(Vector3 posizione) { return default(Vector3); }

	public Vector3 Random() { return default(Vector3); }

	public void Disegna(Color? colore = null) { }
}
