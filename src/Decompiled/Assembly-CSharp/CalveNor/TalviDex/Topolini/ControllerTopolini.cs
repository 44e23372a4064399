using System.Collections;
using UnityEngine;

namespace CalveNor.TalviDex.Topolini
{
	/// <summary>
	/// Two mice chase cheese while cat paws enter more and more often.
	/// </summary>
	public class ControllerTopolini : ControllerLivello
	{
		public override void Start()
		{
			// Le tane: dove torna il topo preso da una zampa
			tanaRosso = topoRosso.transform.position;
			tanaBlu = topoBlu.transform.position;
			// The dens are read before base.Start, so they are the positions the mice have at
			// scene start.
			base.Start();
		}

		public override void Inizializza()
		{
			base.Inizializza();
			progressoMatch = 0f;
			timerDifficoltaMassima = 0f;
			timerZampa = 0f;
			timerFormaggio = 0f;
			formaggio.gameObject.SetActive(false);
			// This runs after progressoMatch is reset, so the first wait is the longest interval
			// (y).
			PrendiSogliaZampa();
			topoRosso.Sblocca();
			topoBlu.Sblocca();
		}

		public bool IsFormaggioAttivo()
		{
			return formaggio.gameObject.activeSelf && formaggio.myCollider.enabled;
		}

		public void Punto(Giocatore giocatore)
		{
			if (vinto)
				return;

			if (AumentaPunteggioGiocatore(giocatore))
			{
				// Both mice are blocked only when AumentaPunteggioGiocatore returns true.
				topoRosso.Blocca();
				topoBlu.Blocca();
			}
		}

		private void Update()
		{
			if (!inizializzato || vinto)
				return;

			// La partita arriva alla difficoltà massima in tempoMatchPerDifficoltaMassima secondi
			timerDifficoltaMassima += Time.deltaTime;
			progressoMatch = Mathf.Clamp01(timerDifficoltaMassima / tempoMatchPerDifficoltaMassima);

			timerZampa += Time.deltaTime;
			if (timerZampa >= sogliaTimerZampa)
			{
				// The timer is reset rather than reduced, so any overshoot is dropped. The next
				// wait uses the current progress.
				timerZampa = 0f;
				EntraZampa();
				PrendiSogliaZampa();
			}

			// Il formaggio ricompare sogliaFormaggio secondi dopo essere stato preso, in un punto a caso della sua area
			if (!formaggio.gameObject.activeSelf)
			{
				timerFormaggio += Time.deltaTime;
				if (timerFormaggio >= sogliaFormaggio)
				{
					timerFormaggio = 0f;
					formaggio.transform.position = areaFormaggio.Random();
					formaggio.gameObject.SetActive(true);
					AudioManager.Instance.Play(suonoFormaggioSpawnato);
				}
			}
		}

		private void PrendiSogliaZampa()
		{
			// Le zampe arrivano sempre più spesso, dal massimo al minimo dell'intervallo
			sogliaTimerZampa = Mathf.Lerp(intervalloTimerZampe.y, intervalloTimerZampe.x, progressoMatch);
		}

		public void EntraZampa()
		{
			// Una zampa libera entra a un'altezza a caso dell'area del formaggio e, entrata, si abbassa
			ZampaGatto[] libere = System.Array.FindAll(zampe, zampa => !zampa.isOccupata);
			if (libere.Length == 0)
				return;

			zampaGatto = libere[Random.Range(0, libere.Length)];
			zampaGatto.Entra(areaFormaggio.Random().y);
			StartCoroutine(AbbassaQuandoEntrata(zampaGatto));
		}

		private IEnumerator AbbassaQuandoEntrata(ZampaGatto zampa)
		{
			// The coroutine waits as long as isOccupata stays true, then lowers the paw.
			yield return new WaitWhile(() => zampa.isOccupata);
			zampa.AbbassaZampa();
		}

		public bool IsZampa(Collider2D collider)
		{
			// colliderDanno is a GameObject, so it is matched against the collider's GameObject.
			return System.Array.Exists(zampe, zampa => zampa.colliderDanno == collider.gameObject);
		}

		public Giocatore GetOppositePlayer(Giocatore giocatore)
		{
			// Any value other than Rosso gives Rosso.
			return giocatore == Giocatore.Rosso ? Giocatore.Blu : Giocatore.Rosso;
		}

		public void CallDestroyTopolino(Topolino topolino)
		{
			// Il topo preso dalla zampa torna nella sua tana
			topolino.transform.position = topolino == topoRosso ? tanaRosso : tanaBlu;
		}

		/// <summary>
		/// Il punto del mondo sotto la scritta dei punti del giocatore
		/// </summary>
		public Vector3 PosizioneUI(Giocatore giocatore)
		{
			Vector3 posizioneScritta = (giocatore == Giocatore.Rosso ? controller.scrittaPuntiROSSO : controller.scrittaPuntiBLU).transform.position;
			// The label position is used as a screen point. z is set to 0 to put the result on the
			// game plane.
			return Camera.main.ScreenToWorldPoint(posizioneScritta).ModificaZ(0f);
		}

		public ControllerTopolini()
		{
		}

		[Header("Parametri Gioco")]
		public Vector2 intervalloTimerZampe;

		public float tempoMatchPerDifficoltaMassima;

		public float sogliaFormaggio;

		public AudioClip suonoFormaggioSpawnato;

		public GameObject containerZampe;

		[ReadOnly]
		public float progressoMatch;

		public Box areaFormaggio;

		public Topolino topoRosso;

		public Topolino topoBlu;

		public ZampaGatto[] zampe;

		public FormaggioTopolini formaggio;

		private float timerZampa;

		private float timerDifficoltaMassima;

		private float sogliaTimerZampa;

		private float timerFormaggio;

		[ReadOnly]
		public ZampaGatto zampaGatto;

		private Vector3 tanaRosso;

		private Vector3 tanaBlu;
	}
}
