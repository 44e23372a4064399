/*
 * Runs a penalty shootout in which the players take turns shooting while the other keeps goal,
 * with either role played by the CPU when CPU is set. A swipe (or the CPU) picks one of five
 * target Transforms, and Tira tweens the ball there. That tween's completion decides goal or miss,
 * while PallaCalcio can cut the flight short on contact with the keeper. Both paths go through
 * CambiaTurno, which flips turno, rotates the camera and then calls TurnoCambiato to reset the
 * scene. The flags pallaLanciata, isLaunching, isBouncing, isDiving and canTap gate the input
 * handlers across these asynchronous steps, and PallaCalcio reads and writes them too.
 */
using UnityEngine;

namespace CalveNor.TalviDex.Rigori
{
    [global::Il2CppDummyDll.TokenAttribute(Token = "0x200041A")]
    public class ControllerRigori : ControllerLivello
    {
        [global::Il2CppDummyDll.AddressAttribute(RVA = "0xB05A0C", Offset = "0xB05A0C", VA = "0xB05A0C", Slot = "4")]
        public override void Start()
        {
            base.Start();
            // The arm renderers must be cached before TurnoCambiato, because AbbassaBraccia inside
            // it changes their sortingOrder.
            braccioDxSpriteRenderer = braccioDx.GetComponent<SpriteRenderer>();
            braccioSxSpriteRenderer = braccioSx.GetComponent<SpriteRenderer>();
            // Rosso shoots first, and TurnoCambiato sets up that first penalty directly, with no
            // camera turn.
            turno = Giocatore.Rosso;
            TurnoCambiato();
        }

        [global::Il2CppDummyDll.AddressAttribute(RVA = "0xB05B40", Offset = "0xB05B40", VA = "0xB05B40")]
        private void Update()
        {
            // La palla in volo sale verso la porta: cresce lungo curvaIngrandimentoPalla (e l'ombra se ne stacca)
            if (isLaunching) percentualeIngrandimento = curvaIngrandimentoPalla.Evaluate(tweenPalla.percentualeProgresso);
            // The scale is applied every frame, even when no shot is in flight. It keeps the last
            // grown size during a bounce until TurnoCambiato resets the percentage to 0. Example:
            // a curve value of 0.5 gives a scale of 1.5.
            palla.transform.localScale = Vector3.one * (1f + percentualeIngrandimento);
        }

        [global::Il2CppDummyDll.AddressAttribute(RVA = "0xB05CA0", Offset = "0xB05CA0", VA = "0xB05CA0")]
        public bool Punto(Giocatore giocatore)
        {
            // Gol: l'ovazione del pubblico e il punto a chi ha tirato; vero se con quel punto ha vinto
            MyAudioSource.PlayOneShot(suonoOvazione);
            // The return value decides in Tira whether the turn changes: a true result leaves the
            // turn as it is.
            return AumentaPunteggioGiocatore(giocatore, 1, true, null, 1f);
        }

        [global::Il2CppDummyDll.AddressAttribute(RVA = "0xB05D44", Offset = "0xB05D44", VA = "0xB05D44")]
        public void CambiaTurno()
        {
            // Tira l'altro: la telecamera gira dalla sua parte (si tira sempre verso la porta in alto), poi il nuovo rigore
            canTap = false;
            // Flipping turno here means the role checks in the swipe handlers and the CPU branches
            // already see the next shooter during the camera turn.
            turno = turno == Giocatore.Rosso ? Giocatore.Blu : Giocatore.Rosso;
            // Rosso faces the default camera and Blu sees it rotated 180 degrees. The rotation
            // starts after a one-second delay and takes the 0.5 time value, and only when it
            // completes does the next penalty get set up.
            LorrariaTween.RuotaZ(telecamera.gameObject, turno == Giocatore.Rosso ? 0f : 180f, 0.5f).SetDelay(1f).SetOnComplete(TurnoCambiato);
        }

