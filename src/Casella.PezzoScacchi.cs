using UnityEngine;

namespace CalveNor.TalviDex.Scacchi{
	/// <summary>
	/// Un pezzo degli scacchi, che sta sopra una Casella
	/// </summary>
	public class PezzoScacchi : MonoBehaviour
	{
	}
}
