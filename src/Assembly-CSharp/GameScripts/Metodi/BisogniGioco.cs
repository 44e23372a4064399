using System;
using UnityEngine;

/// <summary>
/// Quello di cui ha bisogno un gioco del menu: le caratteristiche in più, come i download che servono perché esca
/// </summary>
public class BisogniGioco : MonoBehaviour
{
	public ExtraFeature extraFeature = new ExtraFeature();

	[Serializable]
	public class ExtraFeature
	{
		public float downloadNecessari;
	}
}
