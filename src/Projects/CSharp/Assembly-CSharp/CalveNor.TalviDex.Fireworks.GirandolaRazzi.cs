using System.Collections;
using UnityEngine;

namespace CalveNor.TalviDex.Fireworks
{
	public class GirandolaRazzi : MonoBehaviour
	{
		public void InizializzaCPU()
		{
		}

		private void Start()
		{
		}

		private void Update()
		{
		}

		private IEnumerator CPUPremiCoroutine()
		{
			return null;
		}

		public void InterrompiCoroutine()
		{
		}

		public void Premi()
		{
		}

		public void CreaRazzo(float delay = 0f)
		{
		}

		private IEnumerator CreaRazzoCoroutine(float delay = 0f)
		{
			return null;
		}

		public void SpawnaDrago()
		{
		}

		public void DragoScomparso()
		{
		}

		public void MuroColpito()
		{
		}

		public GirandolaRazzi Avversario()
		{
			return null;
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
