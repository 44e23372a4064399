/*
 * Takes an ingredient from this container's pool at the container's position and binds it to the
 * touch and the controller. For pizza type 2 it checks the ingredient's material first. It then
 * hides the container's own mesh.
 */
using UnityEngine;

namespace CalveNor.TalviDex.Pizza
{
	public class ContenitoreIngrediente : MonoBehaviour
	{
		public IngredientePizza CreaIngrediente(Tocco tocco, ControllerPizza controller)
		{
			GameObject gameObject = this.poolIngredienti.Instantiate(base.transform.position, Quaternion.identity);
			IngredientePizza component = gameObject.GetComponent<IngredientePizza>();
			// Only pizza type 2 needs the _ColoriPizzaTex texture; if the material lacks it, a
			// warning is logged and the ingredient is still used.
			if (controller.tipoPizza == 2)
			{
				MeshRenderer componentInChildren = component.sprite.GetComponentInChildren<MeshRenderer>();
				if (componentInChildren != null)
				{
					if (!componentInChildren.material.HasTexture("_ColoriPizzaTex"))
					{
						Debug.LogWarning("Nel material dell'ingrediente non è presente la texture _ColoriPizzaTex");
					}
					else
					{
						componentInChildren.material.SetTexture("_ColoriPizzaTex", componentInChildren.material.GetTexture("_ColoriPizzaTex"));
					}
				}
			}
			// Binding has to happen before the ingredient's Update runs, because Update reads the
			// bound touch every frame.
			component.AssegnaTocco(tocco, controller);
			if (base.GetComponent<MeshRenderer>() != null)
			{
				base.GetComponent<MeshRenderer>().enabled = false;
			}
			return component;
		}

		public PoolSystem poolIngredienti;
	}
}
