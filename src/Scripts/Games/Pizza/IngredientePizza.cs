/*
 * An ingredient dragged by a person or by the CPU. While its bound touch has not ended, its sprite
 * follows the touch's clip-plane point each frame and its shadow trails it by offsetOmbra. The
 * controller set in AssegnaTocco supplies the timing, sounds and particles used to move and
 * discard it.
 */
using UnityEngine;

namespace CalveNor.TalviDex.Pizza
{
	public class IngredientePizza : MonoBehaviour
	{
		internal Tocco ToccoCollegato
		{
			get
			{
				return this.toccoCollegato;
			}
		}

		public void AssegnaTocco(Tocco toccoCollegato, ControllerPizza controller)
		{
			this.toccoCollegato = toccoCollegato;
			this.controller = controller;
		}

		public void VaiInPosizione(Vector3 posizione)
		{
			LeanTween.moveLocal(base.gameObject, posizione, this.controller.tempoAttrazioneIngrediente).setEase(LeanTweenType.easeInOutCubic);
		}

		private void Update()
		{
			// Once the touch is Ended, the sprite stays where it was released.
			bool interagibile = this.toccoCollegato.fase != TouchPhase.Ended;
			if (interagibile)
			{
				this.sprite.position = new Vector3(this.toccoCollegato.pointOnClipPlane.x, this.toccoCollegato.pointOnClipPlane.y, -0.01f);
			}
			// z is forced to -0.01 every frame, whatever tweens or parents set.
			this.transform.position = new Vector3(this.transform.position.x, this.transform.position.y, -0.01f);
			this.ombra.position = this.sprite.position + this.offsetOmbra;
		}

		/// <summary>
		/// Plays the particles, and the sound unless usaSuono is false, then only deactivates the
		/// object.
		/// </summary>
		public void Distruggi(bool usaSuono = true)
		{
			if (this.controller.particelleDistruzione != null)
			{
				this.controller.particelleDistruzione.transform.position = this.transform.position;
				this.controller.particelleDistruzione.Play();
			}
			if (this.controller.suonoIngredienteButtato != null && usaSuono)
			{
				AudioManager.Instance.Play(this.controller.suonoIngredienteButtato);
			}
			base.gameObject.SetActive(false);
		}

		public void MettiSullaPizza()
		{
			// Every type except Basilico is discarded here; Basilico is instead turned 90 degrees.
			// The placed sound plays in both cases.
			if (this.tipoIngrediente != IngredientePizza.TipoIngredientePizza.Basilico)
			{
				this.Distruggi(true);
			}
			else
			{
				this.sprite.localRotation = Quaternion.Euler(0f, 0f, 90f);
			}
			if (this.controller.suonoIngredientePosizionato != null)
			{
				AudioManager.Instance.Play(this.controller.suonoIngredientePosizionato);
			}
		}

		public IngredientePizza.TipoIngredientePizza tipoIngrediente;

		public Transform sprite;

		public Transform ombra;

		public Vector3 offsetOmbra;

		private Tocco toccoCollegato;

		private ControllerPizza controller;

		/// <summary>
		/// Nessuno stays last because it serves as the exclusive upper bound for random picks.
		/// </summary>
		public enum TipoIngredientePizza
		{
			Pomodoro,
			Mozzarella,
			Fungo,
			Acciuga,
			Basilico,
			Salame,
			Nessuno
		}
	}
}
