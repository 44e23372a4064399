namespace CalveNor.TalviDex.Shuriken
{
  using UnityEngine;

  /// <summary>
  /// Piccole utilità su colori e angoli.
  /// </summary>
  public static class SKUtility
  {
    /// <summary>
    /// Il colore di una stringa esadecimale RRGGBB o RRGGBBAA, con o senza #.
    /// </summary>
    public static Color HexToColor(string esadecimale)
    {
      string hex = esadecimale.TrimStart('#');
      byte Canale(int i) => i + 2 <= hex.Length ? System.Convert.ToByte(hex.Substring(i, 2), 16) : (byte)255;
      return new Color32(Canale(0), Canale(2), Canale(4), Canale(6));
    }

    /// <summary>
    /// L'angolo z degli angoli di Eulero, fra -180 e 180 gradi.
    /// </summary>
    public static float GetZAngle(Vector3 angoliEulero)
    {
      return Mathf.DeltaAngle(0, angoliEulero.z);
    }
  }
}
