/*
 * Draws a line between the zampa and dito transforms and colours the rampino by what controls it.
 * It is white while a human touch has not ended or a CPU touch has its cursor present, a fixed
 * blue once the human touch has ended, and its starting sprite colour otherwise.
 * ControllerRubasoldi binds and unbinds touches through AssegnaTocco, the CPU overload clears any
 * human touch when it binds, and disabling the object unbinds both.
 */
namespace CalveNor.TalviDex.Rubasoldi
{
    using UnityEngine;

    public class RampinoRubasoldi : MonoBehaviour
    {
        public LineRenderer linea;

        public Transform zampa;
        public Transform dito;

        public SpriteRenderer zampaSpriteRenderer;
        public SpriteRenderer ditoSpriteRenderer;

        [System.NonSerialized] public Tocco toccoAssociato;
        public Trascinabile.ToccoCPU toccoCPUAssociato;

        private Color coloreRosso;
        private Color coloreBlu;

        public void Start()
        {
            // The colour the zampa sprite has when Start runs is the one restored whenever no
            // touch is bound.
            coloreRosso = zampaSpriteRenderer.color;
            // RGB 48, 174, 213 on a 0–255 scale, divided to fit Unity's 0–1 channels.
            coloreBlu = new Color(48f / 255f, 174f / 255f, 213f / 255f);
        }

        public void AssegnaTocco(Tocco toccoAssociato)
        {
            if (toccoAssociato == null)
            {
                this.toccoAssociato = null;
                this.Colora();
                return;
            }

            // Binding the same touch again keeps the field but still recolours, so a change of
            // touch phase shows up.
            if (this.toccoAssociato != toccoAssociato)
            {
                this.toccoAssociato = toccoAssociato;
            }

            // Colora il rampino in base allo stato del tocco
            Colora();
        }

        public void AssegnaTocco(Trascinabile.ToccoCPU toccoAssociato)
        {
            if (toccoAssociato == null)
            {
                this.toccoCPUAssociato = null;
                this.Colora();
                return;
            }

            // A CPU touch binds only if its parent carries a Trascinabile; otherwise nothing
            // changes, not even the colour. Clearing toccoAssociato lets Colora read the CPU
            // state, since a human touch takes precedence there.
            if (toccoAssociato.transform.parent.GetComponent<Trascinabile>())
            {
                this.toccoCPUAssociato = toccoAssociato;
                this.toccoAssociato = null;
                this.Colora();
            }
        }

        public void OnDisable()
        {
            if (toccoCPUAssociato)
            {
                AssegnaTocco((Trascinabile.ToccoCPU)null);
            }

            if (toccoAssociato != null)
            {
                AssegnaTocco((Tocco)null);
            }
        }

        private void Update()
        {
            // Both ends are drawn 0.3 units above their transforms; after a win the line and both
            // transforms are hidden instead.
            if (!Controller.Instance.vinto)
            {
                this.linea.SetPosition(0, this.zampa.position + new Vector3(0f, 0.3f, 0f));
                this.linea.SetPosition(1, this.dito.position + new Vector3(0f, 0.3f, 0f));
            }
            else
            {
                linea.enabled = false;
                zampa.gameObject.SetActive(false);
                dito.gameObject.SetActive(false);
            }
        }

        public void Colora()
        {
            // A bound human touch decides the colour before any CPU touch is looked at.
            if (toccoAssociato != null)
            {
                if (toccoAssociato.fase != TouchPhase.Ended)
                {
                    this.Pittura(Color.white);
                }
                else
                {
                    this.Pittura(coloreBlu);
                }
            }
            else if (toccoCPUAssociato && toccoCPUAssociato.presenzaCursore)
            {
                this.Pittura(Color.white);
            }
            else
            {
                this.Pittura(coloreRosso);
            }
        }

        private void Pittura(Color colore)
        {
            this.zampaSpriteRenderer.color = colore;
            this.ditoSpriteRenderer.color = colore;
            // Reading material gives this LineRenderer its own material instance, so recolouring
            // one rampino leaves the others unchanged.
            this.linea.material.color = colore;
        }

        /// <summary>
        /// Only moves the transforms; Update redraws the line from them on the next frame.
        /// </summary>
        public void SetPosizioni(Vector3 posizioneDito, Vector3 posizioneZampa)
        {
            dito.position = posizioneDito;
            zampa.position = posizioneZampa;
        }
    }
}
