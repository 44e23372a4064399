/*
 * Tints a set of sprites and line renderers with a red or blue team colour, either at Start for a
 * preset Giocatore or on request. Lampeggia flashes the whole object between a colour and white
 * with LeanTween. Reset, which Unity calls when the component is added or reset in the editor,
 * fills the lists from the children.
 */
using UnityEngine;

public class PartiDaColorare : MonoBehaviour
{
	[Header("Inspector:")]
	[Header(" ")]
	public Color coloreRosso;
	public Color coloreBlu;
	public bool onStart;
	[EnableIf("onStart")] public Giocatore giocatore;
	[Header(" ")]
	public SpriteRenderer[] listaSprite;
	public LineRenderer[] listaLineRenderer;

	[ButtonInspector("ColoraRosso", "bool", "false")] [SerializeField] private bool inspector_bottone_17;
	[ButtonInspector("ColoraBlu", "bool", "false")] [SerializeField] private bool inspector_bottone_18;

	void Start()
	{
		if (onStart)
		{
			Colora(giocatore);
		}
	}

	public void ColoraRosso()
	{
		Colora(Giocatore.Rosso);
	}
	public void ColoraBlu()
	{
		Colora(Giocatore.Blu);
	}
	public void Colora(Giocatore giocatore)
	{
		if (listaSprite.Length > 0)
		{
			foreach (SpriteRenderer sp in listaSprite)
			{
				// Any value other than Rosso gets coloreBlu.
				sp.color = giocatore == Giocatore.Rosso ? coloreRosso : coloreBlu;
			}
		}
		if (listaLineRenderer.Length > 0)
		{
			foreach (LineRenderer line in listaLineRenderer)
			{
				// Both ends get the same colour, so each line has one flat colour.
				line.startColor = giocatore == Giocatore.Rosso ? coloreRosso : coloreBlu;
				line.endColor = giocatore == Giocatore.Rosso ? coloreRosso : coloreBlu;
			}
		}
	}

	public void Lampeggia()
	{
		Lampeggia(ColoriStatici.GrigioClassico);
	}
	/// <summary>
	/// With the default 0.2 s each step lasts 0.02 s. The colour starts at 0 and is tweened again
	/// at 0.06, 0.10 and 0.14; white starts at 0.04, 0.08, 0.12 and 0.16, so the flash ends white
	/// at about 0.18 s. The tweens act on the GameObject, not on the lists above.
	/// </summary>
	public void Lampeggia(Color coloreLampeggio, float durataLampeggio = .2f)
	{
		int lampeggio = 10;
		float durata = durataLampeggio / lampeggio;
		LeanTween.color(gameObject, coloreLampeggio, durata);
		for (int i = 2; i < lampeggio-2; i += 2)
		{
			LeanTween.color(gameObject, Color.white, durata).setDelay(i*durata);
			LeanTween.color(gameObject, coloreLampeggio, durata).setDelay((i+1)*durata);
		}
		LeanTween.color(gameObject, Color.white, durata).setDelay((lampeggio-2) * durata);
	}

	private void Reset()
	{
		listaSprite = GetComponentsInChildren<SpriteRenderer>();
		if (listaSprite.Length > 0)
		{
			// Only the red colour is taken from the first child sprite; coloreBlu keeps its value.
			coloreRosso = Fisso.CsScambiaColori.ColoreClassicoDaSprite(listaSprite[0].sprite);
			onStart = true;
			giocatore = Giocatore.Rosso;
		}
		listaLineRenderer = GetComponentsInChildren<LineRenderer>();
	}
}
