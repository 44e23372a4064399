using System.Collections.Generic;
using UnityEngine;

namespace CalveNor.TalviDex.SlidingPuzzle
{
	/// <summary>
	/// Le caselle dei tasselli per le immagini orizzontali e per le verticali, impostate nell'inspector
	/// </summary>
	public class IM_GameManager : Singleton<IM_GameManager>
	{
		public List<Sprite> HorizonalCells;
		public List<Sprite> VerticalCells;
	}
}
