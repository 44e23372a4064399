/*
 * Draws a rope between two points with a LineRenderer, rebuilt every frame. Update moves the end,
 * recomputes length and offset direction through InizializzaCorda, normalizes the length between
 * estensioneMinima and estensioneMassima, and writes risoluzione points computed per index.
 * CreaCorda runs that same Update from an inspector button.
 */
using UnityEngine;

public partial class Corda : MonoBehaviour {
	[Header("Opzioni linear renderer")]
	public int risoluzione;
	public int frequenzaCreste;
	public float ampiezzaMassima;
	public AnimationCurve curvaAmpiezza;

	public float estensioneMassima;
	public float estensioneMinima;
	public bool offsetGuardaTelecamera;

	[EnableIf(new string[] { "offsetGuardaTelecamera"})]
	public Transform telecamera;
	[EnableIf(new string[] { "offsetGuardaTelecamera"})]
	public float angoloRotazione;

	[Header("Riferimenti")]
	public LineRenderer lineRenderer;
    public Transform direzioneCordaTransform;
    public Transform puntoIniziale;
    public Transform puntoFinale;
	[SerializeField][ButtonInspector(nameof(CreaCorda))]private bool inspector_bottone_15;

	private float lunghezzaCorda;
	private float lunghezzaCordaNormalizzata;
	private float ampiezza;

	private Vector3 direzioneOffset;

	void CreaCorda()
	{
		if (lineRenderer == null) lineRenderer = GetComponent<LineRenderer>();
		Update();
    }

	void Start () {
	    if (lineRenderer == null) lineRenderer = GetComponent<LineRenderer>();
		InizializzaCorda();
    }

	void InizializzaCorda()
	{
        
        // Set on every call, so changing risoluzione at runtime resizes the line on the next
        // frame.
        lineRenderer.positionCount = risoluzione;

        Vector3 inizio = puntoIniziale.position;
        Vector3 fine = puntoFinale.position;

		lunghezzaCorda = Vector3.Distance( inizio, fine );

		ampiezza = ampiezzaMassima;
        

        if (offsetGuardaTelecamera)
		{
            direzioneOffset = telecamera.right;

        } else
        {
            direzioneOffset = -direzioneCordaTransform.TransformDirection(Vector3.right);

        }
    }
	
	void Update () {
		MuoviFine();
		InizializzaCorda();


        // Camera mode replaces the direction set in InizializzaCorda: the camera's pitch and roll
        // are kept and its yaw is shifted, so a yaw of 30 with angoloRotazione 90 gives the right
        // vector rotated to a yaw of 120.
        if (offsetGuardaTelecamera)
        {
            Vector3 direzioneDipendeGioco = telecamera.eulerAngles;

            float rotazioneTelecamera_y = telecamera.eulerAngles.y;
            direzioneDipendeGioco.y = rotazioneTelecamera_y + angoloRotazione;
            direzioneOffset = Quaternion.Euler(direzioneDipendeGioco) * Vector3.right;
        }







        lunghezzaCordaNormalizzata = NormalizzaDa01(estensioneMinima, estensioneMassima, lunghezzaCorda);

		for( int i = 0; i < lineRenderer.positionCount; ++i)
		{
			lineRenderer.SetPosition( i, ottieniPuntoFunzioneSenoCorda (i));
		}
	}
}
