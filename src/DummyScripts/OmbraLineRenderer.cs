/*
 * Copies a target LineRenderer into the LineRenderer on this object as its shadow: width,
 * material, gradient, alignment and sorting are matched, with the order one lower, and every point
 * is either shifted by offset or has chosen axes replaced by fixed values. LateUpdate does this
 * only in the editor outside play mode, so at runtime the shadow keeps the points last written
 * while editing.
 */
using System.Collections.Generic;
using UnityEngine;

[ExecuteAlways]
public class OmbraLineRenderer : MonoBehaviour
{
    // Enums
    public enum ModalitaOmbra
    {
        Offset,
        /// <summary>
        /// Override replaces each axis whose ComponenteOverride is active with its valore and keeps
        /// the rest.
        /// </summary>
        Override
    }

    // Nested classes
    [System.Serializable]
    public struct ComponenteOverride
    {
        // Fields
        public bool attivo; // 0x0
        public float valore; // 0x4
    }

    // Fields
    public LineRenderer target; // 0x18
    [Header("Modalità")]
    public OmbraLineRenderer.ModalitaOmbra modalita; // 0x20
    [EnableIf("IsOffset")]
    public Vector3 offset; // 0x24
    [EnableIf("IsOverride")]
    public OmbraLineRenderer.ComponenteOverride overrideX; // 0x30
    [EnableIf("IsOverride")]
    public OmbraLineRenderer.ComponenteOverride overrideY; // 0x38
    [EnableIf("IsOverride")]
    public OmbraLineRenderer.ComponenteOverride overrideZ; // 0x40
    [Space, Header("Bordo")]
    public bool usaBordo; // 0x48
    public float spessoreBordo; // 0x4C
    /// <summary>
    /// The LineRenderer on this same object, filled by PrendiReference; the shadow is drawn through
    /// it.
    /// </summary>
    private LineRenderer linea; // 0x50

    // RVA: 0x89C090 Offset: 0x89C090 VA: 0x89C090
    private bool IsOffset() {
				return modalita == ModalitaOmbra.Offset;
    }

    // RVA: 0x89C0A0 Offset: 0x89C0A0 VA: 0x89C0A0
    private bool IsOverride() {
        return modalita == ModalitaOmbra.Override;
    }
	
    // RVA: 0x89C0B0 Offset: 0x89C0B0 VA: 0x89C0B0
    private void Start() {
				PrendiReference();
				RicalcolaPosizioni();
	}

    // RVA: 0x89C120 Offset: 0x89C120 VA: 0x89C120
    private void RicalcolaPosizioni() {
				// Turns the object so its forward axis points world up.
				linea.transform.rotation = Quaternion.LookRotation(Vector3.up);
    }

    // RVA: 0x89C164 Offset: 0x89C164 VA: 0x89C164
    private void LateUpdate() {
		// Returns in play mode and in builds.
		if (Application.isPlaying || !Application.isEditor)
		return;

        if (!linea) PrendiReference();
		if (!target) return;
		RicalcolaPosizioni();

        // Creo il linerenderer dell'ombra:
        if (linea.positionCount != target.positionCount) linea.positionCount = target.positionCount;
		if (linea.widthCurve != target.widthCurve) linea.widthCurve = target.widthCurve;
        if (linea.widthMultiplier != target.widthMultiplier) linea.widthMultiplier = target.widthMultiplier;
        if (linea.startWidth != target.startWidth) 			 linea.startWidth = target.startWidth;
        if (linea.endWidth != target.endWidth) 				 linea.endWidth = target.endWidth;
        if (linea.material != target.material) 				 linea.material = target.material;
        if (linea.sortingLayerID != target.sortingLayerID) 	 linea.sortingLayerID = target.sortingLayerID;
		if (linea.alignment != target.alignment) 			 linea.alignment = target.alignment;
		if (linea.colorGradient != target.colorGradient) 	 linea.colorGradient = target.colorGradient;
		if (linea.widthCurve != target.widthCurve) 			 linea.widthCurve = target.widthCurve;
		linea.useWorldSpace = true;
		// One order lower, so the shadow draws behind the target line.
		if (linea.sortingOrder != target.sortingOrder - 1) 	 linea.sortingOrder = target.sortingOrder - 1;

		List<Vector3> posizioni = new List<Vector3>();
		for (int i = 0; i < target.positionCount; i++)
		{
			Vector3 pos = target.GetPosition(i);

			if (IsOffset())
			{
				// Example: with the Reset offset (0, -0.95, -0.8), a point at (2, 1, 0) becomes
				// (2, 0.05, -0.8).
				pos = new Vector3(pos.x + offset.x, pos.y + offset.y, pos.z + offset.z);
			}
			else
			{
				// Example: with only overrideY active and valore -2, (2, 1, 0) becomes (2, -2, 0).
				pos = new Vector3(
					overrideX.attivo ? overrideX.valore : pos.x,
					overrideY.attivo ? overrideY.valore : pos.y,
					overrideZ.attivo ? overrideZ.valore : pos.z);
			}
			posizioni.Add(pos);
		}

		linea.SetPositions(posizioni.ToArray());
    }

    // RVA: 0x89C330 Offset: 0x89C330 VA: 0x89C330
    private void Reset() {
        modalita = ModalitaOmbra.Offset;
        // Default shift is down 0.95 and back 0.8 on Z.
        offset = new Vector3(0, -0.95f, -.8f);
        PrendiReference();
    }

    // RVA: 0x89C2DC Offset: 0x89C2DC VA: 0x89C2DC
    private void PrendiReference() {
        linea = GetComponent<LineRenderer>();
    }
}