        [global::Il2CppDummyDll.AddressAttribute(RVA = "0xB06040", Offset = "0xB06040", VA = "0xB06040")]
        private void TurnoCambiato()
        {
            // Il nuovo rigore: la palla sul dischetto, il portiere al centro con le braccia giù, il fischio dell'arbitro
            palla.transform.position = posizionePallaIniziale.position;
            // Shrinks the ball back to normal size, since Update applies 1 plus this value.
            percentualeIngrandimento = 0f;
            scriptPalla.Ferma();
            // Clearing pallaLanciata is what lets OnSwipeTiratore accept the next shot.
            pallaLanciata = isLaunching = isBouncing = false;
            portiere.transform.position = posizionePortiereCentro.position;
            posizionePortiere = PosizionePortiere.Centro;
            isDiving = false;
            AbbassaBraccia();
            AudioManager.Instance.Play(suonoFischio);
            // Input is enabled only after the scene is fully reset, which pairs with CambiaTurno
            // disabling it.
            canTap = true;
            // La CPU tira da sé: a sinistra, al centro o a destra, e fuori tanto più spesso quanto più è facile
            if (CPU && turno == Giocatore.Blu)
                LorrariaTween.DelayedCall(gameObject, () =>
                {
                    // Random.Range with ints excludes the upper bound, so the index is 0, 1 or 2,
                    // each about a third of the time.
                    var tiro = new[] { traiettoriaTiroSinistra, traiettoriaTiroCentro, traiettoriaTiroDestra }[Random.Range(0, 3)];
                    // The chance of a miss is half of difficoltaCalcolataInversa. Example: at an
                    // inverse difficulty of 0.4, about 20 percent of CPU shots go to a random
                    // outside target, left or right with equal odds.
                    if (Random.value < difficoltaCalcolataInversa * 0.5f) tiro = Random.value < 0.5f ? traiettoriaTiroSinistraFuori : traiettoriaTiroDestraFuori;
                    Tira(tiro.position);
                }, 1f);
        }

        [global::Il2CppDummyDll.AddressAttribute(RVA = "0xB06204", Offset = "0xB06204", VA = "0xB06204")]
        public void OnSwipeTiratore(Tocco tocco)
        {
            // pallaLanciata stays true from the shot until the next reset, so only one swipe per
            // penalty is taken. The human cannot shoot for the CPU's side.
            if (!canTap || pallaLanciata || CPU && turno == Giocatore.Blu) return;
            // La direzione dello swipe nel mondo, presa dalla palla, fino alla linea di porta: oltre un palo è un tiro fuori,
            // tra i pali a sinistra, al centro o a destra per terzi della porta; uno swipe all'indietro non tira
            Vector3 direzione = telecamera.ScreenToWorldPoint(tocco.posizione) - telecamera.ScreenToWorldPoint(tocco.posizioneIniziale);
            // Besides rejecting backward swipes, this keeps the division on the next line from
            // dividing by zero.
            if (direzione.y <= 0f) return;
            Vector3 partenza = palla.transform.position;
            // The swipe line is extended from the ball to the goal line's y. Example: ball at (0,
            // -4), goal line at y 4, swipe (1, 4): x = 0 + 0.25 × 8 = 2.
            float x = partenza.x + direzione.x / direzione.y * (limitePortaSinistra.position.y - partenza.y);
            float sinistra = limitePortaSinistra.position.x, destra = limitePortaDestra.position.x, terzo = (destra - sinistra) / 3f;
            // Continuing the example with posts at x -3 and 3: terzo is 2, so left is below -1 and
            // right is above 1. An x of 2 picks traiettoriaTiroDestra, and an x beyond 3 picks the
            // outside-right target.
            Transform traiettoria = x < sinistra ? traiettoriaTiroSinistraFuori : x > destra ? traiettoriaTiroDestraFuori
                : x < sinistra + terzo ? traiettoriaTiroSinistra : x > destra - terzo ? traiettoriaTiroDestra : traiettoriaTiroCentro;
            Tira(traiettoria.position);
        }

