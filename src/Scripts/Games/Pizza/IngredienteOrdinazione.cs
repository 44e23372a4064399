/*
 * Shows an order entry by indexing listaSprite with the enum value, so listaSprite must follow the
 * order of TipoIngredientePizza.
 */
using UnityEngine;

namespace CalveNor.TalviDex.Pizza
{
	public class IngredienteOrdinazione : MonoBehaviour
	{
		public void PosizionaIngrediente(IngredientePizza.TipoIngredientePizza ingrediente)
		{
			this.sprite.sprite = this.listaSprite[(int)ingrediente];
		}

		public Sprite[] listaSprite;

		public SpriteRenderer sprite;
	}
}
