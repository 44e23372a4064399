/*
 * Exposes two Inspector-configurable UnityEvents, named for becoming visible and becoming
 * invisible.
 */
using UnityEngine;
using UnityEngine.Events;

public class VisibileCallback : MonoBehaviour
{
	public UnityEvent eventoOnVisible;

	public UnityEvent eventoOnInvisible;
}
