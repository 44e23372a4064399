using UnityEngine;

namespace CalveNor.TalviDex.Topolini
{
	public class FormaggioTopolini : MonoBehaviour
	{
		private void OnEnable()
		{
			// Ogni formaggio ha un suo angolo, e si può prendere
			mesh.localEulerAngles = new Vector3(0f, 0f, Random.Range(-variazioneAngolo, variazioneAngolo));
			// Scompari turns the collider off, so it is turned back on here. IsFormaggioAttivo
			// needs both the object and the collider active.
			myCollider.enabled = true;
		}

		public void Scompari()
		{
			// Preso: non si prende più, e la transizione d'uscita lo disattiva
			myCollider.enabled = false;
			transizione.Scompari();
		}

		public float variazioneAngolo;

		public Transizione transizione;

		public Collider2D myCollider;

		public Transform mesh;

		public Transform ombra;
	}
}
