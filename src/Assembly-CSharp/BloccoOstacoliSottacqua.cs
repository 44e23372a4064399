/*
 * Holds Inspector-assigned bubble container, bubble transforms and pop sound clips, plus private
 * initialization state.
 */
using UnityEngine;

public class BloccoOstacoliSottacqua : MonoBehaviour
{
	public Transform containerBolle;

	public AudioClip[] suonoBolleScoppiate;

	public Transform[] bolle;

	private Transform posizioneBordoSinistro;

	private bool inizializzato;

	[SerializeField]
	private bool inspector_bottone_13;
}
