using System;
using UnityEngine;

namespace CalveNor.TalviDex.Spade {
    /// <summary>
    /// One player's sword. It grabs, draws, tilts with its own motion and breaks, driven by press,
    /// keep and release touches.
    /// </summary>
    public class Spada : MonoBehaviour {
        // I giocatori agiscono con queste spade
        public Giocatore giocatore;
        // Il controller a cui appartengono
        public ControllerSpade controllerSpade;
        // L'avversario ha preso la spada
        public bool presa = false;
        // La velocità di lerp quando la spada non si sta muovendo
        public float velocitaLerp = 0f;
        // La velocità di lerp quando la spada si sta muovendo
        public float velocitaLerpMovimento = 0f;
        // Il valore per cui la spada viene inclinata a seconda della velocità
        public float modificatoreInclinazione = 50f;
        // Trasparenze della lama in base al pulsante corrispondente
        public Color coloreRosso;
        public Color coloreBlu;
        [Header("Transforms")]
        // Il transform della spada visibile
        public Transform mesh;
        // I transforms delle rotazioni in cui deve ruotare la mesh della spada durante la presa
        public Transform rotazioneMassimaSinistra, rotazioneMassimaDestra;
        // Il trigger della spada
        public GameObject triggerSpada;
        // Lo sprite della lama intera
        public SpriteRenderer spriteRendererLamaIntera;
        // Lo sprite di Elsa
        public SpriteRenderer spriteRendererElsa;
        // Sprites dei pezzi della lama rotta
        public SpriteRenderer[] spriteRendererPezziRotti;
        // Anche qui abbiamo un contenitore che contiene tutti i pezzi della spada spezzata
        // per poter fare il rigidbody di tutti i pezzi insieme
        public GameObject containerLamaSpezzata;
        // Il componente animation della spada per la colorazione
        public Animation animazioneSpadaRotta;
        // Dobbiamo tenere i pezzi di spada in un array
        public GameObject[] pezziLamaSpezzata;
        // Serve per far schiantare le spade
        public BoxCollider2D colliderLama;
        // Spostare questo giocatore in un trigger ci renderà più facile controllare se ha preso o meno la spada
        public Transform direzioneDritto;
        // Private variables
        Vector2 velocita = new Vector2(), oldPosizione = new Vector2(), posizione = new Vector2();
        Transform myTrans;
        [SerializeField]
        SpriteRenderer spriteMesh;
        [SerializeField]
        public SpriteRenderer spriteMeshOmbra;
        [SerializeField, Range(0, 90)]
        float inclinazione = 0;
        // Servirà per il giocatore
        Quaternion rotazioneInizialeMesh;
        // Serve per determinare se la spada può 'muoversi'
        bool canAnimate = false, interactable = false, isBreaking = false;
        [HideInInspector]
        public bool isRotta = false;
        // Sarà -1 se il giocatore ha toccato il suo lato della spada, 1 se ha toccato il lato
        // dell'avversario e 0 in tutti gli altri casi
        int toccoCheHaPreso = 0;
        [SerializeField, ButtonInspector(name = "Colora", functionName = "Colora")]
        private bool inspector_bottone_41;

        /// <summary>
        /// myTrans is set only in Inizializza, so Inizializza must run before Start.
        /// </summary>
        void Start() {
            posizione = myTrans.position;
            oldPosizione = posizione;
        }

