/*
 * Runs a two-player rhythm round in which notes spawn from two speakers and speed up while no one
 * has won. Inizializza reads the starting ritmo for the chosen difficulty and wires both dancers.
 * Update waits until both dancers' pools report ready. It then raises ritmo and passes it through
 * ImpostaRitmo and AggiornaRitmo into note speed, spawn interval, music pitch, speaker pulse and
 * dance speed. The pedals call Punto and Errore. Reaching Vittoria pauses the music, shows the end
 * popup and runs a timed closing sequence.
 */
using UnityEngine;

namespace CalveNor.TalviDex.DiscoDance
{
	public class ControllerDiscoDance : ControllerLivello
	{
		[OnValueChanged(nameof(ImpostaRitmo)), RangeStackable(0, 120, 1)] public float ritmo;
		public float velocitaAumentoRitmo;
		[ReadOnly] public float velocitaNote;
		[ReadOnly] public float intervalloSpawnNote;
		public float coordinataNotaPersa;

		[Header("")]
		public Vector2 limitiVelocitaNote;
		public Vector2 limitiVelocitaBallerino;
		public Vector2 limitiPitchMusica;
		public Vector2 limitiTempoLuccichio;
		public Vector2 limitiScalaAltoparlante;
		public Vector2 limitiIntervalloSpawnNote;

		[Header("")]
		public AudioSource musica;
		public SpriteGroup pavimento;
		public GiocatoreDiscoDance giocatoreRosso;
		public GiocatoreDiscoDance giocatoreBlu;
		public Altoparlante altoparlanteDestra;
		public Altoparlante altoparlanteSinistra;
		[Tooltip("Le schegge del pomodoro che colpisce un ballerino")]
		public GameObject[] partiShockFurtivo;

		[Header("Note verso il centro degli altoparlanti")]
		[Tooltip("Quante note può avere in scena insieme l'altoparlante di ogni direzione")]
		public int[] maxNoteAtIstant;
		public Color coloreStandardNota = Color.white;

		[HideInInspector] public int guida;
		[Tooltip("La guida del gioco")]
		public int idGuida;

		[ButtonInspector, SerializeField] private bool inspector_bottone_18 = false;

		/// <summary>
		/// Counts PoolInizializzato calls, one from each dancer's Inizializza.
		/// </summary>
		private int poolInizializzati;
		[ReadOnly] public bool tuttiPoolInizializzati;

		[HideInInspector]
		public float deltaTime;
		private float tempoLuccichio;
		private float modificatoreLuccichio;
		private float velocitaScalaAltoparlanti;
		private float timerSpawnNote;
		private bool isCanzoneFinita;

		private int round;

		public override void Start()
		{
			guida = idGuida;
			deltaTime = Time.deltaTime;
			base.Start();
		}

		public void PoolInizializzato()
		{
			poolInizializzati += 1;
			// Only the second call sets the flag, and any later call leaves it true, so Update
			// stays idle until both dancers' tomato pools are ready.
			if (poolInizializzati == 2)
			{
				tuttiPoolInizializzati = true;
			}
		}

		public override void Inizializza()
		{
			InformazioniCanzoni informazioniCanzone = InformazioniCanzoni.Instance();
			// Indexes the song table by the difficulty enum's integer value, so that table needs
			// one entry per difficulty level.
			ritmo = informazioniCanzone.ridmoBalloDiscoDance[(int)impostazioneDifficolta];
			base.Inizializza();

			// Both dancers need this controller before their Inizializza, because their pedals
			// read CPU and the speakers through it.
			giocatoreRosso.controller = giocatoreBlu.controller = this;

			giocatoreRosso.Inizializza();
			giocatoreBlu.Inizializza();

			round = 0;
		}

