/*
 * At Start, fits the orthographic camera to the screen's aspect by interpolating the visible width
 * and the vertical position between their 4:9 and 3:4 settings.
 */
using UnityEngine;

namespace CalveNor.TalviDex.Solitaire
{
	public class CameraAdjuster : MonoBehaviour
	{
		[SerializeField] private Camera myCamera;

		[SerializeField] private float horizontalUnits1080;
		[SerializeField] private float horizontalUnits2048;
		
		[SerializeField] private float yOffsetFor4d9;
		[SerializeField] private float yOffsetFor3;
		
		private void Start()
		{
			UpdateCamConfig();
		}

		private void UpdateCamConfig()
		{
			// From the 4:9 phones (1080 wide) to the 3:4 tablets (2048 wide): the table's width and height on the screen
			float t = Mathf.InverseLerp(4f / 9f, 3f / 4f, myCamera.aspect);
			// orthographicSize is half the view height, and height is width / aspect. A 9:16
			// screen (aspect 0.5625) gives t ≈ 0.39. InverseLerp clamps, so aspects outside the
			// range use the end values.
			myCamera.orthographicSize = Mathf.Lerp(horizontalUnits1080, horizontalUnits2048, t) / myCamera.aspect / 2f;
			Vector3 position = myCamera.transform.position;
			myCamera.transform.position = new Vector3(position.x, Mathf.Lerp(yOffsetFor4d9, yOffsetFor3, t), position.z);
		}
	}
}
