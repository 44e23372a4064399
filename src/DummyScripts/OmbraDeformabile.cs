/*
 * Keeps a shadow under a target at world height coordinataY, optionally scaling it on X and Z and
 * sliding it horizontally by the target's height, and sorts it just behind the target's sprite.
 * ImpostaTarget links the pair: a child "Ombra" of this object makes this object the target, else
 * the shadow is found under target or instantiated there from Resources. With ExecuteAlways,
 * LateUpdate also runs in the editor.
 */
using UnityEngine;

[ExecuteAlways]
public class OmbraDeformabile : MonoBehaviour
{
    [System.Serializable]
    public class ImpostazioniScala
    {
        // Fields
        public float coordinataInBasso; // 0x10
        public float scalaInBasso; // 0x14
        public float coordinataInAlto; // 0x18
        public float scalaInAlto; // 0x1C
    }

    [System.Serializable]
    public class ImpostazioniAllontanamento
    {
        // Fields
        public float coordinataInBasso; // 0x10
        public float coordinataInAlto; // 0x14
        public float fattoreAllontamento; // 0x18
    }

    // Fields
    [Header("Impostazioni")]
    public float coordinataY; // 0x18
    public Vector3 offset; // 0x1C
    [Space]
    public bool scalaInBaseAdAltezza; // 0x28
    [EnableIf("scalaInBaseAdAltezza")]
    public OmbraDeformabile.ImpostazioniScala impostazioniScala; // 0x30
    [Space]
    public bool allontanaInBaseAdAltezza; // 0x38
    [EnableIf("allontanaInBaseAdAltezza")]
    public OmbraDeformabile.ImpostazioniAllontanamento impostazioniAllontanamento; // 0x40
    [Header("Riferimenti")]
	[OnValueChanged("ImpostaTarget")]
    public Transform target; // 0x48
    public Transform ombra; // 0x50
    public MeshRenderer ombraMesh; // 0x58

    // RVA: 0x89BAD4 Offset: 0x89BAD4 VA: 0x89BAD4
    private void LateUpdate() {

		// Retries the lookup or creation each frame while no shadow is linked, so a failed load
		// only makes the method return early below.
		if (!ombra) ImpostaTarget();
		if (!target || !ombra) return;

        // Adatto l'altezza dell'ombra
        Vector3 posizione = ombra.position;
        posizione.y = coordinataY;
        ombra.position = posizione;

        Vector3 target_posizione = target.position;
        // Offset is read in the shadow's local space, after the height is pinned but before this
        // frame's scale and shift change that space.
        Vector3 ombra_posizione = ombra.TransformPoint(offset);

        // Scala
        if (scalaInBaseAdAltezza)
        {
            Vector3 scala = Vector3.one;

            float distanzaY = target_posizione.y - impostazioniScala.coordinataInBasso;

            // Example: with the Reset range -2.15 to 0.99 and the target at y -0.58, percentuale
            // is 1.57 / 3.14 = 0.5, so scalaInBasso 1 and scalaInAlto 0.5 give 0.75; Mathf.Lerp
            // clamps it, so heights outside the range keep the end values.
            float percentuale = distanzaY / (impostazioniScala.coordinataInAlto - impostazioniScala.coordinataInBasso);

            float x = Mathf.Lerp(impostazioniScala.scalaInBasso, impostazioniScala.scalaInAlto, percentuale);

            scala.x = x; scala.z = x;

            ombra.localScale=scala;
        }

        // Traslazione
        if (allontanaInBaseAdAltezza)
        {
            Vector3 target_ombra_distanzaXZ = target_posizione - ombra_posizione;
            target_ombra_distanzaXZ.y = 0;

            Vector3 direzione = target_ombra_distanzaXZ.normalized;

            float distanzaX = Mathf.Abs(target_posizione.x - ombra_posizione.x);
            float distanzaZ = Mathf.Abs(target_posizione.z - ombra_posizione.z);

            // The larger of the X and Z gaps is used, not the straight-line distance; a zero XZ
            // gap gives a zero direction and no shift.
            float distanza = distanzaX > distanzaZ ? distanzaX : distanzaZ;

            float percentuale = Mathf.Clamp01((target_posizione.y - impostazioniAllontanamento.coordinataInBasso) / (impostazioniAllontanamento.coordinataInAlto - impostazioniAllontanamento.coordinataInBasso));

            // Example: gaps 0.4 and 0.1 give 0.4; at y -0.58 with the Reset range the clamped
            // share is 0.5, so with factor 0.5 the shadow moves 0.1 toward the target.
            Vector3 offset = direzione * (distanza * percentuale * impostazioniAllontanamento.fattoreAllontamento);

            ombra.localPosition = new Vector3(offset.x, ombra.localPosition.y, offset.z);
        }

        // Sorting
        ombraMesh.sortingLayerID = target.GetComponentInChildren<SpriteRenderer>().sortingLayerID;
        ombraMesh.sortingOrder = target.GetComponentInChildren<SpriteRenderer>().sortingOrder - 1;
    }

    // RVA: 0x89BE30 Offset: 0x89BE30 VA: 0x89BE30
    private void Reset() {

		// Links the shadow before the defaults; both height effects start off, and scalaInBasso
		// and scalaInAlto stay 0 in the new settings object.
		ImpostaTarget();

        // Setto la coordinata Y
        coordinataY = -2.15f;

        offset = new Vector3(0, -0.99f, -0.01f);

        // Scala
        scalaInBaseAdAltezza = false;
        impostazioniScala = new ImpostazioniScala();
        impostazioniScala.coordinataInBasso = -2.15f;
        impostazioniScala.coordinataInAlto = 0.99f;

        // Allontanamento
        allontanaInBaseAdAltezza = false;
        impostazioniAllontanamento = new ImpostazioniAllontanamento();
        impostazioniAllontanamento.coordinataInBasso = -2.15f;
        impostazioniAllontanamento.coordinataInAlto = 0.99f;
        impostazioniAllontanamento.fattoreAllontamento = 0.5f;
    }

    // RVA: 0x89C084 Offset: 0x89C084 VA: 0x89C084
	private void ImpostaTarget() {

		// Ricerco l'ombra
		Transform o = transform.Find("Ombra");

		if (o != null)
		{
			ombra = o;

			// The shadow was found under this object, so its parent, this transform, becomes the
			// target.
			target = ombra.parent;
		}
		else if (target)
		{
			o = target.Find("Ombra");

			if (o == null)
			{
				string path = "Prefabs/PF_Ombra";
				UnityEngine.Object ombraPrefab = Resources.Load(path, typeof(GameObject));

				string nome;
				PG p;
				if (target.TryGetComponent(out p))
				{
					// The sprite name comes from the PG component, or else from the Pietra
					// component's tipoPietra turned to text.
					if (p.IsNemico())	nome = "t_ogre";
					else 				nome = "t_salt";
				}
				else
				{
					nome = target.GetComponent<Pietra>().tipoPietra+"";
				}

				if (ombraPrefab)
				{
					GameObject objOmbra = (GameObject)Instantiate(ombraPrefab, target.position, Quaternion.identity, target);
					objOmbra.name = "Ombra";

					o = objOmbra.transform;
					
					objOmbra.transform.Find("ombra").GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Sprites/ombre/"+nome);
				}
			}

			// If the prefab failed to load, o is still null and ombra is cleared.
			ombra = o;
		}

		// Setto la mesh dell'ombra
		if (ombra) ombraMesh = ombra.GetComponentInChildren<MeshRenderer>();
	}
}
