using UnityEngine;

[ExecuteInEditMode]
public class SpriteStretcher : MonoBehaviour
{
	private void Start()
	{
	}

	public void Update()
	{
	}

	public void Allunga()
	{
	}

	private void Reset()
	{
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
