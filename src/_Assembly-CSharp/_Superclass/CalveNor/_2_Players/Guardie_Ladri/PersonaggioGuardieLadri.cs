/*
 * Drives one character in a cops-and-robbers minigame, where each character can be switched
 * between guard and thief, and swaps its sprites, colliders, layer and props to match. Each frame,
 * Update derives a state from the owning Personaggio's coin-toss value, then picks a direction
 * either from the human's input or from simple timed random choices for a CPU. It sends that
 * direction to ControllerGuardieLadri. Trigger callbacks set the beam-hit and shadow flags that
 * Update reads on the next frame. A thief that touches a coin destroys it and lowers the manager's
 * coin count. Several paths write the static Gamepad.canTap, so the last character to write it in
 * a frame decides its value.
 */
using UnityEngine;

namespace CalveNor.TalviDex.GuardieLadri
{
    public class PersonaggioGuardieLadri : MonoBehaviour
    {
        public enum TipoGuardieLadri
        {
            Guardia,
            Ladro,
        }

        public enum Stato
        {
            FugaDallaGuardia,
            FugaDalFascio,
            RaccoltaMonete,
        }

        public TipoGuardieLadri ruolo;
        /// <summary>
        /// Both inspector buttons call the private role setters by name, so renaming
        /// ImpostaPersonaggioGuardia or ImpostaPersonaggioLadro breaks them.
        /// </summary>
        [SerializeField, ButtonInspector("SCAMBIA RUOLO GUARDIE E LADRI", "ImpostaPersonaggioGuardia", "ImpostaPersonaggioLadro")] private bool inspector_bottone_31;
        [SerializeField, ButtonInspector("IMPOSTA RUOLO", "ImpostaPersonaggioGuardia", "ImpostaPersonaggioLadro")] private bool inspector_bottone_32;

        public Personaggio personaggio;

        /// <summary>
        /// Recomputed at the start of every Update from personaggio.tocco and the role, so editing
        /// it by hand has no lasting effect.
        /// </summary>
        [Header("\nSTATO ATTUALE"), ReadOnly] public Stato stato;

        public bool CPU;

        /// <summary>
        /// The maximum speeds are public but Update overwrites them while running: 5.4 for a CPU
        /// thief collecting coins, and 8.2 and 4.2 whenever a human player is moving.
        /// </summary>
        public float velocitaMassimaLadro;
        public float velocitaLadro;

        public float velocitaMassimaGuardia;
        public float velocitaGuardia;

        [Header("\nLADRO")]

        public float sogliaFugaDallaGuardia;

        public LayerMask raycastLayerMask;

        [Header("\nCOMPONENTI -------------------------------------- COMPONENTI")]

        public ControllerGuardieLadri controller;

        public Transform braccio;

        public SpriteRenderer rendererCappello;
        public SpriteRenderer rendererBraccioDestro;
        public SpriteRenderer rendererBraccioSinistro;
        public SpriteRenderer rendererBusto;
        public SpriteRenderer rendererGambaDestra;
        public SpriteRenderer rendererGambaSinistra;
        public SpriteRenderer[] rendererManiche;

        public Transform attaccoBraccioGuardia;
        public Transform attaccoBraccioLadro;

        public CopiaAttributi scriptCopiaAttributi;

        public GameObject fascioLuce;

        public GameObject torcia;

        public GameObject saccoSoldi;
        public ParticleSystem gocceSudore;

        public AudioSource tremolio;
        public AudioClip suonoMonetaPresa;

        [Header("\nASSETS")]

        public Sprite cappelloLadro;
        public Sprite cappelloGuardia;
        public Sprite manicaLadro;
        public Sprite manicaGuardia;

        public Color coloreLadro;
        public Color coloreGuardia;

        // ------ VARIABILI PRIVATE ------------------ VARIABILI PRIVATE

        private Vector3 scalaInizialeFascioLuce;
        private Vector3 posizioneInizialeFascioLuce;

