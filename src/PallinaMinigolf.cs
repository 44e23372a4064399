using UnityEngine;

namespace CalveNor.TalviDex.Minigolf{
	/// <summary>
	/// La pallina: ogni urto (bordi e ostacoli) è un rimbalzo per il controller, l'entrata nella buca è la palla in buca
	/// </summary>
	public class PallinaMinigolf : MonoBehaviour
	{
		public ControllerMinigolf controller;
		
		private void OnCollisionEnter2D(Collision2D collisione){
			controller.Collisione();
		}
		
		private void OnTriggerEnter2D(Collider2D altro){
			if(altro.gameObject == controller.buca)
				controller.PallaInBuca();
		}
	}
}
