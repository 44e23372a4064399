using UnityEngine;

public class VisualizzatoreTocchi : MonoBehaviour
{
	public int numeroDitaMassime;

	public GameObject prefabDito;

	public GameObject prefabAlone;

	public Transform targetDito;

	public Transform containerAloni;

	private GameObject[] listaAloni;

	private int oldNumeroTocchi;
}