        /// <summary>
        /// Copies the controller's touch if the player has none. It recolours only while the
        /// player's debug flag is set.
        /// </summary>
        private void Colora() {
            // Prendiamo il tocco del giocatore se non è stato impostato
            if (giocatore.tocco == null) {
                giocatore.tocco = controllerSpade.tocco;
            }
            // Se il flag non è impostato non vogliamo controllare
            // qua sotto
            if (!giocatore.debugModeColoreSpade) {
                return;
            }
            // Va inizializzata, ma non sempre è inizializzata se non runniamo la scena e il gioco da capo
            // per un problema di ordine di inizializzazione
            if (animazioneSpadaRotta == null) {
                animazioneSpadaRotta = GetComponentInChildren<Animation>();
            }
            if (giocatore.tocco.red && !giocatore.tocco.blue) {
                foreach (SpriteRenderer pezzoRotto in spriteRendererPezziRotti) {
                    pezzoRotto.color = coloreRosso;
                }
                // Frame 0 of the clip, with speed 0, freezes the red-only colour.
                AnimationState state = animazioneSpadaRotta["SpadaRottaColore"];
                state.normalizedTime = 0;
                state.speed = 0;
                animazioneSpadaRotta.Play("SpadaRottaColore");
            } else if (!giocatore.tocco.red && giocatore.tocco.blue) {
                foreach (SpriteRenderer pezzoRotto in spriteRendererPezziRotti) {
                    pezzoRotto.color = coloreBlu;
                }
                AnimationState state = animazioneSpadaRotta["SpadaRottaColore"];
                // One third into the clip, frozen, gives the blue-only colour.
                state.normalizedTime = (1f / 3f);
                state.speed = 0;
                animazioneSpadaRotta.Play("SpadaRottaColore");
            } else if (giocatore.tocco.red && giocatore.tocco.blue) {
                foreach (SpriteRenderer pezzoRotto in spriteRendererPezziRotti) {
                    pezzoRotto.color = coloreRosso;
                }
                AnimationState state = animazioneSpadaRotta["SpadaRottaColore"];
                // Two thirds into the clip, frozen, for red and blue together.
                state.normalizedTime = (2f / 3f);
                state.speed = 0;
                animazioneSpadaRotta.Play("SpadaRottaColore");
            } else {
                foreach (SpriteRenderer pezzoRotto in spriteRendererPezziRotti) {
                    // No colour pressed: pieces go white and the clip rests on frame 0.
                    pezzoRotto.color = new Color(1, 1, 1);
                }
                AnimationState state = animazioneSpadaRotta["SpadaRottaColore"];
                state.normalizedTime = 0;
                state.speed = 0;
                animazioneSpadaRotta.Play("SpadaRottaColore");
            }
        }

        /// <summary>
        /// Must run before Start and Rompi, which read myTrans and the initial mesh rotation.
        /// </summary>
        public void Inizializza() {
            myTrans = transform;
            rotazioneInizialeMesh = mesh.localRotation;
        }

        /// <summary>
        /// Both colliders follow the flag, so a sword that is not interactable neither collides nor
        /// triggers.
        /// </summary>
        private void SetInteractable(bool val) {
            interactable = val;
            colliderLama.enabled = val;
            triggerSpada.GetComponent<Collider2D>().enabled = val;
        }

        private void Update() {
            if (!canAnimate) {
                return;
            }
            if (isBreaking) {
                return;
            }
            posizione = myTrans.position;
            // On the first encounter, damping is five times stronger and velocity is capped.
            float mod = controllerSpade.primoIncontro ? 5f : 1;
            // Displacement per frame, not per second.
            velocita = (posizione - oldPosizione);
            // Damped toward zero with t = deltaTime × velocitaLerp × mod. With 0.02, 4 and 5, t is
            // 0.4 and 60% is kept.
            velocita = new Vector2(Mathf.Lerp(velocita.x, 0, Time.deltaTime * velocitaLerp * mod), Mathf.Lerp(velocita.y, 0, Time.deltaTime * velocitaLerp * mod));
            oldPosizione = posizione;
            if (mod != 1) {
                // Min caps only the positive side: at most 0.05 on x and 0.1 on y per frame.
                velocita = new Vector2(Mathf.Min(velocita.x, 0.05f), Mathf.Min(velocita.y, 0.1f));
            }
            float raggio = Mathf.Sqrt(velocita.x * velocita.x + velocita.y * velocita.y);
            float orizzontale = Vector3.Dot(velocita, Vector3.left) * modificatoreInclinazione;
            float verticale = Vector3.Dot(velocita, Vector3.up) * modificatoreInclinazione;
            // Left and up motion tilt the same way. With velocity (-0.02, 0.01) and a modifier of
            // 50, that gives 1 + 0.5 = 1.5 degrees, clamped to ±inclinazione (0 to 90).
            float rotazione = Mathf.Clamp((orizzontale + verticale), -inclinazione, inclinazione);
            Quaternion rotazioneMesh = Quaternion.Euler(new Vector3(0, 0, rotazione));
            // The lerp clamps raggio to 0..1, so the speed runs from velocitaLerpMovimento at rest
            // to velocitaLerp at raggio 1 or more.
            mesh.localRotation = Quaternion.Lerp(mesh.localRotation, rotazioneMesh, Time.deltaTime * Mathf.Lerp(velocitaLerpMovimento, velocitaLerp, raggio));

            if (isRotta) {
                // X and z shrink toward 0; y is kept.
                transform.localScale = new Vector3(
                    Mathf.Lerp(transform.localScale.x, 0, Time.deltaTime * velocitaLerpMovimento),
                    transform.localScale.y,
                    Mathf.Lerp(transform.localScale.z, 0, Time.deltaTime * velocitaLerpMovimento)
                );

                if (transform.localScale.magnitude < 0.03f) {
                    Destroy(gameObject);
                }
            }
        }

