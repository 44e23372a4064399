/*
 * Places the GameObject on a screen edge or corner by converting a screen point to world space
 * through the given camera, once in Awake and/or every frame. It also runs in edit mode so the
 * placement shows in the editor, and the callback receives the transform after each placement.
 */
using UnityEngine;
using UnityEngine.Events;

[ExecuteInEditMode]
public class AncoraAiBordi : MonoBehaviour {

    public Camera telecamera;

	[Header("Invoca solo una volta, la prima volta che viene abilitato"), Space]
	public bool onStart;
	[Tooltip("Viene invocato sia in Start sia in Update dopo che viene posizionato")]
    public UnityEventTransform callbackPosizionato;

    [Header("Invoca ad ogni Update per posizionare il gameObject ad ogni frame")]
    public bool onUpdate;

    [Header("Bordi a cui ancorare il gameObject")]
    [Label] public bool up;
    [Label] public bool down;
    [Label] public bool right;
    [Label] public bool left;

    [Header("Offset da aggiungere alla posizione del gameObject")]
    public Vector3 offset;

   

	private void Awake() {
        if (onStart)
            Posiziona();
	}

	private void Update() {
        if(onUpdate)
            Posiziona();
	}

    public void Posiziona() {
        // Starts at the screen centre; each enabled flag moves one axis to an edge. Down overrides
        // up and left overrides right, since they are checked later. For example, on 1080x1920
        // with up and left the point is (0, 1920).
        Vector3 posizioneSuSchermo = new Vector3(Screen.width * 0.5f, Screen.height * 0.5f);

        if (this.up)
            posizioneSuSchermo.y = Screen.height;
        if (this.down)
            posizioneSuSchermo.y = 0;

        if (this.right)
            posizioneSuSchermo.x = Screen.width;
        if (this.left)
            posizioneSuSchermo.x = 0;

        Vector3 posizioneInModo = telecamera.ScreenToWorldPoint(posizioneSuSchermo);
        posizioneInModo.z = 0;
        transform.position = posizioneInModo + offset;

        callbackPosizionato.Invoke(transform);
    }

    private void Reset() {
        up = down = right = left = false;
        offset = Vector3.zero;
    }
}