		void Update()
		{
			if (!tuttiPoolInizializzati)
				return;

			deltaTime = Time.deltaTime;
			if (!vinto)
			{
				// Il ritmo accelera finché la canzone non finisce
				ritmo += velocitaAumentoRitmo * deltaTime;
				ImpostaRitmo(ritmo);
				AggiornaRitmo();
			}
			timerSpawnNote += deltaTime;

			if (timerSpawnNote >= intervalloSpawnNote)
			{
				// Resetting to zero instead of subtracting the interval drops any overshoot, so
				// spawns drift slightly later than the exact interval.
				timerSpawnNote = 0.0f;
				CreaNota();
			}

			// The floor blends toward its start colour for a random stretch; once that runs out, a
			// new duration and strength are drawn in the else branch.
			if (tempoLuccichio > Mathf.Epsilon && !isCanzoneFinita)
			{
				Color c = pavimento.colore;
				c = Color.Lerp(pavimento.colorePartenza, c, modificatoreLuccichio);
				pavimento.SetColore(c);
				tempoLuccichio -= deltaTime;
			}
			else
			{
				if (isCanzoneFinita)
				{
					// After the song ends, durations shrink to between 10% of the minimum and 25%
					// of the maximum, which makes the floor flicker faster.
					tempoLuccichio = Random.Range(limitiTempoLuccichio.x * 0.1f, limitiTempoLuccichio.y * 0.25f);
					modificatoreLuccichio = Random.Range(0.8f, 0.9f);
				}
				else
				{
					tempoLuccichio = tempoLuccichio = Random.Range(limitiTempoLuccichio.x, limitiTempoLuccichio.y);
					modificatoreLuccichio = Random.Range(0.6f, 1.0f);
				}
			}

			altoparlanteDestra.ScalaASCala(deltaTime, velocitaScalaAltoparlanti);
			altoparlanteSinistra.ScalaASCala(deltaTime, velocitaScalaAltoparlanti);
		}

		public void CreaNota()
		{
			// The integer overload excludes the upper bound, so direzione is 0 or 1 with even
			// odds.
			int direzione = Random.Range(0, 2);
			NotaDiscoDance nota;
			float tempoPartenza;
			if (direzione == 0)
			{
				// One value serves both as spawn offset and as lead time. With coordinataNotaPersa
				// 4 and velocitaNote 2 it is 1, so the note starts 1 unit outside the speaker. Its
				// centre fades in over 1 s after a 0.5 s delay. velocitaNote must stay non-zero
				// here.
				tempoPartenza = coordinataNotaPersa * 0.5f / velocitaNote;
				nota = altoparlanteSinistra.pool.Instantiate(altoparlanteSinistra.puntoSorgenteNote.position + Vector3.left * tempoPartenza, transform.rotation).GetComponent<NotaDiscoDance>();
			}
			else
			{
				tempoPartenza = coordinataNotaPersa * 0.5f / velocitaNote;
				// Subtracting Vector3.left offsets the right speaker's notes to the right, a
				// mirror of the left branch.
				nota = altoparlanteDestra.pool.Instantiate(altoparlanteDestra.puntoSorgenteNote.position - Vector3.left * tempoPartenza, transform.rotation).GetComponent<NotaDiscoDance>();
			}

			nota.transizione = Transizione.Presenta(nota, velocitaNote, tempoPartenza);
			nota.centro.color = Color.clear;
			nota.centro.gameObject.LeanColor(Color.white, tempoPartenza).setEaseOutExpo().delay = tempoPartenza / 2;
		}

		public void ImpostaRitmo(float ritmo)
		{
			// Note speed comes first, and the spawn interval is derived from it, so callers only
			// need to pass ritmo.
			velocitaNote = UtilityMath.RangeZoomDeadZone(ritmo, limitiScalaAltoparlante, limitiVelocitaNote);

			intervalloSpawnNote = UtilityMath.RangeZoomDeadZone(velocitaNote, limitiVelocitaNote, limitiIntervalloSpawnNote);
		}

		public void AggiornaRitmo()
		{
			modificatoreLuccichio = Mathf.Abs(UtilityMath.RangeZoomDeadZone(velocitaNote, limitiVelocitaNote, limitiPitchMusica));
			musica.pitch = UtilityMath.RangeZoomDeadZone(velocitaNote, limitiVelocitaNote, limitiPitchMusica);
			// Every mapping is taken from velocitaNote, so pitch, speaker pulse and dance speed
			// stay in step with how fast notes travel.
			velocitaScalaAltoparlanti = UtilityMath.RangeZoomDeadZone(velocitaNote, limitiVelocitaNote, limitiScalaAltoparlante, 1, 2);
			giocatoreRosso.animatorBallerino.speed = Mathf.Abs(UtilityMath.RangeZoomDeadZone(velocitaNote, limitiVelocitaNote, limitiVelocitaBallerino));
			giocatoreBlu.animatorBallerino.speed = Mathf.Abs(UtilityMath.RangeZoomDeadZone(velocitaNote, limitiVelocitaNote, limitiVelocitaBallerino));
		}

