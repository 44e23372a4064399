namespace CalveNor.TalviDex.Shuriken
{
  using UnityEngine;

  /// <summary>
  /// Le impostazioni di Shuriken.
  /// </summary>
  public class ConfigurationManagerShuriken : Singleton<ConfigurationManagerShuriken>
  {
    public Impostazioni settings = new Impostazioni();

    [System.Serializable]
    public class Impostazioni
    {
      public string colore1Spino; // Colore esadecimale dell'ombra dello shuriken.
      public string colore2Spino; // Colore esadecimale dello shuriken.
      public float spawnCanneRosse; // Le canne rosse nascono dove la x è minore di questa.
      public float forzaMollaX; // Quanto la molla moltiplica la velocità orizzontale.
      public float forzaMollaY; // Quanto la molla moltiplica la velocità verticale.
      public float xMinimaSpawn; // Lo shuriken rinasce fra queste due x.
      public float xMassimaSpawn;
    }
  }
}
