/*
 * Update screen whose button opens the app's store page and then quits the app.
 */
using UnityEngine;

public class MenuUpdateRequired : MenuInterfaccia
{
	internal void Open()
	{
		transform.GetChild(0).gameObject.SetActive(true);
	}

	public void StorePressed()
	{
		CalveNor.TalviDex.StoreUtils.RateApp();
		Application.Quit();
	}
}
