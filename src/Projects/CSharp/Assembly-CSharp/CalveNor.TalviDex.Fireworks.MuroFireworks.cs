using UnityEngine;

namespace CalveNor.TalviDex.Fireworks
{
	public class MuroFireworks : MonoBehaviour
	{
		public void OnTriggerEnter2D(Collider2D collider)
		{
		}

		public GirandolaRazzi girandolaDiAppartenenza;
	}
}
