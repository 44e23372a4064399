using UnityEngine;

/// <summary>
/// Contiene una lista di possibili cose da fare per il progetto.
/// </summary>
[CreateAssetMenu(fileName = "ListaTODO", menuName = "ListaTODO")]
public class ListaTODO : ScriptableObject
{
    /// <summary>
    /// TextArea shows a multi-line box; create the asset from the ListaTODO menu.
    /// </summary>
    [TextArea] public string TODO;
}
