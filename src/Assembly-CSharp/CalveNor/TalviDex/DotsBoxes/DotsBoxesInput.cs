/*
 * Turns the first finger's touch-down into a 2D raycast from the camera and, while input is
 * enabled, calls OnTouchBegin on the ITouchable hit.
 */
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
			if (!_inputIsActive || Input.touchCount == 0 || Input.GetTouch(0).phase != TouchPhase.Began)
			{
				return;
			}
			Ray ray = _camera.ScreenPointToRay(Input.GetTouch(0).position);
			RaycastHit2D hit = Physics2D.Raycast(ray.origin, ray.direction);
			if (hit.collider != null && hit.collider.TryGetComponent(out ITouchable touchable))
			{
				touchable.OnTouchBegin();
			}
		}

		public void SetInputActive(bool active)
		{
			_inputIsActive = active;
		}

		public void SetInputActive(bool active, float delay)
		{
			// The change applies only after the delay, through LeanTween bound to this object.
			LeanTween.delayedCall(gameObject, delay, () => SetInputActive(active));
		}
	}
}