        /// <summary>
        /// Handle to the shake loop that runs while the beam hits this thief; null means no shake
        /// is running.
        /// </summary>
        private LTDescr tweenTremolio;

        /// <summary>
        /// Captured once in Start; Nascosto measures its distances and aims the cone from this
        /// spawn pose.
        /// </summary>
        private Vector3 posizioneIniziale;
        private Quaternion rotazioneIniziale;

        private Transform monetaPiuVicina;

        /// <summary>
        /// Random offset with two uses: a thief adds it to its coin target when far away, and a
        /// guard adds it to the aim point of its light cone.
        /// </summary>
        private Vector3 posizioneRandom;
        private float timerPosizioneRandom;
        private float sogliaTimerRandom;

        private bool insegui;

        private Vector2 direzioneVoluta;
        private Vector2 direzioneFuga;
        private float timerDecisione;

        [ReadOnly] public bool isColpitoDalFascio;
        [ReadOnly] public bool isInOmbra;

        private bool decisionePresa;
        private float timerTentaDiPrendereMoneta;

        private float tempoMassimoPerRaccogliereMoneta;

        private bool IsLadro() => ruolo == TipoGuardieLadri.Ladro;
        private bool IsGuardia() => ruolo == TipoGuardieLadri.Guardia;

        public TipoGuardieLadri RuoloInverso() => ruolo == TipoGuardieLadri.Guardia ? TipoGuardieLadri.Ladro : TipoGuardieLadri.Guardia;

        /// <summary>
        /// Gamepad.canTap is reached through the type name, so it is a single value shared by every
        /// character, not a per-instance setting.
        /// </summary>
        public void SetCanTap(bool valore) => Gamepad.canTap = valore;

        private void Start()
        {
            SetCanTap(false);

            // Keeps the beam's real y and z scale but sets x to 0, so the beam starts collapsed
            // until something widens it.
            scalaInizialeFascioLuce = fascioLuce.transform.localScale;
            posizioneInizialeFascioLuce = fascioLuce.transform.localPosition;
            scalaInizialeFascioLuce.x = 0;
            fascioLuce.transform.localScale = scalaInizialeFascioLuce;

            posizioneIniziale = transform.position;
            rotazioneIniziale = transform.rotation;

            // Seconds between re-rolls of a guard's random cone offset, fixed once per instance
            // somewhere from 0.5 to 2.
            sogliaTimerRandom = UnityEngine.Random.Range(0.5f, 2f);
            tempoMassimoPerRaccogliereMoneta = 3f;
        }

        private void ImpostaPersonaggioGuardia() => ImpostaPersonaggio(TipoGuardieLadri.Guardia);
        private void ImpostaPersonaggioLadro() => ImpostaPersonaggio(TipoGuardieLadri.Ladro);
        /// <summary>
        /// Everything here is derived only from the role, so calling it twice with the same role
        /// gives the same result. It finds a ManagerGuardieLadri in the scene and expects one to
        /// exist, because the last step asks that manager to place the character at its spawn
        /// point.
        /// </summary>
        public void ImpostaPersonaggio(TipoGuardieLadri ruolo)
        {
            this.ruolo = ruolo;
            rendererCappello.sprite = IsGuardia() ? cappelloGuardia : cappelloLadro;

            torcia.SetActive(IsGuardia());
            saccoSoldi.SetActive(IsLadro());
            gocceSudore.gameObject.SetActive(IsLadro());

            // Reparents the arm to the mount for the new role and snaps it onto that mount, then
            // makes it the mount's first child.
            braccio.SetParent(IsLadro() ? attaccoBraccioLadro : attaccoBraccioGuardia);
            braccio.position = IsLadro() ? attaccoBraccioLadro.position : attaccoBraccioGuardia.position;
            braccio.SetAsFirstSibling();

            fascioLuce.SetActive(IsGuardia());
            scriptCopiaAttributi.enabled = IsLadro();

            // A thief collides through its box and a guard through its circle; exactly one of the
            // two is enabled.
            GetComponent<BoxCollider2D>().enabled = IsLadro();
            GetComponent<CircleCollider2D>().enabled = IsGuardia();

            gameObject.layer = IsGuardia() ? Layers.ID_Personaggio_Guardia : Layers.ID_Personaggio_Ladro;

            MettiManiche();

            FindFirstObjectByType<ManagerGuardieLadri>().PosizioneSpawn(this);
        }

