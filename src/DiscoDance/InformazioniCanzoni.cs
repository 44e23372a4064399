namespace CalveNor.TalviDex.DiscoDance
{
	/// <summary>
	/// Le informazioni delle canzoni: per la Disco Dance il ritmo di ballo con cui parte la canzone, per ogni
	/// difficoltà (Facile, Medio, Difficile)
	/// </summary>
	public class InformazioniCanzoni
	{
		private static InformazioniCanzoni istanza;

		public float[] ridmoBalloDiscoDance = { 60f, 75f, 90f };

		public static InformazioniCanzoni Instance()
		{
			if (istanza == null)
				istanza = new InformazioniCanzoni();
			return istanza;
		}
	}
}
