using UnityEngine;

namespace CalveNor.TalviDex.DiscoDance
{
	/// <summary>
	/// L'animazione di una nota della Disco Dance: il colore del suo centro
	/// </summary>
	public class ControllerAnimazioneNotaDiscoDance : MonoBehaviour
	{
		public NotaDiscoDance nota;
		public float durataInterpolazione = 0.2f;

		/// <summary>
		/// Porta il centro della nota al colore dato
		/// </summary>
		public void InterpolaColore(Color colore)
		{
			nota.centro.gameObject.LeanColor(colore, durataInterpolazione);
		}
	}
}