        [global::Il2CppDummyDll.AddressAttribute(RVA = "0xB0646C", Offset = "0xB0646C", VA = "0xB0646C")]
        private void Tira(Vector3 posizione)
        {
            // Il tiro: la palla vola verso posizione alla velocità del tiro; se arriva senza che il portiere la pari, tra i pali
            // è gol, fuori no, e poi tira l'altro
            pallaLanciata = isLaunching = true;
            // Sets pallaLanciata, which blocks further shooter swipes, and isLaunching, which
            // enables growth in Update and saves in PallaCalcio.
            scriptPalla.Lanciata();
            // suonoPalla needs at least one clip, since a random index into it is played.
            AudioManager.Instance.Play(suonoPalla[Random.Range(0, suonoPalla.Length)]);
            // Distance divided by velocitaTiro is passed as Muovi's time value: 6 units at
            // velocitaTiro 12 gives 0.5. velocitaTiro must therefore be positive. The tween is
            // stored so Update can read its progress.
            tweenPalla = LorrariaTween.Muovi(palla, posizione, Vector3.Distance(palla.transform.position, posizione) / velocitaTiro)
                .SetCurvaAnimazione(curvaAnimazionePalla)
                .SetOnComplete(() =>
                {
                    isLaunching = false;
                    scriptPalla.Ferma();
                    // Goal is judged only by the target's x being strictly between the post
                    // Transforms, so both outside targets must lie beyond them.
                    bool gol = posizione.x > limitePortaSinistra.position.x && posizione.x < limitePortaDestra.position.x;
                    // A miss, or a goal that does not end the match, hands the turn over; a goal
                    // that returns true leaves the turn unchanged.
                    if (!gol || !Punto(turno)) CambiaTurno();
                });
            // La CPU in porta si tuffa da sé, dalla parte del tiro con la probabilità della sua difficoltà, se no a caso
            if (CPU && turno == Giocatore.Rosso)
                LorrariaTween.DelayedCall(gameObject, () =>
                {
                    // The chance of reading the shot is difficoltaCalcolata: at 0.7, about 30
                    // percent of dives go to a random spot. Otherwise the shot's x is compared
                    // with the midpoints between the centre and each side position.
                    posizionePortiere = Random.value >= difficoltaCalcolata ? (PosizionePortiere)Random.Range(0, 3)
                        : posizione.x < (posizionePortiereSinistra.position.x + posizionePortiereCentro.position.x) / 2f ? PosizionePortiere.Sinistra
                        : posizione.x > (posizionePortiereDestra.position.x + posizionePortiereCentro.position.x) / 2f ? PosizionePortiere.Destra
                        : PosizionePortiere.Centro;
                    // The array order Centro, Destra, Sinistra matches the enum values 0, 1 and 2,
                    // so the cast indexes the matching Transform.
                    Tuffo(new[] { posizionePortiereCentro, posizionePortiereDestra, posizionePortiereSinistra }[(int)posizionePortiere].position);
                }, 0.2f);
        }

        [global::Il2CppDummyDll.AddressAttribute(RVA = "0xB068C0", Offset = "0xB068C0", VA = "0xB068C0")]
        public void OnSwipePortiere(Tocco tocco)
        {
            // Only one dive at a time, and the human cannot dive for the CPU keeper.
            if (!canTap || isDiving || CPU && turno == Giocatore.Rosso) return;
            // Lo swipe nel mondo: di lato tuffa il portiere da quella parte, in su o in giù lo fa saltare al centro
            Vector3 direzione = telecamera.ScreenToWorldPoint(tocco.posizione) - telecamera.ScreenToWorldPoint(tocco.posizioneIniziale);
            // Mostly vertical swipes keep the keeper central, and ties go to a side. Example: a
            // swipe of (-3, 1) gives Sinistra, and (1, 2) gives Centro.
            posizionePortiere = Mathf.Abs(direzione.x) < Mathf.Abs(direzione.y) ? PosizionePortiere.Centro
                : direzione.x < 0f ? PosizionePortiere.Sinistra : PosizionePortiere.Destra;
            Tuffo(new[] { posizionePortiereCentro, posizionePortiereDestra, posizionePortiereSinistra }[(int)posizionePortiere].position);
        }

        [global::Il2CppDummyDll.AddressAttribute(RVA = "0xB0669C", Offset = "0xB0669C", VA = "0xB0669C")]
        private void Tuffo(Vector3 posizione)
        {
            // Il tuffo: le braccia in alto e il portiere verso posizione alla velocità del tuffo
            isDiving = true;
            AudioManager.Instance.Play(suonoTuffo);
            AlzaBraccia();
            // As with the shot, distance over velocitaTuffo is the time value passed to Muovi; the
            // keeper stays where the dive ends until TurnoCambiato moves him back.
            LorrariaTween.Muovi(portiere, posizione, Vector3.Distance(portiere.transform.position, posizione) / velocitaTuffo)
                .SetCurvaAnimazione(curvaAnimazioneTuffo).SetOnComplete(TuffoFinito);
        }

