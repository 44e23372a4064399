/*
 * Runs the pizza memory game. Each round shows a random order for tempoOrdinazione seconds, hides
 * it, and lets touches drag ingredients from the containers onto the Red and Blue pizzas. When CPU
 * is set, the CPU fills Blue by making its own touches. Held ingredients are tracked in
 * listaCoppieToccoIngredienti: OnPress adds to it, OnRelease removes from it, and Update checks
 * it. canTap gates input between rounds, and stato switches between PARTITA and FINE. FineRound
 * scores the round and starts the next one unless the match has been won.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using CalveNor.TalviDex.Pizza;
using UnityEngine;

namespace CalveNor.TalviDex.Pizza
{
	public class ControllerPizza : ControllerLivello
	{
		private void CalcolaDifficolta()
		{
			// The CPU finger speed scales linearly with the difficulty; for example 700 × 0.5
			// gives 350 pixels per second.
			this.velocitaToccoCPU = this.velocitaToccoCPUIniziale * this.difficoltaCalcolata;
		}

		public override void Start()
		{
			// Touch down and touch up on the trigger area are routed to OnPress and OnRelease.
			this.triggerTouchable.actionDown += this.OnPress;
			this.triggerTouchable.actionUp += this.OnRelease;
			base.Start();
		}

		/// <summary>
		/// Chiama la funzione per la difficoltà adattiva dicendo di che livello sia il giocatore con il quale è avvicinata (in questo caso la CPU)
		/// </summary>
		public override void Inizializza()
		{
			base.Inizializza();
			this.CalcolaDifficolta();
			// Every pool is emptied so that no ingredient from a previous match stays active.
			for (int i = 0; i < this.contenitoriIngredienti.Length; i++)
			{
				this.contenitoriIngredienti[i].poolIngredienti.DisattivaTutti();
			}
			base.StartCoroutine(this.NuovoRoundCoroutine());
		}

		private void Update()
		{
			if (this.stato == ControllerLivello.StatoLivello.PARTITA)
			{
				for (int i = 0; i < this.listaCoppieToccoIngredienti.Count; i++)
				{
					IngredientePizza ingrediente = this.listaCoppieToccoIngredienti[i].ingrediente;
					// All three distances are taken in local space relative to the camera, so they
					// are compared as offsets.
					Vector3 distanzaIngrediente = ingrediente.transform.localPosition - this.telecamera.transform.localPosition;
					Vector3 distanzaFoglio = this.foglioOrdinazione.localPosition - this.telecamera.transform.localPosition;
					// An ingredient within √0.1 ≈ 0.32 of the visible order sheet starts the
					// sheet's exit.
					if (this.foglioOrdinazione.gameObject.activeSelf && (distanzaIngrediente - distanzaFoglio).sqrMagnitude <= 0.1f)
					{
						base.StartCoroutine(this.EntraOrdinazioneCoroutine());
					}
					// An ingredient within raggioIncavoPizza of the camera point is discarded; the
					// check is squared, so 0.015 becomes 0.000225.
					if (distanzaIngrediente.sqrMagnitude <= this.raggioIncavoPizza * this.raggioIncavoPizza)
					{
						this.DistruggiIngrediente(ingrediente, true);
						break;
					}
					// The next expected ingredient is the order entry showing
					// ingredientiMemory[indicePosizione]. An ingredient that reaches it is
					// consumed and the index advances. After the last entry the index returns to 0
					// and the round ends.
					Vector3 distanzaPosizione = this.TrovaPosizioneIngrediente(this.ingredientiMemory[this.indicePosizione]).localPosition - this.telecamera.transform.localPosition;
					if ((distanzaIngrediente - distanzaPosizione).sqrMagnitude < this.raggioIngrediente * this.raggioIngrediente)
					{
						this.DistruggiIngrediente(ingrediente, true);
						this.indicePosizione++;
						if (this.indicePosizione > this.ingredientiMemory.Length - 1)
						{
							this.indicePosizione = 0;
							this.FineRound();
						}
						// At most one ingredient is handled per frame, because each branch stops
						// the loop.
						break;
					}
				}
			}
		}

		/// <summary>
		/// Trova la posizione nell'ordinazione in cui sta un ingrediente specifico
		/// </summary>
		public Transform TrovaPosizioneIngrediente(IngredientePizza.TipoIngredientePizza ingredienteDaCercare)
		{
			// Scans the siblings of every order entry for one whose sprite equals the sprite that
			// listaSprite assigns to the searched type. It returns the first match, or null if
			// none matches.
			for (int i = 0; i < this.ingredientiOrdinazione.Length; i++)
			{
				IngredienteOrdinazione ingredienteOrdinazione = this.ingredientiOrdinazione[i];
				Transform parent = ingredienteOrdinazione.transform.parent;
				List<Transform> children = parent.PrendiChildrenListExtension();
				for (int j = 0; j < children.Count; j++)
				{
					Transform transform = children[j];
					IngredienteOrdinazione component = transform.GetComponent<IngredienteOrdinazione>();
					if (component.sprite.sprite == ingredienteOrdinazione.listaSprite[(int)ingredienteDaCercare])
					{
						return transform;
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Nasconde il testo relativo al tutorial e i bottoni
		/// </summary>
		public void NascondiTutto()
		{
			this.controller.DisattivaMenu();
		}

		/// <summary>
		/// Colora all'inizio del round i crostoni e la pizza appropriatamente a seconda del tipo di pizza che uno dei due giocatori dovrà elaborare
		/// </summary>
		private void ColoraPizze()
		{
			for (int i = 0; i < this.crostoni.Length; i++)
			{
				// crostoni and inner are walked in parallel, so inner needs at least as many
				// entries as crostoni. tipoPizza is drawn from the length of coloriCrostone, so
				// coloriInner must be at least as long.
				this.crostoni[i].color = this.coloriCrostone[this.tipoPizza];
				this.inner[i].color = this.coloriInner[this.tipoPizza];
			}
		}

		/// <summary>
		/// Fa partire l'ordinazione
		/// </summary>
		private IEnumerator EntraOrdinazioneCoroutine()
		{
			if (this.suonoOrdinazione != null)
			{
				AudioManager.Instance.Play(this.suonoOrdinazione);
			}
			// The plate slides to 0.1 units left of the camera. After 0.2 s the sheet is hidden
			// and the plate leaves 3 units to the right.
			Vector3 target = this.telecamera.transform.localPosition + Vector3.left * 0.1f;
			LeanTween.moveLocal(this.piattoIngredienti.gameObject, target, 0.2f).setEase(this.curvaEntrataPiatto);
			yield return new WaitForSeconds(0.2f);
			this.foglioOrdinazione.gameObject.SetActive(false);
			target = this.telecamera.transform.localPosition + Vector3.right * 3f;
			LeanTween.moveLocal(this.piattoIngredienti.gameObject, target, 0.2f).setEase(this.curvaUscitaPiatto);
			yield break;
		}

		public void OnPress(Tocco tocco)
		{
			ControllerPizza.CoppiaToccoIngrediente coppiaToccoIngrediente = this.TrovaCoppiaToccoIngrediente(tocco);
			if (coppiaToccoIngrediente != null)
			{
				// The plate sound is skipped while the CPU is holding an ingredient.
				if (!this.CPU_ingredienteInMano)
				{
					AudioManager.Instance.Play(this.suonoPiatto);
				}
				coppiaToccoIngrediente.ingrediente.MettiSullaPizza();
			}
			else if (this.canTap)
			{
				// Il dito su un contenitore ne prende un ingrediente, su un ingrediente di una pizza lo riprende
				IngredientePizza ingrediente = null;
				// The first container within raggioContenitore screen pixels of the touch (85 by
				// default) wins, and the loop stops once an ingredient exists.
				for (int i = 0; i < this.contenitoriIngredienti.Length && ingrediente == null; i++)
				{
					if (Vector2.Distance(Camera.main.WorldToScreenPoint(this.contenitoriIngredienti[i].transform.position), tocco.posizione) <= this.raggioContenitore)
					{
						ingrediente = this.contenitoriIngredienti[i].CreaIngrediente(tocco, this);
					}
				}
				// With no container hit, the touch tries to take an ingredient back from Red, then
				// from Blue.
				ingrediente = ingrediente ?? this.RiprendiIngrediente(this.pizzaRossa, tocco) ?? this.RiprendiIngrediente(this.pizzaBlu, tocco);
				if (ingrediente != null)
				{
					AudioManager.Instance.Play(this.suonoIngredientePreso);
					this.PrendiIngrediente(ingrediente);
				}
			}
		}

		private IngredientePizza RiprendiIngrediente(Pizza pizza, Tocco tocco)
		{
			// Pizzas are searched in world units at the clip plane with raggioIngrediente, while
			// containers use screen pixels. A found ingredient is removed from its pizza and bound
			// to the new touch.
			IngredientePizza ingrediente = pizza.CercaIngrediente(tocco.pointOnClipPlane, this.raggioIngrediente);
			if (ingrediente != null)
			{
				pizza.TogliIngrediente(ingrediente);
				ingrediente.AssegnaTocco(tocco, this);
			}
			return ingrediente;
		}

		public void OnRelease(Tocco tocco)
		{
			ControllerPizza.CoppiaToccoIngrediente coppiaToccoIngrediente = this.TrovaCoppiaToccoIngrediente(tocco);
			if (coppiaToccoIngrediente != null)
			{
				IngredientePizza ingrediente = coppiaToccoIngrediente.ingrediente;
				// Resetting the rotation undoes the 90 degree turn that MettiSullaPizza gives
				// Basilico.
				ingrediente.sprite.localRotation = Quaternion.identity;
				// Lasciato su una posizione libera di una pizza ci resta, altrove (o a round finito) si butta
				this.listaCoppieToccoIngredienti.Remove(coppiaToccoIngrediente);
				// Blue is tried only if Red rejects the ingredient. When the round is over (canTap
				// false), released ingredients are always discarded.
				if (!this.canTap || !(this.pizzaRossa.AggiungiIngrediente(ingrediente, ingrediente.sprite.position, this.raggioIngrediente) || this.pizzaBlu.AggiungiIngrediente(ingrediente, ingrediente.sprite.position, this.raggioIngrediente)))
				{
					this.DistruggiIngrediente(ingrediente, true);
				}
			}
		}

		/// <summary>
		/// Ritrova la coppia tocco-ingrediente passata
		/// </summary>
		public ControllerPizza.CoppiaToccoIngrediente TrovaCoppiaToccoIngrediente(Tocco tocco)
		{
			// Linear search; it returns null when the touch holds no ingredient.
			for (int i = 0; i < this.listaCoppieToccoIngredienti.Count; i++)
			{
				ControllerPizza.CoppiaToccoIngrediente coppiaToccoIngrediente = this.listaCoppieToccoIngredienti[i];
				if (coppiaToccoIngrediente.tocco == tocco)
				{
					return coppiaToccoIngrediente;
				}
			}
			return null;
		}

		public void DistruggiIngrediente(IngredientePizza ingrediente, bool usaSuono = true)
		{
			ingrediente.Distruggi(usaSuono);
		}

		public void AggiungiIngrediente(IngredientePizza ingrediente)
		{
			// The ingredient's touch must already be assigned, as CreaIngrediente and
			// RiprendiIngrediente do.
			ControllerPizza.CoppiaToccoIngrediente item = new ControllerPizza.CoppiaToccoIngrediente
			{
				ingrediente = ingrediente,
				tocco = ingrediente.ToccoCollegato
			};
			this.listaCoppieToccoIngredienti.Add(item);
		}

		public void PrendiIngrediente(IngredientePizza ingrediente)
		{
			this.AggiungiIngrediente(ingrediente);
		}

		public void FineRound()
		{
			// Il primo campanello chiude il round: torna l'ordinazione e saltano gli ingredienti giusti di ogni pizza
			if (this.isCampanelloSuonato)
			{
				return;
			}
			this.isCampanelloSuonato = true;
			// Turning tapping off stops the CPU loop and makes later releases discard their
			// ingredient.
			this.canTap = false;
			this.foglioOrdinazione.gameObject.SetActive(true);
			this.pizzaRossa.PunchIngredientiCorretti(this.ingredientiMemory);
			this.pizzaBlu.PunchIngredientiCorretti(this.ingredientiMemory);
			if (this.suonoVittoria != null)
			{
				AudioManager.Instance.Play(this.suonoVittoria);
			}
			// FINE stops Update from checking held ingredients while the round closes.
			this.stato = ControllerLivello.StatoLivello.FINE;
			base.StartCoroutine(this.FineRoundCoroutine());
		}

		private IEnumerator FineRoundCoroutine()
		{
			if (this.particelleVittoria != null)
			{
				this.particelleVittoria.Play();
			}
			if (this.posizionePiattoIngredientiDentro != null)
			{
				// The plate slides back in after a 0.5 s delay.
				LeanTween.moveLocal(this.piattoIngredienti.gameObject, this.posizionePiattoIngredientiDentro.localPosition, 0.2f).setEase(LeanTweenType.easeInOutCubic).setDelay(0.5f);
			}
			if (this.CPU_ingredientiCompletati)
			{
				if (this.suonoPareggio != null)
				{
					AudioManager.Instance.Play(this.suonoPareggio);
				}
				yield return new WaitForSeconds(2f);
			}
			else
			{
				if (this.suonoPareggio != null)
				{
					AudioManager.Instance.Play(this.suonoPareggio);
				}
				yield return new WaitForSeconds(2f);
			}
			// Any running tween is cancelled first so that it cannot overwrite the direct
			// placement below.
			LeanTween.cancel(this.piattoIngredienti.gameObject);
			this.piattoIngredienti.localPosition = this.posizionePiattoIngredientiFuori.localPosition;
			// The state is reset before AssegnaPunto, because that call may start the next round.
			this.stato = ControllerLivello.StatoLivello.PARTITA;
			this.indicePosizione = 0;
			this.isCampanelloSuonato = false;
			this.AssegnaPunto();
			if (this.particelleVittoria != null)
			{
				this.particelleVittoria.Stop();
			}
			yield break;
		}

		/// <summary>
		/// Il punto del round va alla pizza più vicina all'ordinazione (a pari ingredienti giusti a nessuno);
		/// se nessuno ha vinto la partita le pizze si svuotano ed escono, e comincia un nuovo round
		/// </summary>
		private void AssegnaPunto()
		{
			int correttezzaRossa = this.pizzaRossa.CalcolaCorrettezza(this.ingredientiMemory);
			int correttezzaBlu = this.pizzaBlu.CalcolaCorrettezza(this.ingredientiMemory);
			// The higher score wins one point; for example 3 against 2 gives it to Red, and a tie
			// gives it to nobody. If the call returns true, the pizzas stay where they are and no
			// new round starts.
			if (correttezzaRossa != correttezzaBlu && base.AumentaPunteggioGiocatore(correttezzaRossa > correttezzaBlu ? Giocatore.Rosso : Giocatore.Blu, 1))
			{
				return;
			}
			this.pizzaRossa.Svuota();
			this.pizzaBlu.Svuota();
			// Both pizzas slide out to the plate's outside x in 0.3 s.
			this.pizzaRossa.Muovi(this.posizionePiattoIngredientiFuori.localPosition.x, 0.3f, this.curvaUscitaPiatto);
			this.pizzaBlu.Muovi(this.posizionePiattoIngredientiFuori.localPosition.x, 0.3f, this.curvaUscitaPiatto);
			base.StartCoroutine(this.NuovoRoundCoroutine());
		}

		/// <summary>
		/// Un round: le pizze entrano col colore di un tipo di pizza a caso, l'ordinazione a caso resta in vista
		/// tempoOrdinazione secondi; poi esce, e le pizze si fanno a memoria (la CPU fa quella Blu)
		/// </summary>
		private IEnumerator NuovoRoundCoroutine()
		{
			// Input stays off while the order is on display.
			this.canTap = false;
			this.CPU_ingredientiCompletati = false;
			// An integer Range excludes its upper bound, so tipoPizza runs from 0 to
			// coloriCrostone.Length − 1.
			this.tipoPizza = UnityEngine.Random.Range(0, this.coloriCrostone.Length);
			this.ColoraPizze();
			this.pizzaRossa.Muovi(0f, 0.3f, this.curvaEntrataPiatto);
			this.pizzaBlu.Muovi(0f, 0.3f, this.curvaEntrataPiatto);
			// The order has one ingredient per order entry.
			this.ingredientiMemory = new IngredientePizza.TipoIngredientePizza[this.ingredientiOrdinazione.Length];
			for (int i = 0; i < this.ingredientiMemory.Length; i++)
			{
				// Nessuno is the exclusive upper bound, so the order draws only from Pomodoro
				// through Salame.
				this.ingredientiMemory[i] = (IngredientePizza.TipoIngredientePizza)UnityEngine.Random.Range(0, (int)IngredientePizza.TipoIngredientePizza.Nessuno);
				this.ingredientiOrdinazione[i].PosizionaIngrediente(this.ingredientiMemory[i]);
			}
			this.piattoIngredienti.localPosition = this.posizionePiattoIngredientiDentro.localPosition;
			this.foglioOrdinazione.gameObject.SetActive(true);
			yield return new WaitForSeconds(this.tempoOrdinazione);
			// Yielding the nested coroutine waits for the plate and sheet animation before tapping
			// is enabled.
			yield return this.EntraOrdinazioneCoroutine();
			this.canTap = true;
			if (this.CPU)
			{
				base.StartCoroutine(this.CPUCoroutine());
			}
		}

		/// <summary>
		/// La CPU porta col suo dito, a velocitaToccoCPU pixel al secondo, l'ingrediente dell'ordinazione (o uno a caso, più spesso
		/// quanto più è facile) dal suo contenitore a ogni posizione libera della pizza Blu; piena la pizza, suona il campanello
		/// </summary>
		private IEnumerator CPUCoroutine()
		{
			// Converts a screen point to the world point on the near clip plane, the way
			// pointOnClipPlane is used for real touches.
			Func<Vector3, Vector3> puntoDelMondo = schermo => Camera.main.ScreenToWorldPoint(new Vector3(schermo.x, schermo.y, Camera.main.nearClipPlane));
			this.CalcolaDifficolta();
			while (this.canTap && !this.pizzaBlu.IsPizzaPiena())
			{
				// The CPU always fills the first empty slot of Blue.
				int posizione = Array.IndexOf(this.pizzaBlu.ingredientiSullaPizza, null);
				// The correct ingredient is chosen when a random value falls below the difficulty;
				// at 0.8 that is about 80% of the time, otherwise a random type is used.
				IngredientePizza.TipoIngredientePizza tipo = UnityEngine.Random.value < this.difficoltaCalcolata ? this.ingredientiMemory[posizione]
					: (IngredientePizza.TipoIngredientePizza)UnityEngine.Random.Range(0, (int)IngredientePizza.TipoIngredientePizza.Nessuno);
				// The container is chosen by the ingredient type of its pool's prefab.
				ContenitoreIngrediente contenitore = Array.Find(this.contenitoriIngredienti, c => c.poolIngredienti.prefab.GetComponent<IngredientePizza>().tipoIngrediente == tipo);
				Tocco tocco = new Tocco(Camera.main.WorldToScreenPoint(contenitore.transform.position), 0f);
				Vector3 arrivo = Camera.main.WorldToScreenPoint(this.pizzaBlu.posizioni[posizione].position);
				tocco.pointOnClipPlane = puntoDelMondo(tocco.posizione);
				this.CPU_ingredienteInMano = true;
				this.OnPress(tocco);
				// MoveTowards lands exactly on the target, so the loop ends on arrival, or sooner
				// if the round closes.
				while (this.canTap && tocco.posizione != arrivo)
				{
					yield return null;
					tocco.posizione = Vector3.MoveTowards(tocco.posizione, arrivo, this.velocitaToccoCPU * Time.deltaTime);
					tocco.pointOnClipPlane = puntoDelMondo(tocco.posizione);
				}
				// Ending the touch stops the ingredient from following it, so it stays where it
				// was released.
				tocco.fase = TouchPhase.Ended;
				this.OnRelease(tocco);
				this.CPU_ingredienteInMano = false;
			}
			// The bell rings only if Blue was filled while the round was still open.
			if (this.canTap)
			{
				this.CPU_ingredientiCompletati = true;
				this.pizzaBlu.CampanelloSuonato();
			}
		}

		[Header("Velocità del movimento del dito del medio")]
		[ReadOnly]
		public float velocitaToccoCPU = 0;

		/// <summary>
		/// Base finger speed in pixels per second, before difficulty scaling.
		/// </summary>
		public float velocitaToccoCPUIniziale = 700;

		public float raggioContenitore = 85;

		public float tempoOrdinazione = 3f;

		public float tempoAttrazioneIngrediente = 0.2f;

		/// <summary>
		/// World-space radius for picking ingredients up from pizzas, placing them, and matching
		/// order entries.
		/// </summary>
		public float raggioIngrediente = 0.05f;

		public float raggioIncavoPizza = 0.015f;

		public AnimationCurve curvaEntrataPiatto;

		public AnimationCurve curvaUscitaPiatto;

		[ReadOnly]
		public IngredientePizza.TipoIngredientePizza[] ingredientiMemory;

		private bool CPU_ingredienteInMano;

		private bool CPU_ingredientiCompletati;

		[Header("Array di tutti i crostoni delle pizze (li coloreremo a inizio round)")]
		public SpriteRenderer[] crostoni;

		public SpriteRenderer[] inner;

		public Color[] coloriCrostone;

		public Color[] coloriInner;

		[ReadOnly]
		public int tipoPizza;

		public ToccoVirtuale toccoCPU;

		public GameObject telecamera;

		public IngredienteOrdinazione[] ingredientiOrdinazione;

		public Transform piattoIngredienti;

		public Transform posizionePiattoIngredientiFuori;

		public Transform posizionePiattoIngredientiDentro;

		public Touchable triggerTouchable;

		public AudioClip suonoOrdinazione;

		public AudioClip suonoVittoria;

		public AudioClip suonoPareggio;

		public AudioClip suonoPiatto;

		public AudioClip suonoIngredientePosizionato;

		public AudioClip suonoIngredientePreso;

		public AudioClip suonoIngredienteButtato;

		public ParticleSystem particelleDistruzione;

		public ParticleSystem particelleVittoria;

		public Transform foglioOrdinazione;

		public Pizza pizzaRossa;

		public Pizza pizzaBlu;

		public ContenitoreIngrediente[] contenitoriIngredienti;

		public List<ControllerPizza.CoppiaToccoIngrediente> listaCoppieToccoIngredienti;

		/// <summary>
		/// Index of the next order entry that Update expects an ingredient to reach.
		/// </summary>
		private int indicePosizione;

		private bool isCampanelloSuonato = false;

		[Serializable]
		public class CoppiaToccoIngrediente
		{
			public Tocco tocco;

			public IngredientePizza ingrediente;
		}
	}
}