        private void MettiManiche()
        {
            foreach (SpriteRenderer sr in rendererManiche)
            {
                sr.sprite = IsGuardia() ? manicaGuardia : manicaLadro;
                sr.color = IsGuardia() ? coloreGuardia : coloreLadro;
            }
        }

        private void Update()
        {
            // Croce gives a guard FugaDalFascio while its torch is active in the hierarchy and
            // FugaDallaGuardia otherwise, and gives a thief RaccoltaMonete. Testa, and any other
            // value, gives FugaDalFascio.
            switch (personaggio.tocco)
            {
                case Personaggio.TestaCroce.Croce:
                    stato = IsGuardia() ? (torcia.activeInHierarchy ? Stato.FugaDalFascio : Stato.FugaDallaGuardia) : Stato.RaccoltaMonete;
                    break;

                default:
                case Personaggio.TestaCroce.Testa:
                    stato = Stato.FugaDalFascio;
                    break;
            }

            // A CPU keeps this value, so its final move is its unit-range direction scaled by
            // frame time; a human path replaces it with a ramped speed.
            float velocita = Time.deltaTime;

            if (CPU)
            {
                // Fleeing covers a guard in FugaDallaGuardia and a thief in FugaDalFascio. The
                // flee direction is re-rolled once the timer passes a limit drawn fresh each frame
                // between 0.1 and 0.6 s, and it stays within ±0.6 on x and ±0.4 on y.
                if ((IsGuardia() && stato == Stato.FugaDallaGuardia)
                || (IsLadro() && stato == Stato.FugaDalFascio))
                {
                    // Takes the previous roll before the timer check, so a new direction is used
                    // from the following frame.
                    direzioneVoluta = direzioneFuga;
                    SetCanTap(false);

                    timerDecisione += Time.deltaTime;

                    if (timerDecisione > UnityEngine.Random.Range(0.1f, 0.6f))
                    {
                        decisionePresa = false;
                        direzioneFuga = new(UnityEngine.Random.Range(-0.6f, 0.6f), UnityEngine.Random.Range(-0.4f, 0.4f));
                        timerDecisione = 0;
                    }
                }
                else if (IsLadro() && stato == Stato.RaccoltaMonete)
                {
                    timerTentaDiPrendereMoneta += Time.deltaTime;
                    velocitaMassimaLadro = 5.4f;

                    if (monetaPiuVicina != null)
                    {
                        float distanzaMoneta = Vector3.Magnitude(monetaPiuVicina.position - transform.position);

                        // Beyond 3 units the thief aims at the coin plus a random offset of up to
                        // ±0.5 per axis, which spreads the approach. Closer in, it heads straight
                        // for the coin.
                        if (distanzaMoneta > 3) direzioneVoluta = (monetaPiuVicina.position + posizioneRandom - transform.position).normalized;
                        else direzioneVoluta = (monetaPiuVicina.position - transform.position).normalized;

                        SetCanTap(false);

                        // After 3 s without a pickup the thief drops its target; the next frame
                        // takes the scan branch and looks for a coin again.
                        if (timerTentaDiPrendereMoneta >= tempoMassimoPerRaccogliereMoneta)
                        {
                            timerTentaDiPrendereMoneta = 0;
                            monetaPiuVicina = null;
                            SetCanTap(true);
                        }
                    }
                    else
                    {
                        Nascosto();

                        // Every Gettone found is assigned in turn, so the target ends up as the
                        // last one returned by the overlap query, not necessarily the closest.
                        Collider2D[] colliders = Physics2D.OverlapCircleAll(transform.position, raycastLayerMask);

                        foreach (Collider2D collider in colliders)
                        {
                            Gettone gettoneTrovato = collider.GetComponent<Gettone>();

                            if (gettoneTrovato != null) monetaPiuVicina = collider.transform;
                        }
                    }
                }
                else
                {
                    SetCanTap(false);

                    // While decisionePresa is false, a wandering CPU picks a new direction after
                    // each random 0.1–0.6 s wait. A guard may go any way within ±1 on each axis; a
                    // thief is held to ±0.3 horizontally.
                    if (decisionePresa == false)
                    {
                        timerDecisione += Time.deltaTime;

                        if (timerDecisione > UnityEngine.Random.Range(0.1f, 0.6f))
                        {
                            if (IsGuardia()) direzioneVoluta = new Vector2(UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(-1f, 1f));
                            else direzioneVoluta = new Vector2(UnityEngine.Random.Range(-0.3f, 0.3f), UnityEngine.Random.Range(-1f, 1f));
                            timerDecisione = 0f;
                            decisionePresa = false;
                        }
                    }
                }
            }
            else
            {
                // Human speed rises at 10 units/s² while input is held and falls at 5 when
                // released. A guard reaches 8.2 from rest in 0.82 s and takes 1.64 s to stop from
                // there; a thief reaches 4.2 in 0.42 s.
                float velocitaIncremento = 10f;
                float velocitaDecremento = 5f;

                if (personaggio.isMoving)
                {
                    velocitaMassimaGuardia = 8.2f;
                    velocitaMassimaLadro = 4.2f;

                    velocitaGuardia = Mathf.MoveTowards(velocitaGuardia, velocitaMassimaGuardia, velocitaIncremento * Time.deltaTime);
                    velocitaLadro = Mathf.MoveTowards(velocitaLadro, velocitaMassimaLadro, velocitaIncremento * Time.deltaTime);
                }
                else
                {
                    velocitaLadro = Mathf.MoveTowards(velocitaLadro, 0f, velocitaDecremento * Time.deltaTime);
                    velocitaGuardia = Mathf.MoveTowards(velocitaGuardia, 0f, velocitaDecremento * Time.deltaTime);
                }

                velocita = 1;

                if (IsGuardia()) velocita = velocitaGuardia;
                if (IsLadro()) velocita = velocitaLadro;

                direzioneVoluta = personaggio.direzione;
            }

            controller.DirezioneCorsa(direzioneVoluta * velocita);

            // Counts as moving when the controller's move vector is longer than 0.1 (0.01
            // squared).
            bool isMoving = controller.move.sqrMagnitude > 0.01f;

            // While the beam hits a thief, the sweat drops are left in whatever state they were
            // in.
            if (isColpitoDalFascio == false) gocceSudore.gameObject.SetActive(IsLadro() && isMoving && stato != Stato.FugaDalFascio);

            personaggio.direzione = direzioneVoluta;

            if (isColpitoDalFascio)
            {
                // Starts the shake only when none is running, so the sound and the ping-pong tween
                // start once, not every frame. The tween offset is 0.02 units over 0.15 s.
                if (tweenTremolio == null || !LeanTween.isTweening(gameObject))
                {
                    tremolio.Play();

                    tweenTremolio = LeanTween.moveLocalX(gameObject, transform.localPosition.x + 0.02f, 0.15f)
                        .setEase(LeanTweenType.easeShake)
                        .setLoopType(LeanTweenType.pingPong);
                }

                if (CPU == false) SetCanTap(false);
            }
            else
            {
                tremolio.Pause();
                if (tweenTremolio != null)
                {
                    // Cancels by id so only this shake tween stops, then clears the handle so the
                    // next beam hit can start a new one.
                    LeanTween.cancel(tweenTremolio.id);
                    tweenTremolio = null;
                }
                if (controller != null) controller.DirezioneCorsa(personaggio.direzione);
                if (CPU == false) SetCanTap(true);
            }
        }

