/*
 * Sends a dragon, made of a head, a jaw and a chain of body segments, across the scene toward a
 * target point taken from GirandolaRazzi, bobbing up and down on a sine wave as it goes.
 * Inizializza stores the GirandolaRazzi and Spawna colours and builds the dragon; Update reads
 * both and runs every frame. Update pins the first segment to the root and makes each later
 * segment chase the one before it. When the root reaches the target x, the dragon detaches,
 * deactivates and reports DragoScomparso. Ridi opens and then closes the jaw.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;


namespace CalveNor.TalviDex.Fireworks
{
    public partial class DragoCinese : MonoBehaviour
    {
        [Header(@"Giocatore")]
        public Giocatore giocatore;
        /// <summary>
        /// Frequency of the sine bob; movimentoVerticale is its amplitude, added to the target's y.
        /// </summary>
        public float velocitaVerticale;
        public float movimentoVerticale;
        public float differenzaTempoSegmento;
        /// <summary>
        /// Fraction of the remaining gap that each segment closes toward the previous one per
        /// frame, not a fixed spacing.
        /// </summary>
        public float distanzaSegmenti;
        public int numeroSegmenti;
        /// <summary>
        /// Horizontal speed in units per second; it is multiplied by Time.deltaTime.
        /// </summary>
        public float velocitaDrago;

        [Header(@"Rigidbody")]
        public Transform testa;
        public Transform mandibola;

        public SpriteRenderer spriteMandibola;
        public SpriteRenderer spriteTesta;
        public SpriteRenderer orecchioDavanti;
        public SpriteRenderer orecchioDietro;

        public Transform rotazioneTestaInBasso;
        public Transform rotazioneTestaInAlto;
        public Transform prefabSegmentoCorpo;
        public Transform rotazioneMandibolaAperta;
        public Transform rotazioneMandibolaChiusa;

        public AudioClip[] risata;

        /// <summary>
        /// Parallel arrays of length numeroSegmenti, filled by CreaCorpo; Update indexes both.
        /// </summary>
        Transform[] segmentiCorpo;
        SpriteRenderer[] segmentiCorpoSprite;
        GirandolaRazzi girandola;

        [@SerializeField]
        [@EnableInPlayMode]
        [@ButtonInspector(nameof(InizializzaManuale))]
        bool inspector_bottone_36;

        /// <summary>
        /// Blocks a second laugh from starting while one is already running.
        /// </summary>
        bool isRidendo;

        void InizializzaManuale()
        {
            Spawna(giocatore);
        }

        public void Inizializza(GirandolaRazzi girandola)
        {

            this.girandola = girandola;
        }

        /// <summary>
        /// Instantiates every segment at the world origin as a child of this dragon. Each segment
        /// gets its own copy of its material, tinted with the player's colour, so the prefab's
        /// material stays untouched.
        /// </summary>
        void CreaCorpo()
        {
            segmentiCorpo = new Transform[numeroSegmenti];
            segmentiCorpoSprite = new SpriteRenderer[numeroSegmenti];

            for (int i = 0; i < numeroSegmenti; i++)
            {
                Transform segmentocorpo = Instantiate(prefabSegmentoCorpo.gameObject, new Vector3(0f, 0f, 0f), Quaternion.identity, transform).transform;

                segmentocorpo.parent = transform;
                SpriteRenderer pezzoCorpo = segmentocorpo.GetComponent<SpriteRenderer>();


                Material mat = new Material(pezzoCorpo.material);
                mat.SetColor(@"_Color", Controller.Instance.PrendiColoreGiocatore(giocatore));
                pezzoCorpo.material = mat;

                segmentiCorpo[i] = segmentocorpo;
                segmentiCorpoSprite[i] = pezzoCorpo;
            }


        }

        /// <summary>
        /// Order matters: the head is tinted, its z scale is set, the root is reparented under the
        /// tagged object, and only then is the body built.
        /// </summary>
        public void Spawna(Giocatore giocatore)
        {
            this.giocatore = giocatore;

            Colora(Controller.Instance.PrendiColoreGiocatore(giocatore));

            testa.parent = transform;
            mandibola.parent = transform;

            // Only z changes, set to the player value plus one; for example player value 2 gives a
            // z scale of 3.
            mandibola.transform.localScale = new Vector3(mandibola.transform.localScale.x, mandibola.transform.localScale.y, (int)giocatore + 1);
            testa.transform.localScale = new Vector3(testa.transform.localScale.x, testa.transform.localScale.y, (int)giocatore + 1);

            transform.parent = GameObject.FindGameObjectWithTag(FireworksInfo.TAGObjectChinese).transform;


            CreaCorpo();
        }


        void ViaggioCompletato()
        {
            transform.parent = null;
            gameObject.SetActive(false);

        }



        /// <summary>
        /// A single material copy, based on the jaw's material, is shared by the jaw, the head and
        /// both ears.
        /// </summary>
        public void Colora(Color colore)
        {
            Material mat = new Material(spriteMandibola.material);
            mat.SetColor(@"_Color", colore);
            spriteMandibola.material = mat;
            spriteTesta.material = mat;
            orecchioDavanti.material = mat;
            orecchioDietro.material = mat;
        }


        public void Ridi()
        {
            StartCoroutine(RidiCoroutine());
        }

        /// <summary>
        /// Each frame lerps from the current rotation, so the motion eases and closes most of the
        /// gap early. For example, at 1 s t is 0.5 and half of the remaining angle is covered that
        /// frame. The jaw opens for 2 s, pauses for a random 0.25 to 0.6 s, then closes for 2 s.
        /// </summary>
        IEnumerator RidiCoroutine()
        {
            // A call made during a laugh does nothing.
            if (isRidendo)
            {
                yield break;
            }

            isRidendo = true;

            float tempoAttesa = 2f;
            float elapsed = 0f;

            while (elapsed <= tempoAttesa)
            {
                mandibola.rotation = Quaternion.Lerp(mandibola.rotation, rotazioneMandibolaAperta.rotation, elapsed / tempoAttesa);

                elapsed += Time.deltaTime;
                yield return null;
            }

            yield return new WaitForSeconds(UnityEngine.Random.Range(0.25f, 0.6f));

            elapsed = 0f;
            while (elapsed <= tempoAttesa)
            {
                mandibola.rotation = Quaternion.Lerp(mandibola.rotation, rotazioneMandibolaChiusa.rotation, elapsed / tempoAttesa);

                elapsed += Time.deltaTime;
                yield return null;
            }

            isRidendo = false;
        }

        void Update()
        {
            for (int i = 0; i < numeroSegmenti; i++)
            {
                if (i == 0)
                {
                    segmentiCorpo[0].position = transform.position;
                }
                else
                {
                    segmentiCorpo[i].position = Vector3.Lerp(segmentiCorpo[i].position, segmentiCorpo[i - 1].position, distanzaSegmenti);

                    segmentiCorpo[i].right = (segmentiCorpo[i - 1].position - segmentiCorpo[i].position).normalized;

                    // Order is numeroSegmenti + 3 - i, so earlier segments draw above later ones;
                    // with 10 segments, segment 1 gets 12 and segment 9 gets 4. Segment 0 keeps
                    // the prefab's order.
                    segmentiCorpoSprite[i].sortingOrder = -i + (3 + numeroSegmenti);
                }
            }

            // Il viaggio: attraversa il campo fino alla posizione in cui si disattiva, ondeggiando in verticale
            Vector3 arrivo = girandola.posizioneDragoDisattivato.position;
            // MoveTowards never overshoots, so x lands exactly on arrivo.x and the equality check
            // below holds on arrival.
            float x = Mathf.MoveTowards(transform.position.x, arrivo.x, velocitaDrago * Time.deltaTime);
            transform.position = new Vector3(x, arrivo.y + Mathf.Sin(Time.time * velocitaVerticale) * movimentoVerticale, transform.position.z);
            if (x == arrivo.x)
            {
                // Deactivating the object stops Update, so the trip ends here and GirandolaRazzi
                // is notified once per trip.
                ViaggioCompletato();
                girandola.DragoScomparso();
            }
        }

    }

}
