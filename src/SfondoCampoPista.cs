using UnityEngine;

namespace CalveNor.TalviDex.Minigolf{
	/// <summary>
	/// Lo sfondo di una pista: il controller gli dà la texture del campo (il suo MeshRenderer)
	/// </summary>
	public class SfondoCampoPista : MonoBehaviour
	{
	}
}