        /// <summary>
        /// With no fingers counted, the player grabs with red and blue (left side, -1) and the AI
        /// with blue only (right side, 1). Any other AI touch adds a finger and schedules the draw.
        /// </summary>
        public void OnPress(Tocco tocco) {
            if (!interactable) return;

            if (tocco.team == "player" && tocco.red && tocco.blue && controllerSpade.nTocchi == 0) {
                giocatore.Premi();
                toccoCheHaPreso = -1;
                SetInteractable(false);
                controllerSpade.primoIncontro = false;
                mesh.rotation = rotazioneMassimaSinistra.rotation;
            } else if (tocco.team == "ai" && tocco.blue && !tocco.red && controllerSpade.nTocchi == 0) {
                giocatore.Premi();
                toccoCheHaPreso = 1;
                SetInteractable(false);
                controllerSpade.primoIncontro = false;
                mesh.rotation = rotazioneMassimaDestra.rotation;
            } else if (tocco.team == "ai") {
                // Abbiamo toccato il lato della spada dell'avversario
                controllerSpade.nTocchi++;
                if (controllerSpade.nTocchi == 1) {
                    // Time of the first finger, compared on the last release to choose between
                    // breaking and drawing.
                    controllerSpade.primaPressioneSpada = Time.time;
                }

                // Sfodera...
                giocatore.tocco = tocco;
                // Invoke finds the method by its string name, so renaming Sfodera stops this call
                // without any error.
                Invoke("Sfodera", controllerSpade.tempoMassimoPresaSpada);
            }
        }

        private void Sfodera() {
            canAnimate = true;
            // The "dritta" tag marks the drawn state that OnKeep and OnRelease test.
            tag = "dritta";
            giocatore.attivo = false;
            colliderLama.enabled = false;
            velocitaLerp = 4;
            velocitaLerpMovimento = 5;
            if (giocatore.id == 2) {
                giocatore.faiVedere(false);
            }
        }

        private void Sfoderato() {
            canAnimate = false;
            tag = "Player";
            giocatore.attivo = true;
            triggerSpada.SetActive(true);
            colliderLama.enabled = true;
            velocitaLerp = 0;
            velocitaLerpMovimento = 0;
            isBreaking = false;
            if (giocatore.id == 2) {
                giocatore.faiVedere(false);
            }
            // The flag is on only for this call, so Colora recolours once and then goes back to
            // returning early.
            giocatore.debugModeColoreSpade = true;
            giocatore.Colora();
            giocatore.debugModeColoreSpade = false;
        }

        public void OnKeep(Tocco tocco) {
            if (!interactable) return;

            // Only a drawn sword that nobody has grabbed.
            if (tag == "dritta" && toccoCheHaPreso == 0) {
                Sfoderato();

                // Player 1 loses the trigger on a blue touch, player 2 on a red one.
                if (giocatore.id == 1) {
                    if (tocco.blue) {
                        triggerSpada.SetActive(false);
                    }
                } else {
                    if (tocco.red) {
                        triggerSpada.SetActive(false);
                    }
                }
            }
        }

