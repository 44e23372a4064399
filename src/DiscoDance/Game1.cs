using UnityEngine;

namespace CalveNor.TalviDex.DiscoDance
{
	/// <summary>
	/// La partita in corso: quale giocatore ha scelto la musica facile e quale la media
	/// </summary>
	public class Game1 : MonoBehaviour
	{
		public static Game1 main;

		public Giocatore giocatoreSelezionatoMusicaFacile;
		public Giocatore giocatoreSelezionatoMusicaMedia;

		private void Awake()
		{
			main = this;
		}
	}
}
