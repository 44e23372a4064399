/*
 * Makes this object follow a target transform every frame, copying world position plus
 * offsetPosizione, local scale and world rotation as chosen by the posizione, scala and rotazione
 * flags. Each attribute can instead be smoothed by its own lerp flag, which takes precedence over
 * the plain copy and works even when the matching copy flag is off. Start caches the own transform
 * and LateUpdate does all the work, so the target is read after ordinary Update movement of that
 * frame.
 */
using UnityEngine;

public class CopiaAttributi : MonoBehaviour {
    [SerializeField]
    [HeaderStackable("INIZIALIZZAZIONE")]
    private bool inspector_header_12;
    public Transform target;
    public Vector3 offsetPosizione;

    [Space(15)]
    [SerializeField]
    [HeaderStackable("ATTRIBUTI DA COPIARE")]
    [Space(15)]
    private bool inspector_header_121;

    public bool posizione;
    public bool scala;
    public bool rotazione;


    [SerializeField]
    [HeaderStackable("LERP MODE")]
    private bool inspector_header_21;
    
    public bool lerpaPosizione;
    public bool lerpaScala;
    public bool lerpaRotazione;



    [SerializeField]
    [HeaderStackable("PARAMETRI LERP MODE", spaceBefore = true, spaceAfter = true)]
    [EnableIf(new string[] { "lerpaPosizione", "lerpaScala", "lerpaRotazione" })]
    private bool inspector_header_26;
    [Tooltip("Permetti velocità indipendente frame rate? Aumentando la velocità del lerp. Il paragone antirealistico è che con il frame rate basso, l'interaction cada a intervalli scolligadi")]
    [EnableIf(new string[] { "lerpaPosizione", "lerpaScala", "velocitaLerpScala"})]
    public bool timeIndipendent;

    [EnableIf(new string[] { "lerpaPosizione" })]
    public float velocitaLerpPosizione;
    [EnableIf(new string[] { "lerpaScala" })]
    public float velocitaLerpScala;
    [EnableIf(new string[] { "lerpaRotazione" })]
    public float velocitaLerpRotazione;
    


    /// <summary>
    /// Cached in Start; Start runs before the first LateUpdate, so it is set whenever LateUpdate
    /// reads it.
    /// </summary>
    private Transform myTransform;

    private float deltaTime;
	
    bool IsLerpAttivo()
    {
        return lerpaPosizione || lerpaScala || lerpaRotazione;
    }
	void Start()
	{
        myTransform = transform;
	}
	
	void LateUpdate () {
		// With no target nothing is touched and the object keeps its last pose.
		if (target != null)
        {
            if (IsLerpAttivo())
            {
                // When timeIndipendent is on the step uses scaled Time.deltaTime, which follows
                // Time.timeScale; otherwise it uses unscaled time and keeps moving while the game
                // is paused.
                deltaTime = (timeIndipendent) ? Time.deltaTime : Time.unscaledDeltaTime;

                
                if (lerpaPosizione)
                {
                    
                    // Covers a fraction of the remaining gap each frame: at deltaTime 0.02 and
                    // speed 5, t is 0.1, so 10% of the distance is closed per frame. Lerp clamps t
                    // to 1, so speed times deltaTime of 1 or more snaps to the target.
                    myTransform.position = Vector3.Lerp(myTransform.position, target.position + offsetPosizione, deltaTime * velocitaLerpPosizione) ;
                }
                else if (posizione)
                {
                    myTransform.position = target.position + offsetPosizione;
                }

                if (lerpaScala)
                {
                    myTransform.localScale = Vector3.Lerp(myTransform.localScale, target.localScale, deltaTime * velocitaLerpScala);
                }
                else if (scala)
                {
                    myTransform.localScale = target.localScale;
                }

                if (lerpaRotazione)
                {
                    myTransform.rotation = Quaternion.Lerp(myTransform.rotation, target.rotation, deltaTime * velocitaLerpRotazione);
                }
                else if (rotazione)
                {
                    myTransform.rotation = target.rotation;
                }

                
            } else
            {

                
                // No lerp flag is on, so each enabled attribute is copied straight.
                if (posizione)
                {
                    myTransform.position = target.position + offsetPosizione;
                }
                if (scala)
                {
                    myTransform.localScale = target.localScale;
                }
                if (rotazione)
                {
                    myTransform.rotation = target.rotation;
                }
                
            }
        
        }
	}
}
