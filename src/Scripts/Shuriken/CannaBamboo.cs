namespace CalveNor.TalviDex.Shuriken
{
  using UnityEngine;

  /// <summary>
  /// Canna di bambù di un colore: tagliata dallo shuriken fa il clang, la sua parte tagliabile cade e la canna sparisce.
  /// </summary>
  public class CannaBamboo : MonoBehaviour
  {
    public Giocatore coloreCanna; // Colore della canna.
    public float tempoDistruzione = 1f; // Dopo quanto sparisce la canna tagliata.
    [HideInInspector] public bool isInattivo; // Tagliata: non conta più, è prossima alla distruzione.

    /// <summary>
    /// Anima il taglio: la parte tagliabile cade verso il lato del colore della canna.
    /// </summary>
    public void AnimaCanna(Giocatore colore)
    {
      isInattivo = true;

      ParteTagliabile parteTagliabile = GetComponentInChildren<ParteTagliabile>();
      AudioManager.Instance.Play(parteTagliabile.suonoClang);
      LeanTween.rotateZ(parteTagliabile.gameObject, colore == Giocatore.Rosso ? 90 : -90, tempoDistruzione)
        .setEase(LeanTweenType.easeInQuad);

      Destroy(gameObject, tempoDistruzione);
    }
  }
}