        public void OnRelease(Tocco tocco) {
            if (!interactable) return;

            if (tag == "Player" && controllerSpade.nTocchi == 0 && !canAnimate) {
                // Only the colour that grabbed can release: red for the left grab, blue for the
                // right.
                if ((tocco.red && toccoCheHaPreso == -1) || (tocco.blue && toccoCheHaPreso == 1)) {
                    giocatore.Rilascia();
                    toccoCheHaPreso = 0;
                    SetInteractable(true);
                }
            } else if (!tocco.red && !tocco.blue && controllerSpade.nTocchi > 0) {
                controllerSpade.nTocchi--;
                // Ultimo dito premuto e le spade sguainate...
                if (controllerSpade.nTocchi == 0) {
                    // Le spade devono tornare al loro posto?? O rompersi?
                    if (tag == "dritta") {
                        // Released before tempoMassimoPresaSpada has passed since the first
                        // finger: with 0.5 s, 10.0 to 10.3 gives 0.3, so Disattiva runs; otherwise
                        // the sword is drawn.
                        if (Time.time - controllerSpade.primaPressioneSpada < controllerSpade.tempoMassimoPresaSpada) {
                            // Rompi
                            Disattiva();
                        } else {
                            // OK
                            Sfoderato();
                        }
                    }
                    // Falliscono non avendo raggiunto l'avversario...
                    Invoke("Disattiva", controllerSpade.tempoMassimoPresaSpada);
                }
            }
        }

        private void Disattiva() {
            controllerSpade.DisattivaSpade();
        }

        /// <summary>
        /// Any cancel deactivates the swords through the controller.
        /// </summary>
        public void OnCancel(Tocco tocco) {
            // Scatena la reazione a catena...
            Disattiva();
        }

        public void Rompi() {
            // Spengo tutto e spezzo la spada e la rendo non interagibile prendo la rotazione del mesh
            // e la toglo per poter dare poi una direzione di movimento ai pezzi di spada
            isRotta = true;

            // Untagged leaves both the "dritta" and the "Player" checks.
            tag = "Untagged";
            SetInteractable(false);
            // The rotation is reset before the broken blade is instantiated, so it spawns at the
            // initial rotation.
            mesh.rotation = rotazioneInizialeMesh;
            spriteMesh.gameObject.SetActive(false);
            spriteMeshOmbra.gameObject.SetActive(false);
            Instantiate(containerLamaSpezzata, mesh.position, mesh.rotation);
            spriteRendererLamaIntera.enabled = false;
            spriteRendererElsa.gameObject.SetActive(false);
            colliderLama.enabled = false;
            // Update stops on isBreaking, so the sword no longer tilts.
            controllerSpade.isBreaking = isBreaking = true;

            // Clears the pieces the controller keeps from earlier breaks.
            foreach (GameObject pezzo in controllerSpade.pezziSparsi) {
                Destroy(pezzo);
            }

            foreach (GameObject pezzo in pezziLamaSpezzata) {
                // Two separate random angles within ±60° of direzioneDritto's y angle; x uses the
                // sine of one, y the cosine of the other.
                float valoreX = UnityEngine.Random.Range(-60f, 60f) + direzioneDritto.eulerAngles.y;
                float valoreY = UnityEngine.Random.Range(-60f, 60f) + direzioneDritto.eulerAngles.y;
                // Constraints are removed so the pieces can move and spin freely.
                pezzo.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.None;
                pezzo.GetComponent<PassageFlag>().flag = -1;
                // The direction is normalized, so every piece gets an impulse of 3. With both
                // angles at 0 that is (0, 3), straight up.
                pezzo.GetComponent<Rigidbody2D>().AddForce(new Vector2(Mathf.Sin(valoreX * Mathf.Deg2Rad), Mathf.Cos(valoreY * Mathf.Deg2Rad)).normalized * 3f, ForceMode2D.Impulse);
            }
        }
    }
}