        /// <summary>
        /// Only a thief collects coins. The timer reset and the new offset prepare the approach to
        /// the next coin. The destroyed coin's transform later compares equal to null under Unity's
        /// rules, which sends a CPU back to scanning.
        /// </summary>
        private void OnCollisionEnter2D(Collision2D collision)
        {
            if (Layers.ID_Gettone == collision.gameObject.layer && IsLadro())
            {
                timerTentaDiPrendereMoneta = 0;
                posizioneRandom = new(UnityEngine.Random.Range(-0.5f, 0.5f), UnityEngine.Random.Range(-0.5f, 0.5f));
                Destroy(collision.gameObject);

                FindFirstObjectByType<ManagerGuardieLadri>().MoneteTotali--;

                AudioManager.Instance.Play(suonoMonetaPresa);
            }
        }

        public void OnTriggerEnter2D(Collider2D collider)
        {
            if (Layers.ID_ConoLuceGuardia == collider.gameObject.layer)
            {
                // A guard entering its own cone layer gets false, so only thieves react to the
                // beam.
                isColpitoDalFascio = IsLadro();
            }

            if (Layers.ID_Terreno == collider.gameObject.layer)
            {
                isInOmbra = true;
            }
        }

        public void OnTriggerExit2D(Collider2D collider)
        {
            if (Layers.ID_ConoLuceGuardia == collider.gameObject.layer)
            {
                isColpitoDalFascio = false;
            }

            if (Layers.ID_Terreno == collider.gameObject.layer)
            {
                isInOmbra = false;

                // On leaving the shadow area, a human-controlled character collapses the beam
                // again.
                if (CPU == false) Scoperto();
            }
        }

