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
			this.velocitaToccoCPU = this.GetAdaptiveDifficulty(this.velocitaToccoCPUIniziale);
		}

		public override void Start()
		{
			this.Inizializza();
			this.controllerUI.CaricaDati(this.gameScriptableObject.DatiTutorial, this.gameScriptableObject.tutorialSO);
			this.controllerUI.PagamInSequenza(true);
			base.Start();
		}

		/// <summary>
		/// Chiama la funzione per la difficoltà adattiva dicendo di che livello sia il giocatore con il quale è avvicinata (in questo caso la CPU)
		/// </summary>
		public override void Inizializza()
		{
			this.CalcolaDifficolta();
			for (int i = 0; i < this.contenitoriIngredienti.Length; i++)
			{
				this.contenitoriIngredienti[i].poolIngredienti.PoolObjectList.Clear();
			}
		}

		private void Update()
		{
			bool flag = this.stato != ControllerLivello.StatoLivello.Attivo;
			if (!flag)
			{
				for (int i = 0; i < this.listaCoppieToccoIngredienti.Count; i++)
				{
					IngredientePizza ingrediente = this.listaCoppieToccoIngredienti[i].ingrediente;
					Vector3 distanzaIngrediente = ingrediente.transform.localPosition - this.telecamera.transform.localPosition;
					Vector3 distanzaFoglio = this.foglioOrdinazione.localPosition - this.telecamera.transform.localPosition;
					bool flag2 = (distanzaIngrediente - distanzaFoglio).sqrMagnitude <= 0.1f;
					bool flag3 = this.foglioOrdinazione.gameObject.activeSelf && flag2;
					if (flag3)
					{
						base.StartCoroutine(this.EntraOrdinazioneCoroutine());
					}
					bool flag4 = distanzaIngrediente.sqrMagnitude <= this.raggioIncavoPizza * this.raggioIncavoPizza;
					if (flag4)
					{
						this.DistruggiIngrediente(ingrediente, true);
						break;
					}
					Vector3 distanzaPosizione = this.TrovaPosizioneIngrediente(this.ingredientiMemory[this.indicePosizione]).localPosition - this.telecamera.transform.localPosition;
					bool flag5 = (distanzaIngrediente - distanzaPosizione).sqrMagnitude < this.raggioIngrediente * this.raggioIngrediente;
					if (flag5)
					{
						this.DistruggiIngrediente(ingrediente, true);
						this.indicePosizione++;
						bool flag6 = this.indicePosizione > this.ingredientiMemory.Length - 1;
						if (flag6)
						{
							this.indicePosizione = 0;
							this.FineRound();
						}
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
			for (int i = 0; i < this.ingredientiOrdinazione.Length; i++)
			{
				IngredienteOrdinazione ingredienteOrdinazione = this.ingredientiOrdinazione[i];
				Transform parent = ingredienteOrdinazione.transform.parent;
				List<Transform> children = parent.GetChildren(true);
				for (int j = 0; j < children.Count; j++)
				{
					Transform transform = children[j];
					IngredienteOrdinazione component = transform.GetComponent<IngredienteOrdinazione>();
					bool flag = component.sprite.sprite == ingredienteOrdinazione.listaSprite[(int)ingredienteDaCercare];
					if (flag)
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
			this.controllerUI.NascondiDati();
			this.controllerUI.NascondiBottoni();
		}

		/// <summary>
		/// Colora all'inizio del round i crostoni e la pizza appropriatamente a seconda del tipo di pizza che uno dei due giocatori dovrà elaborare
		/// </summary>
		private void ColoraPizze()
		{
			for (int i = 0; i < this.crostoni.Length; i++)
			{
				this.crostoni[i].color = this.coloriCrostone[this.tipoPizza];
				this.inner[i].color = this.coloriInner[this.tipoPizza];
			}
		}

		/// <summary>
		/// Fa partire l'ordinazione
		/// </summary>
		private IEnumerator EntraOrdinazioneCoroutine()
		{
			bool flag = this.suonoOrdinazione != null;
			if (flag)
			{
				MonoBehaviourSingleton<AudioController>.Instance.PlaySFX(this.suonoOrdinazione);
			}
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
			bool flag = coppiaToccoIngrediente == null;
			if (!flag)
			{
				bool flag2 = !this.CPU_ingredienteInMano;
				if (flag2)
				{
					MonoBehaviourSingleton<AudioController>.Instance.PlaySFX(this.suonoPiatto);
				}
				coppiaToccoIngrediente.ingrediente.MettiSullaPizza();
			}
		}

		public void OnRelease(Tocco tocco)
		{
			ControllerPizza.CoppiaToccoIngrediente coppiaToccoIngrediente = this.TrovaCoppiaToccoIngrediente(tocco);
			bool flag = coppiaToccoIngrediente == null;
			if (!flag)
			{
				IngredientePizza ingrediente = coppiaToccoIngrediente.ingrediente;
				ingrediente.sprite.localRotation = Quaternion.identity;
			}
		}

		/// <summary>
		/// Ritrova la coppia tocco-ingrediente passata
		/// </summary>
		public ControllerPizza.CoppiaToccoIngrediente TrovaCoppiaToccoIngrediente(Tocco tocco)
		{
			for (int i = 0; i < this.listaCoppieToccoIngredienti.Count; i++)
			{
				ControllerPizza.CoppiaToccoIngrediente coppiaToccoIngrediente = this.listaCoppieToccoIngredienti[i];
				bool flag = coppiaToccoIngrediente.tocco == tocco;
				if (flag)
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
			bool flag = this.suonoVittoria != null;
			if (flag)
			{
				MonoBehaviourSingleton<AudioController>.Instance.PlaySFX(this.suonoVittoria);
			}
			this.stato = ControllerLivello.StatoLivello.Fuori;
			this.statoPrecedente = ControllerLivello.StatoLivello.Fuori;
			base.StartCoroutine(this.FineRoundCoroutine());
		}

		private IEnumerator FineRoundCoroutine()
		{
			bool flag = this.particelleVittoria != null;
			if (flag)
			{
				this.particelleVittoria.Play();
			}
			bool flag2 = this.posizionePiattoIngredientiDentro != null;
			if (flag2)
			{
				LeanTween.moveLocal(this.piattoIngredienti.gameObject, this.posizionePiattoIngredientiDentro.localPosition, 0.2f).setEase(LeanTweenType.easeInOutCubic).setDelay(0.5f);
			}
			if (this.CPU_ingredientiCompletati)
			{
				if (this.suonoPareggio != null)
				{
					MonoBehaviourSingleton<AudioController>.Instance.PlaySFX(this.suonoPareggio);
				}
				this.likePlayer.PlayAnimation(this.likePlayer.perdendoAnimationName, true);
				this.cpu.PlayAnimation(this.cpu.vincendoAnimationName, true);
				yield return new WaitForSeconds(2f);
			}
			else
			{
				bool flag4 = this.suonoPareggio != null;
				if (flag4)
				{
					MonoBehaviourSingleton<AudioController>.Instance.PlaySFX(this.suonoPareggio);
				}
				this.cpu.PlayAnimation(this.cpu.perdendoAnimationName, true);
				this.likePlayer.PlayAnimation(this.likePlayer.vincendoAnimationName, true);
				yield return new WaitForSeconds(2f);
			}
			LeanTween.cancel(this.piattoIngredienti.gameObject);
			this.piattoIngredienti.localPosition = this.posizionePiattoIngredientiFuori.localPosition;
			this.stato = ControllerLivello.StatoLivello.Attivo;
			this.statoPrecedente = ControllerLivello.StatoLivello.Attivo;
			this.indicePosizione = 0;
			this.isCampanelloSuonato = false;
			this.stato = ControllerLivello.StatoLivello.PagaInSequenza;
			bool flag7 = this.particelleVittoria != null;
			if (flag7)
			{
				this.particelleVittoria.Stop();
			}
			yield break;
		}

		[Header("Velocità del movimento del dito del medio")]
		[ReadOnly]
		public float velocitaToccoCPU = 0;

		public float velocitaToccoCPUIniziale = 700;

		public float raggioContenitore = 85;

		public float tempoOrdinazione = 3f;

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
