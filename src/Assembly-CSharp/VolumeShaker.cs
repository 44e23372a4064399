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

	/// <summary>
	/// Intensità del volume nella posizione data: piena al centro, poi segue la curva di falloff fino al raggio; fuori dal raggio è 0.
	/// </summary>
	public float ValoreCorrente(Vector3 posizione)
	{
		if (!this.attivo)
		{
			return 0f;
		}
		float distanza = Vector3.Distance(base.transform.position, posizione);
		// At exactly raggio the curve is still read, at 1.
		if (distanza > this.raggio)
		{
			return 0f;
		}
		// The curve is read on 0..1, e.g. raggio 10 and distance 5 give intensitaAlCentro times
		// the curve at 0.5.
		return this.intensitaAlCentro * this.curvaFalloff.Evaluate(distanza / this.raggio);
	}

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