        [global::Il2CppDummyDll.AddressAttribute(RVA = "0xB06A4C", Offset = "0xB06A4C", VA = "0xB06A4C")]
        public void TuffoFinito()
        {
            // Called when the dive tween completes, which reopens OnSwipePortiere.
            isDiving = false;
        }

        [global::Il2CppDummyDll.AddressAttribute(RVA = "0xB069C0", Offset = "0xB069C0", VA = "0xB069C0")]
        public void AlzaBraccia()
        {
            // Le braccia alzate, davanti al corpo
            braccioDx.position = posizioneBraccioAlzatoDX.position;
            braccioSx.position = posizioneBraccioAlzatoSX.position;
            // One above the body's sortingOrder, so the raised arms draw in front of it.
            braccioDxSpriteRenderer.sortingOrder = braccioSxSpriteRenderer.sortingOrder = corpoPortiere.sortingOrder + 1;
        }

        [global::Il2CppDummyDll.AddressAttribute(RVA = "0xB06A54", Offset = "0xB06A54", VA = "0xB06A54")]
        public void AbbassaBraccia()
        {
            // Le braccia abbassate, dietro al corpo
            braccioDx.position = posizioneBraccioAbbassatoDX.position;
            braccioSx.position = posizioneBraccioAbbassatoSX.position;
            // One below the body's sortingOrder, so the lowered arms draw behind it.
            braccioDxSpriteRenderer.sortingOrder = braccioSxSpriteRenderer.sortingOrder = corpoPortiere.sortingOrder - 1;
        }

        [global::Il2CppDummyDll.AddressAttribute(RVA = "0xB06AE0", Offset = "0xB06AE0", VA = "0xB06AE0")]
        public ControllerRigori()
        {
        }

        [global::Il2CppDummyDll.TokenAttribute(Token = "0x200041B")]
        public enum PosizionePortiere
        {
            [global::Il2CppDummyDll.TokenAttribute(Token = "0x4001902")]
            Centro,
            [global::Il2CppDummyDll.TokenAttribute(Token = "0x4001903")]
            Destra,
            [global::Il2CppDummyDll.TokenAttribute(Token = "0x4001904")]
            Sinistra
        }

        [global::Il2CppDummyDll.TokenAttribute(Token = "0x40018D7")]
        [global::Il2CppDummyDll.FieldOffsetAttribute(Offset = "0x7C")]
        public Giocatore turno;

        [global::Il2CppDummyDll.TokenAttribute(Token = "0x40018D8")]
        [global::Il2CppDummyDll.FieldOffsetAttribute(Offset = "0x80")]
        public AudioClip suonoOvazione;

        [global::Il2CppDummyDll.TokenAttribute(Token = "0x40018D9")]
        [global::Il2CppDummyDll.FieldOffsetAttribute(Offset = "0x88")]
        public AudioClip suonoFischio;

        [global::Il2CppDummyDll.TokenAttribute(Token = "0x40018DA")]
        [global::Il2CppDummyDll.FieldOffsetAttribute(Offset = "0x90")]
        public Camera telecamera;

        [global::Il2CppDummyDll.TokenAttribute(Token = "0x40018DB")]
        [global::Il2CppDummyDll.AttributeAttribute(Name = "HeaderAttribute", RVA = "0x5C9DEC", Offset = "0x5C9DEC")]
        [global::Il2CppDummyDll.FieldOffsetAttribute(Offset = "0x98")]
        public GameObject palla;

        [global::Il2CppDummyDll.TokenAttribute(Token = "0x40018DC")]
        [global::Il2CppDummyDll.FieldOffsetAttribute(Offset = "0xA0")]
        public PallaCalcio scriptPalla;

        [global::Il2CppDummyDll.TokenAttribute(Token = "0x40018DD")]
        [global::Il2CppDummyDll.FieldOffsetAttribute(Offset = "0xA8")]
        public Transform posizionePallaIniziale;

        [global::Il2CppDummyDll.TokenAttribute(Token = "0x40018DE")]
        [global::Il2CppDummyDll.FieldOffsetAttribute(Offset = "0xB0")]
        public Transform traiettoriaTiroSinistra;

        [global::Il2CppDummyDll.TokenAttribute(Token = "0x40018DF")]
        [global::Il2CppDummyDll.FieldOffsetAttribute(Offset = "0xB8")]
        public Transform traiettoriaTiroSinistraFuori;

