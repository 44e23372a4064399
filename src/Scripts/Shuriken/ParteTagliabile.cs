namespace CalveNor.TalviDex.Shuriken
{
  using UnityEngine;

  /// <summary>
  /// Parte tagliabile delle canne: quella che cade quando lo shuriken la taglia.
  /// </summary>
  public class ParteTagliabile : MonoBehaviour
  {
    public AudioClip suonoClang; // Suono quando lo shuriken la taglia.
  }
}
