// Plain stand-in for the studio's LutManager (the colour grading lookup tables that the camera's post-processing scrolls
// through): nothing is drawn here, so it keeps the camera and the time it was given, as the renderers' stand-ins do.
namespace CalveNor.TalviDex.Shuriken
{
  using UnityEngine;

  /// <summary>
  /// Le LUT di colore della telecamera.
  /// </summary>
  public static class LutManager
  {
    public static Camera telecamera; // La telecamera la cui LUT scorre.
    public static float durataScorrimento; // In quanti secondi scorre.

    /// <summary>
    /// Fa scorrere sulla telecamera la LUT di Shuriken in durata secondi.
    /// </summary>
    public static void ScrollLutShuriken(Camera telecameraLut, float durata)
    {
      telecamera = telecameraLut;
      durataScorrimento = durata;
    }
  }
}
