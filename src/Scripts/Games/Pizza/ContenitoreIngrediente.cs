using UnityEngine;

namespace CalveNor.TalviDex.Pizza
{
	public class ContenitoreIngrediente : MonoBehaviour
	{
		public IngredientePizza CreaIngrediente(Tocco tocco, ControllerPizza controller)
		{
			GameObject gameObject = this.poolIngredienti.Instantiate(base.transform.position, Quaternion.identity);
			IngredientePizza component = gameObject.GetComponent<IngredientePizza>();
			bool flag = controller.tipoPizza == 2;
			if (flag)
			{
				MeshRenderer componentInChildren = component.sprite.GetComponentInChildren<MeshRenderer>();
				bool flag2 = componentInChildren != null;
				if (flag2)
				{
					bool flag3 = !componentInChildren.material.HasTexture("_ColoriPizzaTex");
					if (flag3)
					{
						Debug.LogWarning("Nel material dell'ingrediente non è presente la texture _ColoriPizzaTex");
					}
					else
					{
						componentInChildren.material.SetTexture("_ColoriPizzaTex", componentInChildren.material.GetTexture("_ColoriPizzaTex"));
					}
				}
			}
			component.AssegnaTocco(tocco, controller);
			bool flag4 = base.GetComponent<MeshRenderer>() != null;
			if (flag4)
			{
				base.GetComponent<MeshRenderer>().enabled = false;
			}
			return component;
		}

		public PoolSystem poolIngredienti;
	}
}
