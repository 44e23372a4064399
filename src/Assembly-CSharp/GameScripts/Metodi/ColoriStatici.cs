using UnityEngine;

/// <summary>
/// I colori fissi usati dagli script (lampeggi, stati spenti)
/// </summary>
public static class ColoriStatici
{
	public static readonly Color GrigioClassico = new Color(0.5f, 0.5f, 0.5f, 1f);
}
