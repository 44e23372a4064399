/*
 * A Singleton component holding one SystemLanguage value, which defaults to French.
 */
using UnityEngine;

public class SimulaLinguaggio : Singleton<SimulaLinguaggio>
{
	private void Reset()
	{
	}

	public SystemLanguage lingua = SystemLanguage.French;
}
