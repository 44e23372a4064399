/*
 * Stretches a sprite along its local up axis so it spans from one or two constraint transforms. It
 * does this once in Start or every frame, including in the editor, since the class runs in edit
 * mode.
 */
using UnityEngine;

[ExecuteInEditMode]
public class SpriteStretcher : MonoBehaviour
{
	private void Start()
	{
		this.spriteRenderer = base.GetComponent<SpriteRenderer>();
		if (this.onStart)
		{
			this.Allunga();
		}
	}

	public void Update()
	{
		if (this.onUpdate)
		{
			this.Allunga();
		}
	}

	/// <summary>
	/// Allunga lo sprite (sul suo asse verticale) tra i due vincoli; con un solo vincolo lo allunga dalla sua posizione al vincolo.
	/// </summary>
	public void Allunga()
	{
		Vector3 puntoA = (this.vincoloA != null) ? this.vincoloA.position : base.transform.position;
		Vector3 puntoB = (this.vincoloB != null) ? this.vincoloB.position : base.transform.position;
		if (this.vincoloA != null && this.vincoloB != null)
		{
			base.transform.position = (puntoA + puntoB) * 0.5f;
		}
		Vector3 direzione = puntoB - puntoA;
		// With a single constraint, the direction points from that constraint to this object. Only
		// A gives self minus A, and only B gives minus (B minus self).
		if (this.vincoloA == null)
		{
			direzione = -direzione;
		}
		// Subtracting 90 degrees aims the sprite's up axis, not its right axis, along the
		// direction.
		base.transform.rotation = Quaternion.Euler(0f, 0f, Mathf.Atan2(direzione.y, direzione.x) * Mathf.Rad2Deg - 90f);
		float altezzaSprite = (this.spriteRenderer != null && this.spriteRenderer.sprite != null) ? this.spriteRenderer.sprite.bounds.size.y : 1f;
		Vector3 scala = base.transform.localScale;
		// Example: distance 4, offset 0, a sprite 2 units tall and modificatoreScala 1 give a y
		// scale of 2.
		scala.y = (direzione.magnitude + this.offset) / altezzaSprite * this.modificatoreScala;
		base.transform.localScale = scala;
	}

	private void Reset()
	{
		this.spriteRenderer = base.GetComponent<SpriteRenderer>();
		this.modificatoreScala = 1f;
	}

	[Header("Opzioni")]
	public bool onStart;

	public bool onUpdate;

	[Header("Amplifica la scalatura verticale/orrizontale.")]
	public float modificatoreScala;

	public float offset;

	[Header("Vincolo (specificare almeno uno dei due)")]
	[Space(15f)]
	public Transform vincoloA;

	public Transform vincoloB;

	[Space(15f)]
	[ReadOnly]
	[SerializeField]
	private SpriteRenderer spriteRenderer;
}