		/// <summary>
		/// La nota arriva al centro dell'altoparlante: pulsa la pedana, da quel lato, del giocatore della musica facile
		/// </summary>
		public void PulsazioneCentroMusicaFacile(Giocatore giocatore, int direzione)
		{
			PulsazionePedana(giocatore, direzione);
		}

		/// <summary>
		/// La nota arriva al centro dell'altoparlante: pulsa la pedana, da quel lato, del giocatore della musica media
		/// </summary>
		public void PulsazioneCentroMusicaMedia(Giocatore giocatore, int direzione)
		{
			PulsazionePedana(giocatore, direzione);
		}

		private void PulsazionePedana(Giocatore giocatore, int direzione)
		{
			// Any value other than Rosso selects the blue dancer.
			GiocatoreDiscoDance ballerino = giocatore == Giocatore.Rosso ? giocatoreRosso : giocatoreBlu;
			(direzione == (int)Direzione.Destra ? ballerino.pedanaDestra : ballerino.pedanaSinistra).scala.PlayOneShot();
		}

		private void FineCanzone()
		{
			pavimento.SetColore(Color.white);
			// The pitch set here stays in effect until something else changes it, because
			// AggiornaRitmo stops running once vinto is set.
			musica.pitch = 2.0f;
			StartCoroutine(FineCanzoneCoroutine());
		}

		private System.Collections.IEnumerator FineCanzoneCoroutine()
		{
			musica.Pause();
			PopupFineDisco.Instance().Attiva();
			yield return new WaitForSeconds(1.0f);
			musica.UnPause();
			yield return new WaitForSeconds(1.0f);
			// From here Update uses the short end-of-song flicker, and the upper note-speed limit
			// is passed in as ritmo.
			isCanzoneFinita = true;
			ImpostaRitmo(limitiVelocitaNote.y);

			float tempoProvvisorio = Mathf.Max(PopupFineDiscoPerdiRitmo.tempo, PopupFineDiscoVinciRitmo.tempo);
			// When PopupFineDiscoVinciRitmo.tempo is the larger value, the waits below add up to
			// it. Example: Vinci 3 and Perdi 2 give a final 2.9. Round 1 starts at 1.16 s with a
			// 0.58 s interval. Red shakes at 2.9 s, round 2 starts at 3.0 s, and blue shakes at
			// once.
			float tempoSpawnNoteFinale = PopupFineDiscoVinciRitmo.tempo - 0.1f;
			yield return new WaitForSeconds((tempoSpawnNoteFinale) * 0.4f);

			round = 1;
			intervalloSpawnNote = tempoSpawnNoteFinale * 0.2f;

			yield return new WaitForSeconds((tempoSpawnNoteFinale) * 0.6f);
			giocatoreRosso.pedanaDestra.shaker.OneShot();

			yield return new WaitForSeconds(tempoProvvisorio - tempoSpawnNoteFinale);
			round = 2;

			yield return new WaitForSeconds(PopupFineDiscoVinciRitmo.tempo - tempoProvvisorio);
			giocatoreBlu.pedanaDestra.shaker.OneShot();
		}

		public void Punto(Giocatore giocatore)
		{
			if (vinto)
				return;
			// Passes Vittoria as the callback for the score update.
			AumentaPunteggioGiocatore(giocatore, 1, true, Vittoria);
		}

		/// <summary>
		/// Una pedana premuta fuori tempo: il pubblico tira un pomodoro al ballerino e il punto va all'avversario
		/// </summary>
		public void Errore(Giocatore giocatore)
		{
			GiocatoreDiscoDance ballerino = giocatore == Giocatore.Rosso ? giocatoreRosso : giocatoreBlu;
			ballerino.PrendiDanno(Random.Range(0, 2) == 0 ? Direzione.Destra : Direzione.Sinistra);
			// The mistake is not scored against the player who made it; the opponent gains the
			// point instead.
			Punto(giocatore == Giocatore.Rosso ? Giocatore.Blu : Giocatore.Rosso);
		}

		public void Vittoria(Giocatore giocatore)
		{
			FineCanzone();

			// 2.0 plus the popup time matches the coroutine's two one-second waits plus its
			// closing timeline.
			Vittoria(giocatore, 2.0f + PopupFineDiscoVinciRitmo.tempo);
		}
	}
}
