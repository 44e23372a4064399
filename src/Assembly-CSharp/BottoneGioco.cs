using SKUnityToolkit.SerializableDictionary;
using UnityEngine;

public class BottoneGioco : MonoBehaviour
{
	[SerializeField]
	internal SerializableDictionary<string, int> gameOrders;

	public Gioco gioco;

	public GameObject premiumBadge;
}
