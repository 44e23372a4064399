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
		}

		private void Reset()
		{
		}
	}
}
