namespace CalveNor.TalviDex.Shuriken
{
  using System.Collections.Generic;
  using UnityEngine;

  /// <summary>
  /// Le configurazioni di Shuriken fra cui si gioca: le canne e i colori dello shuriken.
  /// </summary>
  public class ModalConfigManagerShuriken : MonoBehaviour
  {
    public List<ValoriConfigurazione> valoriConfigurazioneDB = new List<ValoriConfigurazione>();
    public int indiceConfigurazioneCorrente; // La configurazione in gioco.

    [System.Serializable]
    public class ValoriConfigurazione
    {
      public GameObject prefabCannaRossa;
      public GameObject prefabCannaBlu;
      public bool isUsaColoreSpinoPersonalizzato; // Se i colori dello shuriken sono questi e non quelli delle impostazioni.
      public string coloreSpino; // Colore esadecimale dell'ombra.
      public string coloreBordoSpino; // Colore esadecimale dello shuriken.
    }
  }
}
