/*
 * Extension helpers for the two-player Giocatore, used to flip sides and test which side is meant.
 */
using UnityEngine;

public static class MetodiStatici2PlayerGames
{
	/// <summary>
	/// Rosso maps to Blu; any other value, including Blu, maps to Rosso.
	/// </summary>
	public static Giocatore Inverso(this Giocatore giocatore)
	{
		return giocatore == Giocatore.Rosso ? Giocatore.Blu : Giocatore.Rosso;
	}
	public static bool IsBlu(this Giocatore giocatore)
	{
		return giocatore == Giocatore.Blu;
	}
	public static bool IsRosso(this Giocatore giocatore)
	{
		return giocatore == Giocatore.Rosso;
	}




}
