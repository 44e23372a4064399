/*
 * Wall trigger: any rocket belonging to a player other than the wall's owner makes the owning
 * wheel register the hit.
 */
using UnityEngine;

namespace CalveNor.TalviDex.Fireworks
{
	public class MuroFireworks : MonoBehaviour
	{
		public void OnTriggerEnter2D(Collider2D collider)
		{
			// Un razzo dell'avversario colpisce il muro: punto all'avversario
			Razzo razzo = collider.GetComponent<Razzo>();
			if (razzo != null && razzo.giocatore != girandolaDiAppartenenza.giocatore)
				girandolaDiAppartenenza.MuroColpito();
		}

		public GirandolaRazzi girandolaDiAppartenenza;
	}
}
