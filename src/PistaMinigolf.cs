/*
 * Holds one minigolf track's CPU aim point and its obstacles, each a Transizione. Entra and Esci
 * make every obstacle appear or disappear; two inspector buttons move obstacles 100 units up to
 * hide them while editing.
 */
using UnityEngine;

namespace CalveNor.TalviDex.Minigolf{
	public class PistaMinigolf : MonoBehaviour
	{
		public Transform posizioneLancioCpuPerfetto;
		public Transizione[] listaOstacoli;
		[ButtonInspector(nameof(DisattivaOstacoliEditor), true, "DISATTIVA OSTACOLI")] [SerializeField] private bool inspector_bottone_10;
		[ButtonInspector(nameof(AttivaOstacoliEditor), true, "ATTIVA OSTACOLI")] [SerializeField] private bool inspector_bottone_11;
		
		public void Entra(){
			foreach(Transizione t in listaOstacoli)
				t.Appari();
		}
		
		public void Esci(){
			foreach(Transizione t in listaOstacoli)
				t.Scompari();
		}
		
		private void DisattivaOstacoliEditor(){
			foreach(Transizione t in listaOstacoli)
				t.transform.position += new Vector3(0f, 100f, 0f);
		}
		
		private void AttivaOstacoliEditor(){
			foreach(Transizione t in listaOstacoli){
				// Subtracts exactly what DisattivaOstacoliEditor added, so pressing it twice in a
				// row leaves obstacles 100 units below.
				t.transform.position -= new Vector3(0f, 100f, 0f);
				t.Appari();
			}
		}
	}
}
