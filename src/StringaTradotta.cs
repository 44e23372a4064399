/*
 * Localized text asset that holds a list of translations. GetStringaTradotta returns the text of
 * the first entry, and both ToString and the implicit string conversion reuse it, so the asset can
 * be used wherever a string is expected.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "StringaTradotta", menuName = "Localize/Assets/New Transletad String")]
public class StringaTradotta : ScriptableObject
{
	[Header("- Per il Debug:")]
	public bool debug;

	[Tooltip("Serve per cercare la stringa sostitutiva nell'ArrayTraduzioni che si trova nel Localizzatore, quano viene cambiata la lingua di gioco")]
	[EnableIf("debug")]
	public SystemLanguage lingua;
	[Header("- Traduzioni:"), Reordable]
	public Traduzione[] listaTraduzioni;

	[Header("- Per le scritte scherzose (ScrittaScherzosa):")]
	[Tooltip("Quale scritta è: quando è mostrata, Cambia la sposta e ne estrae un'altra")]
	public int indice;
	[Tooltip("Secondi dello spostamento quando la scritta cambia")]
	public float tempoSpostamento;

    public string GetStringaTradotta()
	{
		int lunghezza = listaTraduzioni.Length;

		// An empty list returns a fixed placeholder message instead of throwing an index error, so
		// missing data shows up as visible text.
		if (lunghezza == 0)
		{
			return "Va aggiunto qualcosa alla LISTA TRADUZIONI";
		}
		else
		{
			return listaTraduzioni[0].testo;
		}
	}

	/// <summary>
	/// La stringa vale il suo testo tradotto (nelle scritte e nei confronti con esse)
	/// </summary>
	public static implicit operator string(StringaTradotta stringa) => stringa.GetStringaTradotta();

	public override string ToString() => GetStringaTradotta();

	/// <summary>
	/// Returns the current number of translations.
	/// </summary>
	public int GetResize()
	{
		return listaTraduzioni.Length;
	}
}
