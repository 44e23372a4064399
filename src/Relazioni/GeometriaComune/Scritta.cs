/*
 * Wraps a GameObject that may carry a TextMesh, a TextMeshPro text or a UI Text, looking them up
 * only when none is cached. Reads return the first found in TMP, UI Text, TextMesh order, while
 * writes and font size go to every component present.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class Scritta
{
	[Serializable]
	public class Componenti
	{
		[ReadOnly]
		public TextMesh textMesh;

		[ReadOnly]
		public TMP_Text TMP;

		[ReadOnly]
		public Text text;

		public bool AlmenoUnComponenteOttenuto()
		{
			return textMesh != null || TMP != null || text != null;
		}
	}

	public GameObject gameObject;

	[SerializeField]
	[ButtonInspector]
	private bool inspector_bottone;

	public Scritta.Componenti componenti;

	private bool HasGameObject() { return gameObject != null; }

	public string text { get { return GetText(); } set { SetText(value); } }

	public bool IsInizializzata { get { return componenti != null && componenti.AlmenoUnComponenteOttenuto(); } }

	public string GetText()
	{
		// With no GameObject or none of the three components, the lookup repeats on every call and
		// null is returned.
		if (!IsInizializzata) AggiornaComponenti();
		if (componenti.TMP != null) return componenti.TMP.text;
		if (componenti.text != null) return componenti.text.text;
		if (componenti.textMesh != null) return componenti.textMesh.text;
		return null;
	}

	public void SetText(string testo)
	{
		if (!IsInizializzata) AggiornaComponenti();
		if (componenti.TMP != null) componenti.TMP.text = testo;
		if (componenti.text != null) componenti.text.text = testo;
		if (componenti.textMesh != null) componenti.textMesh.text = testo;
	}

	public void SetSize(int fontSize)
	{
		if (!IsInizializzata) AggiornaComponenti();
		if (componenti.TMP != null) componenti.TMP.fontSize = fontSize;
		if (componenti.text != null) componenti.text.fontSize = fontSize;
		if (componenti.textMesh != null) componenti.textMesh.fontSize = fontSize;
	}

	public void AggiornaComponenti()
	{
		// Creating the holder even without a GameObject lets callers read its fields right after
		// this call without a null reference.
		if (componenti == null) componenti = new Scritta.Componenti();
		if (!HasGameObject()) return;
		// Each field is reassigned, so a component removed since the last lookup becomes null
		// here.
		componenti.textMesh = gameObject.GetComponent<TextMesh>();
		componenti.TMP = gameObject.GetComponent<TMP_Text>();
		componenti.text = gameObject.GetComponent<Text>();
	}
}
