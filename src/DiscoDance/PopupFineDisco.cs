using UnityEngine;

namespace CalveNor.TalviDex.DiscoDance
{
	/// <summary>
	/// Il popup di fine canzone della Disco Dance
	/// </summary>
	public class PopupFineDisco : MonoBehaviour
	{
		public static PopupFineDisco Instance()
		{
			return FindObjectOfType<PopupFineDisco>(true);
		}

		public void Attiva()
		{
			gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// Il popup di chi ha perso il ritmo: quanto dura
	/// </summary>
	public static class PopupFineDiscoPerdiRitmo
	{
		public const float tempo = 1.5f;
	}

	/// <summary>
	/// Il popup di chi ha vinto il ritmo: quanto dura
	/// </summary>
	public static class PopupFineDiscoVinciRitmo
	{
		public const float tempo = 2.0f;
	}
}
