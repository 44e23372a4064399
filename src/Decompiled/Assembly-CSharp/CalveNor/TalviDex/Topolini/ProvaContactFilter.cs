/*
 * Holds a layer mask and a radius; its Update runs no code.
 */
using UnityEngine;

namespace CalveNor.TalviDex.Topolini
{
	public class ProvaContactFilter : MonoBehaviour
	{
		private void Update()
		{
		}

		public LayerMask layer;

		public float raggio;
	}
}
