namespace CalveNor.TalviDex.Shuriken
{
  using System;
  using UnityEngine;
  using Object = UnityEngine.Object;

  /// <summary>
  /// I fumetti in stile manga che compaiono sopra l'azione per un momento.
  /// </summary>
  public static class MangaAnimation
  {
    /// <summary>
    /// L'immagine del fumetto, positivo o negativo, dalle risorse (il fumetto "Manga/Positivo" + categoria + nome).
    /// </summary>
    public static Sprite GetComicAsset(bool positivo, string categoria, string nome)
    {
      return Resources.Load<Sprite>("Manga/" + (positivo ? "Positivo" : "Negativo") + categoria + nome);
    }

    /// <summary>
    /// Mostra il fumetto nella posizione, con la scala, sotto il padre (nessuno: nella scena) per la durata, poi lo toglie
    /// e chiama la fine.
    /// </summary>
    public static void CreateManga(bool positivo, Vector3 posizione, Sprite fumetto, Vector3 scala, Transform padre,
      Action fine, float durata)
    {
      GameObject manga = new GameObject(positivo ? "MangaPositivo" : "MangaNegativo");
      manga.transform.SetParent(padre, false);
      manga.transform.position = posizione;
      manga.transform.localScale = scala;
      manga.AddComponent<SpriteRenderer>().sprite = fumetto;
      LeanTween.delayedCall(manga, durata, () =>
      {
        fine?.Invoke();
        Object.Destroy(manga);
      });
    }
  }
}
