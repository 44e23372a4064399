using UnityEngine;

/// <summary>
/// Oggetto base delle condizioni di LorrariaFramework: per lui il simbolo "^" indica il componente "StatoItem".
/// </summary>
public class BasicItem : MonoBehaviour
{
}
