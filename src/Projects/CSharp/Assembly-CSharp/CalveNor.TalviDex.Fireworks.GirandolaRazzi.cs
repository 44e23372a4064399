/*
 * Runs one player's spinning rocket wheel. Start binds the rocket and dragon to this side and
 * spawns the first rocket, which waits in the wheel until Premi launches it, either from touch or
 * from the CPU coroutine. Four private flags coordinate the load-and-fire cycle, and Razzo calls
 * CreaRazzo after each explosion to reload. The opponent's wheel is found through the controller's
 * girandole array and is used both for the CPU's aim and for crediting points when this side's
 * wall is hit.
 */
using System.Collections;
using UnityEngine;

namespace CalveNor.TalviDex.Fireworks
{
	public class GirandolaRazzi : MonoBehaviour
	{
		public void InizializzaCPU()
		{
			cpu = true;
			touchable.SetActive(false);
			// Kept so InterrompiCoroutine can stop it; it stays null for a human-controlled wheel.
			coroutineCPU = StartCoroutine(CPUPremiCoroutine());
		}

		private void Start()
		{
			razzo.Inizializza(giocatore);
			drago.Inizializza(this);
			CreaRazzo();
		}

		private void Update()
		{
			girandola.Rotate(0f, 0f, velocitaGirandola * Time.deltaTime);
		}

		private IEnumerator CPUPremiCoroutine()
		{
			while (cpu && !controllerFireworks.vinto)
			{
				yield return new WaitUntil(() => isRazzoDisponibile);
				// Più la difficoltà è alta, più la CPU aspetta che il razzo punti verso il muro avversario
				float angoloMassimo = Random.Range(0f, Mathf.Lerp(150f, 15f, controllerFireworks.difficoltaCalcolata));
				yield return new WaitUntil(() => Vector2.Angle(razzo.myTransform.up, Avversario().muro.transform.position - razzo.myTransform.position) <= angoloMassimo);
				Premi();
				// Waits one frame before looping back to wait for the next rocket.
				yield return null;
			}
		}

		public void InterrompiCoroutine()
		{
			if (coroutineCPU != null)
				StopCoroutine(coroutineCPU);
		}

		public void Premi()
		{
			// Ignores presses while the rocket is still loading or already flying, or while the
			// controller blocks taps.
			if (!isRazzoDisponibile || isSparando || !controllerFireworks.canTap)
				return;
			isRazzoDisponibile = false;
			isSparando = true;
			razzo.Parti();
		}

		public void CreaRazzo(float delay = 0f)
		{
			StartCoroutine(CreaRazzoCoroutine(delay));
		}

		private IEnumerator CreaRazzoCoroutine(float delay = 0f)
		{
			// A creation that is already pending, for instance during its delay, absorbs further
			// calls.
			if (isCreandoRazzo)
				yield break;
			isCreandoRazzo = true;
			yield return new WaitForSeconds(delay);
			razzo.Spawna();
			razzo.Pronto();
			isSparando = false;
			isRazzoDisponibile = true;
			isCreandoRazzo = false;
		}

		public void SpawnaDrago()
		{
			if (isDragoAttivo)
				return;
			isDragoAttivo = true;
			drago.transform.position = posizioneDragoSpawn.position;
			drago.gameObject.SetActive(true);
			drago.Spawna(giocatore);
		}

		public void DragoScomparso()
		{
			isDragoAttivo = false;
		}

		public void MuroColpito()
		{
			if (controllerFireworks.vinto)
				return;
			spriteDanno.Appari(() => spriteDanno.Scompari());
			AudioManager.Instance.Play(suonoColpito);
			controllerFireworks.AumentaPunteggioGiocatore(Avversario().giocatore);
		}

		public GirandolaRazzi Avversario()
		{
			return controllerFireworks.girandole[(int)giocatore.Inverso()];
		}

		public Giocatore giocatore;

		public float velocitaGirandola;

		[Header("---Oggetti Per Quando Colpisce---")]
		public GameObject touchable;

		public DragoCinese drago;

		public ControllerFireworks controllerFireworks;

		public GameObject muro;

		public Transform girandola;

		public Transform container;

		public Transform incavo;

		public Transizione spriteDanno;

		public Razzo razzo;

		public AudioClip suonoColpito;

		[Header("---POSIZIONI---")]
		public Transform posizioneDragoSpawn;

		public Transform posizioneDragoDisattivato;

		private bool isRazzoDisponibile;

		private bool isCreandoRazzo;

		private bool isDragoAttivo;

		private bool cpu;

		private bool isSparando;

		[HideInInspector]
		public Coroutine coroutineCPU;

		[SerializeField]
		[ButtonInspector]
		[EnableInPlayMode]
		private bool inspector_bottone_18;
	}
}
