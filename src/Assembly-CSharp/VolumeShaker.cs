using UnityEngine;

public class VolumeShaker : MonoBehaviour
{
	public bool attivo;

	public float intensitaAlCentro;

	public AnimationCurve curvaFalloff;

	public float raggio;

	public bool mandaEventiObserver;

	public TipoNotificaRegister notificaRegister;

	public TipoNotificaUnregister notificaUnregister;

	public TipoGizmos disegnaGizmo;

	[SerializeField]
	private bool inspector_bottone_62;

	[SerializeField]
	private bool inspector_bottone_61;

	public enum TipoGizmos
	{
		Mai,
		Sempre,
		SoloSelected
	}

	public enum TipoNotificaRegister
	{
		OnStart,
		OnEnable,
		OnAwake,
		Manuale
	}

	public enum TipoNotificaUnregister
	{
		OnDestroy,
		OnDisable,
		Manuale
	}
}
