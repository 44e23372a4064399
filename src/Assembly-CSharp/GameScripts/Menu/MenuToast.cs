/*
 * Shows a short message on child 0 and hides it after two seconds of real time, which
 * Time.timeScale does not affect.
 */
using System.Collections;
using TMPro;
using UnityEngine;

public class MenuToast : MenuInterfaccia
{
	public TMP_Text toastText;
	internal void Open(StringaTradotta message)
	{
		toastText.text = message.name;
		transform.GetChild(0).gameObject.SetActive(true);
		StartCoroutine(CloseLaterCo());
	}
	/// <summary>
	/// Each Open starts its own timer, so a second toast shown within two seconds is hidden when
	/// the first timer ends.
	/// </summary>
	internal void Open(string message)
	{
		toastText.text = message;
		transform.GetChild(0).gameObject.SetActive(true);
		StartCoroutine(CloseLaterCo());
	}
	private IEnumerator CloseLaterCo()
	{
		yield return new WaitForSecondsRealtime(2f);

		transform.GetChild(0).gameObject.SetActive(false);
	}

	private void OnDisable()
	{
		StopCoroutine(CloseLaterCo());
	}
}
