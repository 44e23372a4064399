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

		public bool AlmenoUnComponenteOttenuto() { return default(bool); }
	}

	public GameObject gameObject;

	[SerializeField]
	[ButtonInspector]
	private bool inspector_bottone;

	public Scritta.Componenti componenti;

	private bool HasGameObject() { return default(bool); }

	public string text { get; set; }

	public bool IsInizializzata { get; }

	public string GetText() { return null; }

	public void SetText(string testo) { }

	public void SetSize(int fontSize) { }

	public void AggiornaComponenti() { }
}