        [global::Il2CppDummyDll.TokenAttribute(Token = "0x40018E0")]
        [global::Il2CppDummyDll.FieldOffsetAttribute(Offset = "0xC0")]
        public Transform traiettoriaTiroCentro;

        [global::Il2CppDummyDll.TokenAttribute(Token = "0x40018E1")]
        [global::Il2CppDummyDll.FieldOffsetAttribute(Offset = "0xC8")]
        public Transform traiettoriaTiroDestra;

        [global::Il2CppDummyDll.TokenAttribute(Token = "0x40018E2")]
        [global::Il2CppDummyDll.FieldOffsetAttribute(Offset = "0xD0")]
        public Transform traiettoriaTiroDestraFuori;

        /// <summary>
        /// Also supplies the goal line's y for the swipe projection.
        /// </summary>
        [global::Il2CppDummyDll.TokenAttribute(Token = "0x40018E3")]
        [global::Il2CppDummyDll.FieldOffsetAttribute(Offset = "0xD8")]
        public Transform limitePortaSinistra;

        [global::Il2CppDummyDll.TokenAttribute(Token = "0x40018E4")]
        [global::Il2CppDummyDll.FieldOffsetAttribute(Offset = "0xE0")]
        public Transform limitePortaDestra;

        [global::Il2CppDummyDll.TokenAttribute(Token = "0x40018E5")]
        [global::Il2CppDummyDll.FieldOffsetAttribute(Offset = "0xE8")]
        public AnimationCurve curvaIngrandimentoPalla;

        [global::Il2CppDummyDll.TokenAttribute(Token = "0x40018E6")]
        [global::Il2CppDummyDll.FieldOffsetAttribute(Offset = "0xF0")]
        public float velocitaTiro;

        [global::Il2CppDummyDll.TokenAttribute(Token = "0x40018E7")]
        [global::Il2CppDummyDll.FieldOffsetAttribute(Offset = "0xF8")]
        public AnimationCurve curvaAnimazionePalla;

        [global::Il2CppDummyDll.TokenAttribute(Token = "0x40018E8")]
        [global::Il2CppDummyDll.FieldOffsetAttribute(Offset = "0x100")]
        public AudioClip[] suonoPalla;

        /// <summary>
        /// The ball's current flight tween, whose percentualeProgresso drives the ball's growth.
        /// </summary>
        [global::Il2CppDummyDll.TokenAttribute(Token = "0x40018E9")]
        [global::Il2CppDummyDll.FieldOffsetAttribute(Offset = "0x108")]
        private Tween tweenPalla;

        /// <summary>
        /// True only while the ball is in flight: Tira sets it, and its completion or a save in
        /// PallaCalcio clears it.
        /// </summary>
        [global::Il2CppDummyDll.TokenAttribute(Token = "0x40018EA")]
        [global::Il2CppDummyDll.FieldOffsetAttribute(Offset = "0x110")]
        [HideInInspector]
        public bool isLaunching;

        [global::Il2CppDummyDll.TokenAttribute(Token = "0x40018EB")]
        [global::Il2CppDummyDll.FieldOffsetAttribute(Offset = "0x111")]
        [HideInInspector]
        public bool isBouncing;

        /// <summary>
        /// Unlike isLaunching, this stays true through the flight, the bounce and the camera turn,
        /// until the next penalty is set up.
        /// </summary>
        [global::Il2CppDummyDll.TokenAttribute(Token = "0x40018EC")]
        [global::Il2CppDummyDll.FieldOffsetAttribute(Offset = "0x112")]
        [ReadOnly]
        public bool pallaLanciata;

        [global::Il2CppDummyDll.TokenAttribute(Token = "0x40018ED")]
        [global::Il2CppDummyDll.AttributeAttribute(Name = "HeaderAttribute", RVA = "0x5C9E54", Offset = "0x5C9E54")]
        [global::Il2CppDummyDll.FieldOffsetAttribute(Offset = "0x118")]
        public GameObject portiere;

        [global::Il2CppDummyDll.TokenAttribute(Token = "0x40018EE")]
        [global::Il2CppDummyDll.FieldOffsetAttribute(Offset = "0x120")]
        public ControllerRigori.PosizionePortiere posizionePortiere;

        [global::Il2CppDummyDll.TokenAttribute(Token = "0x40018EF")]
        [global::Il2CppDummyDll.FieldOffsetAttribute(Offset = "0x128")]
        public Transform posizionePortiereCentro;