        private void Scoperto()
        {
            fascioLuce.transform.localPosition = posizioneInizialeFascioLuce;
            // Re-reads the current scale, so only x returns to 0; y and z keep any value they were
            // given since Start.
            scalaInizialeFascioLuce = fascioLuce.transform.localScale;
            scalaInizialeFascioLuce.x = 0;
            fascioLuce.transform.localScale = scalaInizialeFascioLuce;
        }

        /// <summary>
        /// Acts only for a guard standing still. Its distance from spawn is halved: 2 units away
        /// gives 1.0, which is at least 0.77, so the cone aims from the current spot back toward
        /// spawn, offset by a random amount of up to ±2 that is re-rolled each time the timer
        /// expires, and the rotation resets. Within 1.54 units, the cone gets the spawn position
        /// plus the offset as an absolute vector.
        /// </summary>
        private void Nascosto()
        {
            float sogliaArresto = 0.35f;
            float sogliaAvvicinamento = 0.77f;

            if (IsGuardia() && personaggio.isMoving == false)
            {
                float distanzaAttuale = Vector3.Distance(transform.position, posizioneIniziale) * 0.5f;
                float massimo = 2f;

                timerPosizioneRandom += Time.deltaTime;

                if (distanzaAttuale >= sogliaAvvicinamento)
                {
                    if (timerPosizioneRandom >= sogliaTimerRandom)
                    {
                        if (distanzaAttuale >= sogliaArresto)
                        {
                            posizioneRandom = new(UnityEngine.Random.Range(-massimo, massimo), UnityEngine.Random.Range(-massimo, massimo));
                            timerPosizioneRandom = 0f;
                        }
                        else
                        {
                            posizioneRandom = new(UnityEngine.Random.Range(0f, massimo), UnityEngine.Random.Range(0f, massimo));
                            timerPosizioneRandom = 0f;
                        }
                    }

                    controller.UpdateConoLuce(rotazioneIniziale, (posizioneIniziale - transform.position) + posizioneRandom);
                    gameObject.transform.rotation = rotazioneIniziale;
                }
                else
                {
                    controller.UpdateConoLuce(rotazioneIniziale, posizioneIniziale + posizioneRandom);
                }
            }
        }

        private void OnDrawGizmos()
        {
            // Draws a magenta wire sphere at the character's position in the editor, using the
            // layer mask's value as the radius.
            Gizmos.color = Color.magenta;
            Gizmos.DrawWireSphere(transform.position, raycastLayerMask);
        }
    }
}
