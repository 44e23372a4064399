/*
 * Each frame after movement, axes whose flag is set keep their new value and the other axes snap
 * back to the position recorded in Start.
 */
using UnityEngine;

public class ModificaAsse : MonoBehaviour
{
	public bool bloccaX;
	public bool bloccaY;
	public bool bloccaZ;
	
	Vector3 posizioneIniziale;

	void Start()
	{
		posizioneIniziale = transform.position;
	}

	/// <summary>
	/// From (0,0,0) with only bloccaX set, a move to (5,3,1) ends at (5,0,0).
	/// </summary>
	private void LateUpdate()
	{
		if (bloccaX)
		{
			posizioneIniziale = new Vector3(transform.position.x, posizioneIniziale.y, posizioneIniziale.z);
		}
		if (bloccaY)
		{
			posizioneIniziale = new Vector3(posizioneIniziale.x, transform.position.y, posizioneIniziale.z);
		}
		if (bloccaZ)
		{
			posizioneIniziale = new Vector3(posizioneIniziale.x, posizioneIniziale.y, transform.position.z);
		}
		transform.position = posizioneIniziale;

	}
}
