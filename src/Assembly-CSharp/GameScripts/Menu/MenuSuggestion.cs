/*
 * Collects free-text feedback. The send button is enabled only while the field has text; sending
 * hands the text to Manager's CreaInput coroutine and shows a thank-you object, and closing hides
 * that object again.
 */
using UnityEngine;
using TMPro;
using UnityEngine.Networking;

public class MenuSuggestion : MenuInterfaccia
{
	public TMP_InputField inputField;
	public Bottone bottoneInvia;
	public StringaTradotta stringaRingraziamento;
	public GameObject ringraziamento;

	private void OnEnable()
	{
		ValidaInputField();
		inputField.text = "";
	}

	/// <summary>
	/// Returns without touching the button when no AudioManager exists, so the button then keeps
	/// its last state.
	/// </summary>
	public void ValidaInputField()
	{
		if (AudioManager.Instance == null)
		{
			return;
		}
		if (inputField.text == null || inputField.text == "")
		{
			AudioManager.Instance.InterfaceSound(Suoni.Locked);
			inputField.placeholder.GetComponent<Traduzione_UI>().ForceSet(stringaRingraziamento, true);
			bottoneInvia.Disattiva();
		}
		else
		{
			AudioManager.Instance.InterfaceSound(Suoni.Unlock);
			bottoneInvia.Attiva();
		}
	}

	public void Invia()
	{
		if (AudioManager.Instance != null)
		{
			AudioManager.Instance.InterfaceSound(Suoni.UI_GreenNotification);
		}

		ringraziamento.SetActive(true);
		if (Manager.Instance != null)
		{
			// Started on Manager rather than on this menu, so the coroutine keeps running if this
			// menu is deactivated.
			Manager.Instance.StartCoroutine(Manager.Instance.CreaInput(inputField.text));
		}
	}

	public override void Chiudi()
	{
		base.Chiudi();
		ringraziamento.SetActive(false);
	}


}
