using UnityEngine;

public static class MetodiStatici2PlayerGames
{
	public static Giocatore Inverso(this Giocatore giocatore)
	{
		return giocatore == Giocatore.rosso ? Giocatore.blu : Giocatore.rosso;
	}
	public static bool IsBlu(this Giocatore giocatore)
	{
		return giocatore == Giocatore.blu;
	}
	public static bool IsRosso(this Giocatore giocatore)
	{
		return giocatore == Giocatore.rosso;
	}




}
