/*
 * Shows touches on screen: Start builds a fixed pool of halo objects and one finger object, then
 * Update shows, hides and moves them from the Input touches each frame.
 */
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

	// Mostra i tocchi sullo schermo: un alone per dito (fino a numeroDitaMassime) nel punto del tocco; il dito segue il primo
	private void Start()
	{
		// The finger is parented under targetDito, so showing and moving targetDito shows and
		// moves the finger.
		Instantiate(prefabDito, targetDito);
		listaAloni = new GameObject[numeroDitaMassime];
		for (int i = 0; i < numeroDitaMassime; i++)
		{
			listaAloni[i] = Instantiate(prefabAlone, containerAloni);
			listaAloni[i].SetActive(false);
		}
		targetDito.gameObject.SetActive(false);
	}

	private void Update()
	{
		// Extra touches are ignored; for example, 7 touches with numeroDitaMassime 5 give 5.
		int numeroTocchi = Mathf.Min(Input.touchCount, numeroDitaMassime);
		// Halos are shown or hidden only when the count differs from the previous frame, not every
		// frame.
		if (numeroTocchi != oldNumeroTocchi)
		{
			for (int i = 0; i < numeroDitaMassime; i++)
				listaAloni[i].SetActive(i < numeroTocchi);
			targetDito.gameObject.SetActive(numeroTocchi > 0);
			oldNumeroTocchi = numeroTocchi;
		}
		for (int i = 0; i < numeroTocchi; i++)
			listaAloni[i].transform.position = Input.GetTouch(i).position;
		if (numeroTocchi > 0)
			targetDito.position = Input.GetTouch(0).position;
	}
}
