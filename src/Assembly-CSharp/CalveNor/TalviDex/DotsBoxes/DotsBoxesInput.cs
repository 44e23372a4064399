using UnityEngine;

namespace CalveNor.TalviDex.DotsBoxes
{
	public class DotsBoxesInput : MonoBehaviour
	{
		[SerializeField]
		private Camera _camera;
		private bool _inputIsActive;

		private void Update()
		{
		}

		public void SetInputActive(bool active)
		{
		}

		public void SetInputActive(bool active, float delay)
		{
		}
	}
}
