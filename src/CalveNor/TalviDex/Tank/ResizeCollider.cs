/*
 * Fits a BoxCollider between two corner transforms on demand; Reset grabs the collider on the same
 * object.
 */
using UnityEngine;

namespace CalveNor.TalviDex.Tank
{
	public class ResizeCollider : MonoBehaviour
	{
		public BoxCollider boxCollider;

		public Transform verticeAltoSinistra;

		public Transform verticeBassoDestra;

		[ButtonInspector]
		[SerializeField]
		private bool inspector_bottone_11;

		public void Resize()
		{
			// Il collider va dal vertice in alto a sinistra a quello in basso a destra
			Vector3 altoSinistra = this.transform.InverseTransformPoint(this.verticeAltoSinistra.position);
			Vector3 bassoDestra = this.transform.InverseTransformPoint(this.verticeBassoDestra.position);
			// Corners are in local space. For example, (-1,2) and (3,-2) give center (1,0) and
			// size (4,4); Abs keeps sizes positive if corners swap, and z is kept.
			this.boxCollider.center = new Vector3((altoSinistra.x + bassoDestra.x) / 2f, (altoSinistra.y + bassoDestra.y) / 2f, this.boxCollider.center.z);
			this.boxCollider.size = new Vector3(Mathf.Abs(bassoDestra.x - altoSinistra.x), Mathf.Abs(altoSinistra.y - bassoDestra.y), this.boxCollider.size.z);
		}

		private void Reset()
		{
			this.boxCollider = base.GetComponent<BoxCollider>();
		}
	}
}
