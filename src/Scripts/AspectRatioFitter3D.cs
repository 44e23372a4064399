/*
 * Resizes a sprite so it covers the full view of an orthographic camera. This runs once at Start,
 * on every frame, or whenever Regola is called directly. Both telecamera and
 * quadratoDaTenereNellaVista must be assigned before Regola runs.
 */
using UnityEngine;

public class AspectRatioFitter3D : MonoBehaviour
{
    [Header("Solo Start")]
    public bool onStart = false;
    [Header("Usa l'update")]
    public bool onUpdate = false;

    [Space(10)]
    [SerializeField, HeaderStackable, EnableIf(nameof(IsSpriteRendererAssegnato))] private bool inspector_header_17 = false;
    public SpriteRenderer quadratoDaTenereNellaVista;

    [SerializeField, HeaderStackable, EnableIf(nameof(IsTelecameraAssegnata))] private bool inspector_header_11 = false;
    public Camera telecamera;

    private bool IsSpriteRendererAssegnato()
    {
        return quadratoDaTenereNellaVista != null;
    }


    private bool IsTelecameraAssegnata()
    {
        return telecamera != null;
    }

    private void Start()
    {
        if (onStart) Regola();
    }

    private void Update()
    {
        if (onUpdate) Regola();
    }


    /// <summary>
    /// Regolazione dimensione piano
    /// </summary>
    public void Regola()
    {
        // Orthographic size is half the view height: a size of 5 with a 16:9 aspect gives a height
        // of 10 and a width of about 17.78.
        float altezza = 2.0f * telecamera.orthographicSize;
        float larghezza = altezza * telecamera.aspect;

        // X and Y become the view width and height, and Z takes the previous X scale.
        Vector3 vector3 = new Vector3(larghezza, altezza, quadratoDaTenereNellaVista.transform.localScale.x);
        quadratoDaTenereNellaVista.transform.localScale = vector3;
    }

    /// <summary>
    /// An empty telecamera field is filled with Camera.main when one exists.
    /// </summary>
    private void Reset()
    {
        if (telecamera == null)
        {
            if (Camera.main != null) telecamera = Camera.main;
        }
    }
}
