/*
 * Applies a shared alpha or color to the SpriteRenderers under this object, and can take and
 * restore a snapshot of their colors. PrendiChildren fills the renderer array, and
 * ImpostaValoriIniziali copies each renderer's color into a parallel array.
 * ReimpostaValoriIniziali writes those colors back by index. Reset runs the first two when the
 * component is added or reset in the editor.
 */
using UnityEngine;

[ExecuteInEditMode]
public class SpriteGroup : MonoBehaviour
{
	public void PrendiChildren()
	{
		this.listaSpriteRenderer = base.GetComponentsInChildren<SpriteRenderer>();
	}

	public void ImpostaValoriIniziali()
	{
		this.coloriIniziali = new Color[this.listaSpriteRenderer.Length];
		for (int i = 0; i < this.listaSpriteRenderer.Length; i++)
		{
			this.coloriIniziali[i] = this.listaSpriteRenderer[i].color;
		}
	}

	/// <summary>
	/// Colors are matched to renderers by index, so take a new snapshot after each PrendiChildren.
	/// A destroyed renderer ends the restore at that point, and later renderers keep their current
	/// colors.
	/// </summary>
	public void ReimpostaValoriIniziali()
	{
		if (this.coloriIniziali != null)
		{
			for (int i = 0; i < this.coloriIniziali.Length; i++)
			{
				if (this.listaSpriteRenderer[i] == null)
				{
					return;
				}
				this.listaSpriteRenderer[i].color = this.coloriIniziali[i];
			}
		}
	}

	public void SetAlfa(float alfa)
	{
		this.alfa = alfa;
		this.SetAlfaEditor();
	}

	public void SetColore(Color colore)
	{
		this.colore = colore;
		this.SetColoreEditor();
	}

	private void SetAlfaEditor()
	{
		if (this.listaSpriteRenderer == null)
		{
			return;
		}
		for (int i = 0; i < this.listaSpriteRenderer.Length; i++)
		{
			if (this.listaSpriteRenderer[i] != null)
			{
				// Only alpha changes; each renderer keeps its own RGB.
				Color color = this.listaSpriteRenderer[i].color;
				color.a = this.alfa;
				this.listaSpriteRenderer[i].color = color;
			}
		}
	}

	private void SetColoreEditor()
	{
		if (this.listaSpriteRenderer == null)
		{
			return;
		}
		for (int i = 0; i < this.listaSpriteRenderer.Length; i++)
		{
			if (this.listaSpriteRenderer[i] != null)
			{
				// RGB comes from colore, but alpha comes from the stored alfa rather than from
				// colore.a.
				this.listaSpriteRenderer[i].color = new Color(this.colore.r, this.colore.g, this.colore.b, this.alfa);
			}
		}
	}

	private void Reset()
	{
		this.PrendiChildren();
		this.ImpostaValoriIniziali();
	}

	[OnValueChanged("SetAlfaEditor")]
	[RangeStackable(0f, 1f)]
	public float alfa = 1f;

	[OnValueChanged("SetColoreEditor")]
	public Color colore = Color.white;

	[Tooltip("Il colore a cui il gruppo torna")]
	public Color colorePartenza = Color.white;

	[ReadOnly]
	public SpriteRenderer[] listaSpriteRenderer;

	[ReadOnly]
	public Color[] coloriIniziali;

	[SerializeField]
	[ButtonInspector("PrendiChildren", "")]
	private bool inspector_bottone_19;

	[ButtonInspector("ImpostaValoriIniziali", "")]
	[SerializeField]
	private bool inspector_bottone_191;

	[SerializeField]
	[ButtonInspector("ReimpostaValoriIniziali", "")]
	private bool inspector_bottone_192;
}
