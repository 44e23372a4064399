using UnityEngine;

/// <summary>
/// Una pietra: il suo tipo dà anche il nome dello sprite della sua ombra.
/// </summary>
public class Pietra : MonoBehaviour
{
    public string tipoPietra;
}
