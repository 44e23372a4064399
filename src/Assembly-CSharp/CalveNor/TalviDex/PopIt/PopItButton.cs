using UnityEngine;
using UnityEngine.UI;

namespace CalveNor.TalviDex.PopIt
{
	public class PopItButton : MonoBehaviour
	{
		public PopItLine parentLine;
		public int index;
		public Toggle toggle;
		public GameObject Barrier;
		public ushort poppedTurn;
		public ParticleSystem popParticle;
		public ParticleSystem undoParticle;
		private bool vibrating;
		public GameObject FrameSelected;
		public GameObject ButtonUp;
		public GameObject ButtonDown;
		private bool isOn;

		private void Start()
		{
		}

		public void Pop()
		{
		}

		public void OnClick()
		{
		}
	}
}
