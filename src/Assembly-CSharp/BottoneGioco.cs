using SKUnityToolkit.SerializableDictionary;
using UnityEngine;

public class BottoneGioco : MonoBehaviour
{
	/// <summary>
	/// Unity does not serialize a plain Dictionary, so this type lets the map be edited in the
	/// Inspector.
	/// </summary>
	[SerializeField]
	internal SerializableDictionary<string, int> gameOrders;

	public Gioco gioco;

	public GameObject premiumBadge;

	/// <summary>
	/// Quante volte il menu ha attivato il bottone, e se è quello di un gioco in arrivo
	/// </summary>
	public int numeroAttivazioniMenu;
	public bool gameComing;
}
