using CalveNor.Shared.Utils;
using CalveNor.TalviDex.Loader;
using CalveNor.TalviDex.Models;
using UnityEngine;

namespace CalveNor.TalviDex.ABTests
{
	/// <summary>
	/// Counterfactual A/B test for the games order in the mainMenuMotor.
	/// </summary>
	internal class GamesOrderABTest : MonoBehaviour
	{
		/// <summary>
		/// The games order that will be applied on the active bottoni games. Must be the same number
		/// of the bottoni games.
		/// </summary>
		[Tooltip("Nome,70,BipBip,80,LucertolaBellaCiaoY")]
		[SerializeField]
		internal string gamesOrder;

		/// <summary>
		/// The instance.
		/// </summary>
		internal static GamesOrderABTest instance { get; private set; }

		public void Awake()
		{
			instance = this;
			// l'ordine del remote config, se c'è, prende il posto di quello impostato qui
			if (RemoteConfigModel.instance != null && !string.IsNullOrEmpty(RemoteConfigModel.instance.gamesOrder))
				gamesOrder = RemoteConfigModel.instance.gamesOrder;
			// Comparer for Move that sorts games by their position in the comma list, splitting it
			// on each call. With "A,B,C", A against C gives 0 - 2 = -2. A title not in the list
			// gets -1 and sorts before listed ones.
			ActivateDeactivateGames.instance.OnMove += (a, b) =>
			{
				string[] games = gamesOrder.Split(',');
				int result = System.Array.IndexOf(games, a.titolo) - System.Array.IndexOf(games, b.titolo);
				return result;
			};
		}

		internal void Activate()
		{
			// This counts commas, so "A,B,C" gives 2. Move runs only when that count equals the
			// active button count.
			int gamesCountOrder = StringUtils.CountLetterInString(gamesOrder, ',');
			int activeGamesCount = ActivateDeactivateGames.instance.listaBottoniAttiviInizioGioco.Count;
			Debug.Log(message: "GamesOrderABTest::gamesOrder: " + gamesOrder + " gamesCountOrder: " + gamesCountOrder
				+ " activeGamesCount: " + activeGamesCount);
			if (activeGamesCount != gamesCountOrder)
			{
				Debug.LogError(message: "The games order has "
					+ (gamesCountOrder > activeGamesCount ? "more" : "less")
					+ " elements then active games so the reorder won't happen due to error.");
			}
			else
			{
				ActivateDeactivateGames.instance.Move();
			}
		}
	}
}
