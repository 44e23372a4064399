using UnityEngine;

namespace CalveNor.TalviDex.Topolini
{
	public class FormaggioTopolini : MonoBehaviour
	{
		private void OnEnable()
		{
		}

		public void Scompari()
		{
		}

		public float variazioneAngolo;

		public Transizione transizione;

		public Collider2D myCollider;

		public Transform mesh;

		public Transform ombra;
	}
}
