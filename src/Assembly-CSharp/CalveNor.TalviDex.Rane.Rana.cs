using System.Collections;
using UnityEngine;

namespace CalveNor.TalviDex.Rane;

public class Rana : MonoBehaviour
{
	public bool cpu;

	public Giocatore giocatore;

	public Color coloreRosso;

	public Color coloreBlu;

	public LayerMask layerMaskNinfee;

	public LayerMask layerMaskInsetti;

	public float distanzaMassimaSalto;

	public float velocitaSalto;

	public float raggioRana;

	public AnimationCurve curvaSalto;

	public ControllerRane controller;

	public Collider2D myCollider;

	public Transform posizioneBocca;

	public Rotazione scriptRotazione;

	public Transform posizioneNinfeaSpawn;

	public Transform posizioneNascostaSpawn;

	public Animator animator;

	public ParticleSystem splashAcqua;

	public AudioClip[] suoni;

	public AudioClip[] suonoSplash;

	public AudioClip[] suoniSlurp;

	public AudioClip suonoCapocciata;

	public SpriteRenderer[] partiDaColorare;

	private Tween tweenSalto;

	private float timerAzioneCPU;

	private float sogliaAzioneCPU;

	[ReadOnly]
	public bool isJumping;

	private bool isMorto;

	[ReadOnly]
	public bool subisciCollisione;

	public Transform ninfeaSopra;

	private float timerAttesa;

	private float sogliaAttesa;

	private void Start()
	{
	}

	private void ImpostaSogliaCPU()
	{
	}

	private void Update()
	{
	}

	public void Salta()
	{
	}

	private IEnumerator SaltaCoroutine()
	{
		return null;
	}

	private void Muori()
	{
	}

	private IEnumerator Rinasci()
	{
		return null;
	}

	private void Subisci()
	{
	}

	private IEnumerator SubisciCoroutine()
	{
		return null;
	}

	private void OnTriggerEnter2D(Collider2D collider)
	{
	}

	private void OnDrawGizmosSelected()
	{
	}

	private void ColoraRana()
	{
	}

	private void OnValidate()
	{
	}
}
