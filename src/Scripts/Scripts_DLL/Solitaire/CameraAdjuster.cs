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
			
		}
	}
}
