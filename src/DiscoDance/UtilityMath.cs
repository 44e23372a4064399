using UnityEngine;

namespace CalveNor.TalviDex.DiscoDance
{
	/// <summary>
	/// Conti della Disco Dance: passare un valore da un intervallo a un altro, la direzione di un angolo
	/// </summary>
	public static class UtilityMath
	{
		/// <summary>
		/// Porta il valore dall'intervallo da all'intervallo a (da.x va in a.x, da.y in a.y); fuori da "da" il risultato
		/// non cambia più (zona morta)
		/// </summary>
		public static float RangeZoomDeadZone(float valore, Vector2 da, Vector2 a)
		{
			return Mathf.Lerp(a.x, a.y, Mathf.InverseLerp(da.x, da.y, valore));
		}

		/// <summary>
		/// Come RangeZoomDeadZone, con il risultato tenuto fra minimo e massimo
		/// </summary>
		public static float RangeZoomDeadZone(float valore, Vector2 da, Vector2 a, float minimo, float massimo)
		{
			return Mathf.Clamp(RangeZoomDeadZone(valore, da, a), minimo, massimo);
		}

		/// <summary>
		/// Il vettore lungo 1 nella direzione dell'angolo (in radianti)
		/// </summary>
		public static Vector2 Radianti1(float radianti)
		{
			return new Vector2(Mathf.Cos(radianti), Mathf.Sin(radianti));
		}
	}
}