        [global::Il2CppDummyDll.TokenAttribute(Token = "0x40018F0")]
        [global::Il2CppDummyDll.FieldOffsetAttribute(Offset = "0x130")]
        public Transform posizionePortiereDestra;

        [global::Il2CppDummyDll.TokenAttribute(Token = "0x40018F1")]
        [global::Il2CppDummyDll.FieldOffsetAttribute(Offset = "0x138")]
        public Transform posizionePortiereSinistra;

        [global::Il2CppDummyDll.TokenAttribute(Token = "0x40018F2")]
        [global::Il2CppDummyDll.FieldOffsetAttribute(Offset = "0x140")]
        public Transform braccioSx;

        [global::Il2CppDummyDll.TokenAttribute(Token = "0x40018F3")]
        [global::Il2CppDummyDll.FieldOffsetAttribute(Offset = "0x148")]
        public Transform braccioDx;

        [global::Il2CppDummyDll.TokenAttribute(Token = "0x40018F4")]
        [global::Il2CppDummyDll.FieldOffsetAttribute(Offset = "0x150")]
        public SpriteRenderer corpoPortiere;

        [global::Il2CppDummyDll.TokenAttribute(Token = "0x40018F5")]
        [global::Il2CppDummyDll.FieldOffsetAttribute(Offset = "0x158")]
        private SpriteRenderer braccioDxSpriteRenderer;

        [global::Il2CppDummyDll.TokenAttribute(Token = "0x40018F6")]
        [global::Il2CppDummyDll.FieldOffsetAttribute(Offset = "0x160")]
        private SpriteRenderer braccioSxSpriteRenderer;

        [global::Il2CppDummyDll.TokenAttribute(Token = "0x40018F7")]
        [global::Il2CppDummyDll.FieldOffsetAttribute(Offset = "0x168")]
        public Transform posizioneBraccioAbbassatoDX;

        [global::Il2CppDummyDll.TokenAttribute(Token = "0x40018F8")]
        [global::Il2CppDummyDll.FieldOffsetAttribute(Offset = "0x170")]
        public Transform posizioneBraccioAbbassatoSX;

        [global::Il2CppDummyDll.TokenAttribute(Token = "0x40018F9")]
        [global::Il2CppDummyDll.FieldOffsetAttribute(Offset = "0x178")]
        public Transform posizioneBraccioAlzatoDX;

        [global::Il2CppDummyDll.TokenAttribute(Token = "0x40018FA")]
        [global::Il2CppDummyDll.FieldOffsetAttribute(Offset = "0x180")]
        public Transform posizioneBraccioAlzatoSX;

        [global::Il2CppDummyDll.TokenAttribute(Token = "0x40018FB")]
        [global::Il2CppDummyDll.FieldOffsetAttribute(Offset = "0x188")]
        public AudioClip suonoTuffo;

        [global::Il2CppDummyDll.TokenAttribute(Token = "0x40018FC")]
        [global::Il2CppDummyDll.FieldOffsetAttribute(Offset = "0x190")]
        public float velocitaTuffo;

        [global::Il2CppDummyDll.TokenAttribute(Token = "0x40018FD")]
        [global::Il2CppDummyDll.FieldOffsetAttribute(Offset = "0x198")]
        public AnimationCurve curvaAnimazioneTuffo;

        /// <summary>
        /// Shared with PallaCalcio, which uses it to offset the shadow.
        /// </summary>
        [global::Il2CppDummyDll.TokenAttribute(Token = "0x40018FE")]
        [global::Il2CppDummyDll.FieldOffsetAttribute(Offset = "0x1A0")]
        [HideInInspector]
        public float percentualeIngrandimento;

        /// <summary>
        /// Set by Tuffo and cleared by TuffoFinito or TurnoCambiato.
        /// </summary>
        [global::Il2CppDummyDll.TokenAttribute(Token = "0x40018FF")]
        [global::Il2CppDummyDll.FieldOffsetAttribute(Offset = "0x1A4")]
        [ReadOnly]
        public bool isDiving;

        [global::Il2CppDummyDll.TokenAttribute(Token = "0x4001900")]
        [global::Il2CppDummyDll.FieldOffsetAttribute(Offset = "0x1A8")]
        public AudioSource MyAudioSource;
    }
}
