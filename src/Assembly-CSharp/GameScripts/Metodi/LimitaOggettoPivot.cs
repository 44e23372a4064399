using UnityEngine;

/// <summary>
/// Tiene l'oggetto non più in basso del limite (una coordinata y del mondo)
/// </summary>
public class LimitaOggettoPivot : MonoBehaviour
{
	public float limiteSotto = float.MinValue;

	private void LateUpdate()
	{
		Vector3 posizione = transform.position;
		if (posizione.y < limiteSotto)
			transform.position = new Vector3(posizione.x, limiteSotto, posizione.z);
	}
}
