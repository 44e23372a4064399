using UnityEngine;

/// <summary>
/// Il gestore delle richieste di rete di chi scarica contenuti (video, valori da internet)
/// </summary>
public class NetworkManager : MonoBehaviour
{
}
