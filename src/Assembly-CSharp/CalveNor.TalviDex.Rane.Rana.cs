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
		// La rana parte dalla sua ninfea, girando su sé stessa
		ninfeaSopra = posizioneNinfeaSpawn;
		ColoraRana();
		if (cpu)
		{
			ImpostaSogliaCPU();
		}
	}

	private void ImpostaSogliaCPU()
	{
		// Quanto la CPU aspetta prima di guardare dove salta (per difficoltà) e quanto aspetta un insetto davanti
		timerAzioneCPU = 0f;
		timerAttesa = 0f;
		sogliaAzioneCPU = controller.valoreSogliaCPU.PrendiValore(controller.impostazioneDifficolta);
		// The wait is twice the threshold, and it only counts after the threshold has passed. With
		// a threshold of 1s, the CPU jumps at the latest 3s after it was set.
		sogliaAttesa = sogliaAzioneCPU * 2f;
	}

	private void Update()
	{
		// While the frog is stunned, dead or jumping, the CPU timer does not advance.
		if (!cpu || isJumping || isMorto || subisciCollisione || controller.vinto)
		{
			return;
		}
		timerAzioneCPU += Time.deltaTime;
		if (timerAzioneCPU < sogliaAzioneCPU)
		{
			return;
		}
		// Passata la soglia, la CPU salta verso una ninfea con un insetto sulla strada o, finita l'attesa, verso una ninfea qualsiasi
		timerAttesa += Time.deltaTime;
		Transform ninfea = NinfeaDavanti();
		// Jumps only if an insect lies on the ray to the lily pad itself, since the ray is cut at
		// that pad's distance, or once the extra wait runs out.
		if (ninfea != null && (timerAttesa >= sogliaAttesa || Physics2D.Raycast(transform.position, transform.up, Vector2.Distance(transform.position, ninfea.position), layerMaskInsetti)))
		{
			Salta();
		}
	}

	/// <summary>
	/// La prima ninfea davanti alla rana entro la distanza massima del salto (non quella su cui sta)
	/// </summary>
	private Transform NinfeaDavanti()
	{
		foreach (RaycastHit2D hit in Physics2D.RaycastAll(transform.position, transform.up, distanzaMassimaSalto, layerMaskNinfee))
		{
			// The ray starts inside the pad the frog sits on, so that hit is skipped.
			if (hit.transform != ninfeaSopra)
			{
				return hit.transform;
			}
		}
		return null;
	}

	public void Salta()
	{
		if (isJumping || isMorto || subisciCollisione || controller.vinto)
		{
			return;
		}
		StartCoroutine(SaltaCoroutine());
	}

	private IEnumerator SaltaCoroutine()
	{
		// Salta dove guarda: sulla prima ninfea davanti, o alla distanza massima
		isJumping = true;
		scriptRotazione.enabled = false;
		AudioManager.Instance.Play(suoni);
		Transform ninfea = NinfeaDavanti();
		Vector3 arrivo = ninfea != null ? ninfea.position : transform.position + transform.up * distanzaMassimaSalto;
		// In the air the frog belongs to no pad until it lands.
		ninfeaSopra = null;
		// The duration comes from the speed: 3 units at a speed of 6 take 0.5s.
		tweenSalto = LorrariaTween.Muovi(gameObject, arrivo, Vector3.Distance(transform.position, arrivo) / velocitaSalto).SetCurvaAnimazione(curvaSalto);
		yield return new WaitWhile(() => LorrariaTween.IsTweening(tweenSalto));
		isJumping = false;
		// Atterrata fuori da una ninfea, cade in acqua
		Collider2D ninfeaSotto = Physics2D.OverlapCircle(transform.position, raggioRana, layerMaskNinfee);
		if (ninfeaSotto == null)
		{
			Muori();
			yield break;
		}
		ninfeaSopra = ninfeaSotto.transform;
		// After a fall, rotation stays off until the frog is reborn.
		scriptRotazione.enabled = true;
		if (cpu)
		{
			ImpostaSogliaCPU();
		}
	}

	private void Muori()
	{
		isMorto = true;
		splashAcqua.Play();
		AudioManager.Instance.Play(suonoSplash);
		StartCoroutine(Rinasci());
	}

	private IEnumerator Rinasci()
	{
		// Sparisce sott'acqua, poi risale sulla sua ninfea
		myCollider.enabled = false;
		yield return new WaitForSeconds(1f);
		transform.position = posizioneNascostaSpawn.position;
		tweenSalto = LorrariaTween.Muovi(gameObject, posizioneNinfeaSpawn.position, Vector3.Distance(transform.position, posizioneNinfeaSpawn.position) / velocitaSalto).SetCurvaAnimazione(curvaSalto);
		yield return new WaitWhile(() => LorrariaTween.IsTweening(tweenSalto));
		ninfeaSopra = posizioneNinfeaSpawn;
		myCollider.enabled = true;
		isMorto = false;
		scriptRotazione.enabled = true;
		if (cpu)
		{
			ImpostaSogliaCPU();
		}
	}

	private void Subisci()
	{
		if (isMorto || subisciCollisione)
		{
			return;
		}
		AudioManager.Instance.Play(suonoCapocciata);
		StartCoroutine(SubisciCoroutine());
	}

	private IEnumerator SubisciCoroutine()
	{
		// Stordita dalla capocciata: ferma e senza salti per un secondo
		subisciCollisione = true;
		scriptRotazione.enabled = false;
		yield return new WaitForSeconds(1f);
		subisciCollisione = false;
		scriptRotazione.enabled = true;
	}

	private void OnTriggerEnter2D(Collider2D collider)
	{
		if (isMorto || controller.vinto)
		{
			return;
		}
		// Un insetto mangiato è un punto
		if ((layerMaskInsetti.value & (1 << collider.gameObject.layer)) != 0)
		{
			// The insect is deactivated so it cannot be scored twice.
			collider.gameObject.SetActive(false);
			AudioManager.Instance.Play(suoniSlurp);
			controller.AumentaPunteggioGiocatore(giocatore);
			return;
		}
		// La rana ferma subisce la capocciata di quella che le salta addosso
		Rana rana = collider.GetComponent<Rana>();
		// Only the standing frog is stunned. Two frogs that are both jumping stun neither.
		if (rana != null && rana.isJumping && !isJumping)
		{
			Subisci();
		}
	}

	private void OnDrawGizmosSelected()
	{
	}

	private void ColoraRana()
	{
		foreach (SpriteRenderer parte in partiDaColorare)
		{
			// Any player other than Rosso gets the blue color.
			parte.color = giocatore == Giocatore.Rosso ? coloreRosso : coloreBlu;
		}
	}

	private void OnValidate()
	{
	}
}
