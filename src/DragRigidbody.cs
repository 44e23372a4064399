/*
 * Lets touches grab the rigidbody under the finger and drag it by setting its velocity. On a
 * press, a ray cast from the camera through the touch point tests both 2D and 3D physics, and a
 * hit adds a record tied to that touch to listaOggettiPresi. While the touch is held, each tied
 * body gets the velocity that moves it by the finger's screen travel since the press. On release
 * the record is dropped and the body keeps its last velocity. numeroOggettiPresi counts the
 * records and, with tocchiMassimi, limits how many can be held.
 */
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(Touchable))]
public class DragRigidbody : MonoBehaviour {
    public float distanzaRaggio = 10.0f;
    public LayerMask layerMask;
    [Tooltip("0 per infiniti")]
    public int tocchiMassimi = 0;
    /// <summary>
    /// Raised and lowered together with adds and removals on listaOggettiPresi, so it matches the
    /// list's count.
    /// </summary>
    [ReadOnly] public int numeroOggettiPresi = 0;
    public Camera telecamera;
    public List<OggettoPreso> listaOggettiPresi;
    private Rigidbody myRigidbody3D;
    private Rigidbody2D myRigidbody2D;
    [ReadOnly] public Touchable scriptTouchable;
    /// <summary>
    /// Backs an inspector button that calls PrendiTelecamera.
    /// </summary>
    [ButtonInspector(nameof(PrendiTelecamera))] [SerializeField] bool inspector_bottone_27;

    private void Start() {
        PrendiTelecamera();
    }

    public void OnPress(Tocco tocco) {
        PrendiOggetto(tocco);
    }

    public void OnKeep(Tocco tocco) {
        if (listaOggettiPresi == null) return;
        foreach (OggettoPreso oggetto in listaOggettiPresi) {
            // Only records bound to this same touch are moved.
            if (oggetto.toccoAssociato != tocco) continue;
            // L'oggetto segue il dito: si sposta sullo schermo quanto il dito dalla presa, alla stessa profondità
            Vector3 spostamentoViewport = new Vector3((tocco.posizione.x - tocco.posizioneIniziale.x) / Screen.width, (tocco.posizione.y - tocco.posizioneIniziale.y) / Screen.height, 0.0f);
            // Example: a finger that moves 192 px on a 1920 px wide screen shifts the target by
            // 0.1 in viewport x.
            Vector3 posizione = telecamera.ViewportToWorldPoint(oggetto.posizioneViewportIniziale + spostamentoViewport);
            // La velocità che lo porta lì al prossimo passo della fisica: quando viene lasciato la mantiene (lancio)
            if (oggetto.is2D) oggetto.rigidbody2DAssociato.velocity = ((Vector2)posizione - oggetto.rigidbody2DAssociato.position) / Time.fixedDeltaTime;
            else oggetto.rigidbodyAssociato.velocity = (posizione - oggetto.rigidbodyAssociato.position) / Time.fixedDeltaTime;
        }
    }

    public void OnRelease(Tocco tocco) {
        LasciaOggetto(tocco);
    }

    private void PrendiOggetto(Tocco tocco) {
        // With tocchiMassimi 2 and two objects held, a third press is ignored.
        if (tocchiMassimi != 0 && numeroOggettiPresi >= tocchiMassimi) return;
        var trovato = PrendiOggettoDaTocco(tocco);
        if (trovato != null) {
            numeroOggettiPresi++;
            listaOggettiPresi.Add(trovato);
        }
    }

    private void LasciaOggetto(Tocco tocco) {
        if (listaOggettiPresi == null || listaOggettiPresi.Count == 0) return;
        // -1 marks that no record was found; only the first record for the touch is removed.
        int perRemove = -1;
        for (int i = 0; i < listaOggettiPresi.Count; i++) {
            if (listaOggettiPresi[i].toccoAssociato == tocco) {
                perRemove = i;
                break;
            }
        }
        if (perRemove > -1) {
            numeroOggettiPresi--;
            listaOggettiPresi.RemoveAt(perRemove);
        }
    }

    private OggettoPreso PrendiOggettoDaTocco(Tocco tocco) {
        OggettoPreso daRestituire = null;
        // daRestituire is still null here, so PrendiRigidbody always runs.
        if (daRestituire == null) daRestituire = PrendiRigidbody(tocco);
        return daRestituire;
    }

    private OggettoPreso PrendiRigidbody(Tocco tocco) {
        // Pixels become viewport units from 0 to 1, e.g. x 960 on a 1920 px screen gives 0.5.
        Vector2 posizioneViewport = new Vector2(tocco.posizione.x / Screen.width, tocco.posizione.y / Screen.height);
        Ray ray = telecamera.ViewportPointToRay(new Vector3(posizioneViewport.x, posizioneViewport.y, 0.0f));
        RaycastHit2D[] hits2D = Physics2D.GetRayIntersectionAll(ray, distanzaRaggio, layerMask.value);
        RaycastHit[] hits3D = Physics.RaycastAll(ray, distanzaRaggio, layerMask.value);
        bool is2D = hits2D != null && hits2D.Length > 0;
        bool is3D = hits3D != null && hits3D.Length > 0;
        if (!is2D && !is3D) return null;
        // When both 2D and 3D hits exist, the first 2D hit is used for both the distance and the
        // body.
        float distanzaDallaTelecamera = is2D ? Vector2.Distance(ray.origin, hits2D[0].point) : Vector3.Distance(ray.origin, hits3D[0].point);
        Component primoOggettoPreso = is2D ? (Component)hits2D[0].rigidbody : hits3D[0].rigidbody;
        // A hit collider with no rigidbody gives no grab.
        if (primoOggettoPreso == null) return null;
        // If both kinds were hit, is2D and is3D are both true but only rigidbody2DAssociato is
        // set, and OnKeep takes the 2D branch.
        return new OggettoPreso {
            toccoAssociato = tocco,
            is2D = is2D,
            is3D = is3D,
            rigidbodyAssociato = is3D ? primoOggettoPreso as Rigidbody : null,
            rigidbody2DAssociato = is2D ? primoOggettoPreso as Rigidbody2D : null,
            distanzaDallaTelecamera = distanzaDallaTelecamera,
            posizioneViewportIniziale = telecamera.WorldToViewportPoint(primoOggettoPreso.transform.position),
            posizioneIniziale = primoOggettoPreso.transform.position
        };
    }

    private void PrendiTelecamera() {
        // Camera.main is null when no enabled camera is tagged MainCamera.
        telecamera = Camera.main;
    }

    [System.Serializable]
    public class OggettoPreso {
        public Tocco toccoAssociato;
        public bool is2D;
        public bool is3D;
        public Rigidbody rigidbodyAssociato;
        public Rigidbody2D rigidbody2DAssociato;
        public float distanzaDallaTelecamera;
        public Vector3 posizioneViewportIniziale;
        public Vector3 posizioneIniziale;
    }
}
