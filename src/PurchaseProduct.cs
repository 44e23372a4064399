using UnityEngine;

/// <summary>
/// Un prodotto acquistabile nello store, caricato dalle Resources (es. "noAds")
/// </summary>
[CreateAssetMenu]
public class PurchaseProduct : ScriptableObject
{
    /// <summary>
    /// The store identifies the product by this id, so it must match the id set up in the store.
    /// </summary>
    [Tooltip("L'id del prodotto nello store")]
    public string id;
}
