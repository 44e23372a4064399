/// <summary>
/// Il componente che disegna un oggetto, usato da Transizione per l'opacità.
/// </summary>
public enum TipoElementoGrafico
{
    None,
    Image,
    Text,
    TextMeshPro,
    SpriteRenderer,
    MeshRenderer
}
