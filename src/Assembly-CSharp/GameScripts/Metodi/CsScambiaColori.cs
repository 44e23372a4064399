using UnityEngine;

namespace Fisso
{
	public static class CsScambiaColori
	{
		/// <summary>
		/// Il colore di uno sprite: la media dei suoi pixel visibili (bianco se lo sprite non ha pixel)
		/// </summary>
		public static Color ColoreClassicoDaSprite(Sprite sprite)
		{
			if (sprite == null || sprite.texture == null) return Color.white;
			Color32[] pixel = sprite.texture.GetPixels32();
			int larghezza = sprite.texture.width;
			Rect rect = sprite.rect;
			Vector3 somma = Vector3.zero;
			int contati = 0;
			for (int y = (int)rect.yMin; y < (int)rect.yMax; y++)
			{
				for (int x = (int)rect.xMin; x < (int)rect.xMax; x++)
				{
					Color32 c = pixel[y * larghezza + x];
					if (c.a == 0) continue;
					somma += new Vector3(c.r, c.g, c.b);
					contati++;
				}
			}
			if (contati == 0) return Color.white;
			somma /= contati * 255f;
			return new Color(somma.x, somma.y, somma.z, 1f);
		}
	}
}
