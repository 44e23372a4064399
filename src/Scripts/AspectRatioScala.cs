using UnityEngine;


/// <summary>
/// Scala la camera mantenendo l'aspect ratio impostato su una data larghezza e altezza
/// </summary>
public class AspectRatioScala : MonoBehaviour
{
    [Header("Solo Start")]
    public bool attivo = false;
    [Header("Rapporto quadrato 1280x1280")]
    public bool rapportoQuadrato = false;

    public float distanzaDaNearClipPlane = -1;

    public Camera telecamera;

    #region VariabiliPrivate
    private float scalaIniziale;

    private float oldAspectRatio = 0;
    private float aspectRatio;

    private float fov;

    private float oldFov = 0;

    private float oldDistanzaDaNearClipPlane = -1;

    private float nearPlane;

    private float altezza;
    private float larghezza;

    private Plane[] pianiTelecamera = new Plane[6];
    #endregion

    private void Start() {
        Scala();
    }

    /// <summary>
    /// Scalo qual'ora ce ne fosse la necessita
    /// </summary>
    public void Scala() {
        //Calcolo aspect ratio
        aspectRatio = 0;
        oldAspectRatio = 0;

        if (rapportoQuadrato)
            aspectRatio = 1280.0f / 1280.0f;
        else
            aspectRatio = (float)Screen.width / Screen.height;

        Aggiorna();
    }

    /// <summary>
    /// Riscalatura dell'oggetto telecamera
    /// </summary>
    private void LateUpdate() {
        if (attivo) {
            Aggiorna();
        }
    }


    /// <summary>
    /// Aggiornamento dello scale della telecamera in base al rapporto d'aspetto calcolato.
    /// </summary>
    private void Aggiorna() {
        GeometryUtility.CalculateFrustumPlanes(telecamera, pianiTelecamera);
        // While the previous ratio is 0 or equals the current one, the factor is 1 and this is
        // just the camera's vertical field of view.
        fov = (Mathf.Atan(Mathf.Tan((telecamera).fieldOfView * Mathf.Deg2Rad * 0.5f) * (oldAspectRatio != 0 ? oldAspectRatio : aspectRatio) / aspectRatio) * 2.0f) * Mathf.Rad2Deg;

        if (oldAspectRatio != aspectRatio || oldFov != fov ||
            oldDistanzaDaNearClipPlane != distanzaDaNearClipPlane) {
            // The field's distance is used only when it has changed since it was last applied.
            // Both start at -1, so by default the camera's near plane is used.
            if (distanzaDaNearClipPlane != oldDistanzaDaNearClipPlane) {
                oldDistanzaDaNearClipPlane = distanzaDaNearClipPlane;
                nearPlane = distanzaDaNearClipPlane;
            }
            else
                nearPlane = pianiTelecamera[4].distance;

            // Example: fov 60 and distance 0.4 give a height of 0.462; with aspect 16/9 the width
            // is 0.821.
            altezza = 2.0f * nearPlane * Mathf.Tan(fov * Mathf.Deg2Rad * 0.5f);
            larghezza = altezza * aspectRatio;
            // The scale is a tenth of the frustum size, so the mesh must be 10 units per side to
            // fill it.
            transform.localScale = new Vector3(larghezza / 10.0f, altezza / 10.0f, 1.0f);

            oldAspectRatio = aspectRatio;
            oldFov = fov;
        }
    }

    /// <summary>
    /// Al reset mi prendo il near plane
    /// </summary>
    private void Reset() {
        if (telecamera == null) {
            if (Camera.main != null) telecamera = Camera.main;
        }
        // The default distance is just past the near clip plane, so the object is not clipped.
        if (telecamera != null) distanzaDaNearClipPlane = telecamera.nearClipPlane + 0.1f;
    }
}
