/*
 * Keeps its GameObject's position inside optional per-axis bounds. While isAttivo is set, Limita
 * reads the position through the Posizione extension, clamps each enabled axis to its maximum and
 * then to its minimum, and writes the result back. Update runs the clamp on every frame, and
 * FixedUpdate or LateUpdate add a further pass when tipoUpdate names that loop.
 */
using UnityEngine;

public class LimitaPosizione : MonoBehaviour
{
    [Tooltip("true inizia in Play Mode")]
    public bool isAttivo;

    [Header ("Avanzato")]
    public TipoUpdate tipoUpdate;
    
    [Space]
    [ToggleSinistra][Tooltip("False: muro invisibile al Massimo X, True: muro invisibile \n al massimo X e Muro invisibile al minimo X")]
    public bool limitaMassimaX;
    [EnableIf("limitaMassimaX"), Indent]
    public float limiteMassimoX;
    [ToggleSinistra][Tooltip("True: muro invisibile al minimo X")]
    public bool limitaMinimaX;
    [Indent, EnableIf("limitaMinimaX")]
    public float limiteMinimoX;
    
    [Space]
    [ToggleSinistra][Tooltip("False: muro invisibile al Massimo Y, True: muro invisibile \n al massimo Y e Muro invisibile al minimo Y")]
    public bool limitaMassimaY;
    [EnableIf("limitaMassimaY"), Indent]
    public float limiteMassimoY;
    [ToggleSinistra][Tooltip("True: muro invisibile al minimo Y")]
    public bool limitaMinimaY;
    [Indent, EnableIf("limitaMinimaY")]
    public float limiteMinimoY;
    
    [Space]
    [ToggleSinistra][Tooltip("False: muro invisibile al Massimo Z, True: muro invisibile al massimo Z e Muro invisibile al minimo Z")]
    public bool limitaMassimaZ;
    [EnableIf("limitaMassimaZ"), Indent]
    public float limiteMassimoZ;
    [ToggleSinistra][Tooltip("True: muro invisibile al minimo Z")]
    public bool limitaMinimaZ;
    [Indent, EnableIf("limitaMinimaZ")]
    public float limiteMinimoZ;

    /// <summary>
    /// Filled by Start and by Reset, and Limita reads the position through it, so one of them must
    /// have run first.
    /// </summary>
    private Transform myTransform;

    #region Unity Methods

    // Use this for initialization
    private void Start()
    {
        myTransform = GetComponent<Transform>();
    }

    // Update is called once per frame
    private void Update()
    {
        // Runs on every frame while active, whatever tipoUpdate is; the FixedUpdate and LateUpdate
        // passes are added on top of this one.
        if (isAttivo)
        {
            Limita();
        }
    }

    private void FixedUpdate()
    {
        if (isAttivo && tipoUpdate == TipoUpdate.FixedUpdate)
        {
            Limita();
        }
    }

    // Update is called once per frame after Update
    private void LateUpdate()
    {
        if (isAttivo && tipoUpdate == TipoUpdate.LateUpdate)
        {
            Limita();
        }
    }

    #endregion

    #region Methods

    public void Limita()
    {
        // The same flag goes to both the read here and the write at the end, so both use the same
        // mode of Posizione.
        Vector3 posizione = myTransform.Posizione(tipoUpdate != 0);

        if (limitaMassimaX && posizione.x > limiteMassimoX)
        {
            posizione.x = limiteMassimoX;
        }
        // The minimum is applied after the maximum, so when the minimum is larger it wins: with
        // max 5 and min 8, an x of 6 becomes 5 and then 8.
        if (limitaMinimaX && posizione.x < limiteMinimoX)
        {
            posizione.x = limiteMinimoX;
        }
        if (limitaMassimaY && posizione.y > limiteMassimoY)
        {
            posizione.y = limiteMassimoY;
        }
        if (limitaMinimaY && posizione.y < limiteMinimoY)
        {
            posizione.y = limiteMinimoY;
        }

        if (limitaMassimaZ && posizione.z > limiteMassimoZ)
        {
            posizione.z = limiteMassimoZ;
        }
        if (limitaMinimaZ && posizione.z < limiteMinimoZ)
        {
            posizione.z = limiteMinimoZ;
        }

        // Axes that are not clamped are written back with the values just read, so they do not
        // change.
        transform.Posizione(tipoUpdate != 0, posizione);
    }

    private void Reset()
    {
        myTransform = GetComponent<Transform>();
    }
    #endregion
}
