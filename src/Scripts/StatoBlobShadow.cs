using UnityEngine;

/// <summary>
/// Stato dell'ombra (blob shadow) di un oggetto: la scala che l'ombra deve prendere (0: ombra nascosta).
/// </summary>
public class StatoBlobShadow : MonoBehaviour
{
    public float scalaFinaleDaPrendere;
}
