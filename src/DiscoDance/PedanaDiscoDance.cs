/*
 * Each pedal checks the notes of the speaker on the opposite side: the Sinistra pedal watches
 * altoparlanteDestra and the Destra pedal watches altoparlanteSinistra. A human press scores the
 * first active, unidentified note if it is within raggioPedana, and counts a miss otherwise. A
 * CPU-controlled blue pedal instead tries each frame to catch the first such note that is in
 * range.
 */
using UnityEngine;

namespace CalveNor.TalviDex.DiscoDance
{
	public class PedanaDiscoDance : MonoBehaviour
	{
		public float raggioPedana;
		public Touchable touchable;
		public Scala scala;
		public Shaker shaker;
		public GiocatoreDiscoDance giocatore;
		public Direzione direzione;
		public AudioClip suonoPreso;
		private Altoparlante altoparlanteCorrelato;
		public NotaDiscoDance[] noteInCuiCercare;

		private bool CPU, inizializzato;

		public void Inizializza()
		{
			// Only the blue dancer can be CPU-driven, and only when the controller enables CPU.
			CPU = giocatore.controller.CPU && giocatore.giocatore == Giocatore.Blu;
			inizializzato = true;

			switch (direzione)
			{
				case Direzione.Sinistra:
					noteInCuiCercare = giocatore.controller.altoparlanteDestra.noteInCuiCercare;
					altoparlanteCorrelato = giocatore.controller.altoparlanteDestra;
					break;
				case Direzione.Destra:
					noteInCuiCercare = giocatore.controller.altoparlanteSinistra.noteInCuiCercare;
					altoparlanteCorrelato = giocatore.controller.altoparlanteSinistra;
					break;
			}
		}

		private void Update()
		{
			if (!inizializzato)
				return;

			foreach (NotaDiscoDance nota in noteInCuiCercare)
			{
				if (nota.transizione.isAttiva && !nota.identificata && IsNotaInRange(nota))
				{
					if (CPU)
					{
						// The higher difficoltaCalcolataInversa is, the less often the CPU hits.
						// At 0.7, a note in range is caught on about 30% of frames.
						if (Random.Range(0f, 1f) > giocatore.controller.difficoltaCalcolataInversa)
						{
							Premi();
							nota.Presa();
						}
					}

					// The scan stops at the first matching note whether or not the CPU hit, so
					// later notes wait for another frame.
					return;
				}
			}
		}

		public void OnPress(Tocco tocco)
		{
			if (CPU)
				return;

			foreach (NotaDiscoDance nota in noteInCuiCercare)
			{
				if (nota.transizione.isAttiva && !nota.identificata)
				{
					if (IsNotaInRange(nota))
					{
						Premi();
						nota.Presa();
					}
					else
					{
						// A press with no note in range still counts: the opponent scores and this
						// dancer gets hit by a tomato.
						Mancato();
					}
					return;
				}
			}
			return;
		}

		private void Premi()
		{
			AudioManager.Instance.Play(suonoPreso);
			altoparlanteCorrelato.Premi();
			giocatore.controller.Punto(giocatore.giocatore);
			Preso();
		}

		private bool IsNotaInRange(NotaDiscoDance nota)
		{
			// Distance is measured in 3D world space against the pedal's own position.
			return (nota.transform.position - transform.position).magnitude <= raggioPedana;
		}

		private void Mancato()
		{
			altoparlanteCorrelato.Mancato();
			giocatore.controller.Errore(giocatore.giocatore);
		}

		private void Preso()
		{
			// Scans again after a hit: the first active, unidentified note is taken if it is in
			// range, and otherwise counts as a miss.
			foreach (NotaDiscoDance nota in noteInCuiCercare)
			{
				if (nota.transizione.isAttiva && !nota.identificata)
				{
					if (IsNotaInRange(nota))
					{
						nota.Presa();
					}
					else
					{
						Mancato();
					}
					return;
				}
			}
			return;
		}
	}
}
