using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// Manda al server dei suggerimenti (il suo indirizzo è un'impostazione di AppSetting.json) quello che il giocatore scrive
/// </summary>
public class Manager : Singleton<Manager>
{
	/// <summary>
	/// Invia il suggerimento; senza rete, o senza il server, la richiesta riporta l'errore
	/// </summary>
	public IEnumerator CreaInput(string testo)
	{
		var richiesta = UnityWebRequest.Post(AppSetting.Local.Suggestions.Server.value,
			"app=" + Application.identifier + "&version=" + Application.version + "&suggerimento=" + Uri.EscapeDataString(testo),
			"application/x-www-form-urlencoded");
		yield return richiesta.SendWebRequest();
		Debug.Log(richiesta.result == UnityWebRequest.Result.Success
			? "[SUGGERIMENTO] inviato"
			: "[SUGGERIMENTO] non inviato: " + richiesta.error);
	}
}
