/*
 * Moves a table-tennis ball along cubic Bezier arcs with a tween, and turns contacts with tagged
 * court colliders into bounces, racket returns and points. Start builds the first arc and serves
 * from the north. When an arc completes, its callback chains a smaller bounce arc in the same
 * horizontal direction, so the ball keeps moving until a racket hit replaces the arc or a floor
 * contact ends the rally. FixedUpdate derives a direction from the ball's motion, finds
 * overlapping colliders and passes each one's parsed tag to Collisione, which remembers the last
 * surface touched to decide who scores. Punto resets the ball and rackets and starts the next
 * serve unless the controller reports the match won.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace CalveNor.TalviDex.PingPong
{
    /// <summary>
    /// Court surfaces the ball reacts to; a collider's tag must spell one of these names exactly to
    /// be handled.
    /// </summary>
    public enum TipoCollisore
    {
        PAVIMENTO = 0,
        RACCHETTA = 1,
        BANDA_CAMPO = 2,
        CAMPO_NORD = 3,
        CAMPO_SUD = 4,
        NESSUNO = 5,
    }

    public enum Giocatore
    {
        NORD = 0,
        SUD = 1,
    }

    public partial class Pallina : MonoBehaviour
    {
        public SortingLayer sortingLayerRacchetta;
        [Header("Movimento")]
        [ReadOnly] public Vector3 direzione;
        [ReadOnly] public Vector3 velocita;

        /// <summary>
        /// Base arc duration: serves use it as it is, and racket returns divide it by power.
        /// </summary>
        public float tempoAnimazioneIniziale = 3;     // quanto tempo percorrere l'intera curva

        /// <summary>
        /// Duration of the arc now running; bounce arcs reuse it, so a fast return keeps its pace
        /// through the bounces that follow.
        /// </summary>
        [Delayed] public float tempoAnimazione = 3;     // quanto tempo percorrere l'intera curva

        [Header("Attaccamento alla rotta bezier iniziale")]
        public Transform bezierPuntoIniziale;
        public Transform bezierManigliaPuntoIniziale;
        public Transform bezierManigliaPuntoFinale;
        public Transform bezierPuntoFinale;

        [Header("Collisioni")]
        [Range(0, 10)] public float raggioPallina = 1.2f;
        public float modificatoreDirezione = 10;
        public float modificatoreSpin = 10;
        public float modificatorePotenza;

        public float coefficienteRimbalzo;                   // 1 = rimbalzo perfetto , 0 = nessun rimbalzo
        public float altezzaArco;              // quando calcola la parabola della pallina, crea un punto di mezzo altezzaArco che la pallina dovrà raggiungere

        public AnimationCurve curvaAnimazione;

        [Header("Layers del campo da tennis")]
        public LayerMask layerMaskCollisori;
        [Header("Variabili campo da tennis")]
        public Transform puntoCentraleCampoNord;
        public Transform puntoCentraleCampoSud;

        public Transform posizioneServizioNord;
        public Transform posizioneServizioSud;

        [Header("Variabili partita")]
        public Racchetta racchettaSud;
        public Racchetta racchettaNord;

        public float coordinataPavimento;

        public TrailRenderer trailRenderer;
        public SpriteRenderer spriteBordo;
        public SpriteRenderer spriteInterno;

        public ControllerPingPong controller;

        [Header("Audio")]
        public AudioClip[] suoniPallina;

        [SerializeField]
        [ButtonInspector(nameof(ArcoTraiettorie),
        "FUNZIONA SOLO IN PLAY MODE")]
        [Space]
        private bool inspector_bottone_13;

        private Giocatore giocatoreCheServe;
        private Tween tweenPallina;

        /// <summary>
        /// Collider handled in the previous Collisione call; touching the same collider again is
        /// ignored unless ultimoCollisoreToccato is PAVIMENTO.
        /// </summary>
        private Collider oldColliderToccato;
        private Collider colliderToccato;
        /// <summary>
        /// Overlap buffer with room for three colliders, so a fourth collider touched in the same
        /// step is not reported.
        /// </summary>
        private Collider[] colliderToccati;
        private Vector3 oldPosizione;

        /// <summary>
        /// Starts as PAVIMENTO, the enum's zero value; the floor case never overwrites it, so after
        /// the first contact it names the last court, band or racket touched.
        /// </summary>
        private TipoCollisore ultimoCollisoreToccato;

        private CurvaBezier traiettoria;

        private Racchetta racchettaCheHaColpito;

        void Start()
        {
            colliderToccati = new Collider[3];

            SortingLayer[] _layers = SortingLayer.layers;
            // FindIndex gives -1 when the racket's layer is not among the project layers, so the
            // clamp below then picks index 1.
            int _indiceLayer = System.Array.FindIndex(_layers, l => l.id == sortingLayerRacchetta.id);
            // The ball sprites and trail draw two sorting layers above the racket's, clamped to
            // the last existing layer.
            trailRenderer.sortingLayerID = spriteBordo.sortingLayerID = spriteInterno.sortingLayerID = _layers[Mathf.Clamp(_indiceLayer + 2, 0, _layers.Length - 1)].id;

            oldPosizione = transform.position;

            direzione *= -1;

            // The first arc takes its start and handles from the scene transforms but ends at the
            // south court centre, not at bezierPuntoFinale.
            traiettoria = new CurvaBezier { puntoIniziale = bezierPuntoIniziale.position, manigliaIniziale = bezierManigliaPuntoIniziale.position, manigliaFinale = bezierManigliaPuntoFinale.position, puntoFinale = puntoCentraleCampoSud.position };

            traiettoria.Disegna(64);

            // Il primo servizio: dal nord lungo la rotta iniziale
            Servizio(Giocatore.NORD);
        }

        [HideInInspector]
        public bool isServing;

        void FixedUpdate()
        {

            // Outside a serve, the direction is measured from the tween's start value when a tween
            // exists, otherwise from the previous step's position.
            if (!isServing)
            {
                if (tweenPallina != null)
                    velocita = (transform.position - tweenPallina.valoreVector3Iniziale).normalized;
                else
                    velocita = (transform.position - oldPosizione).normalized;

                oldPosizione = transform.position;

                // isServing turns true once a masked collider lies within raggioPallina straight
                // below; this freezes velocita until a racket hit clears the flag.
                isServing = Physics.Raycast(transform.position, -Vector3.up, raggioPallina, layerMaskCollisori);
            }

            // I collider del campo toccati dalla pallina, riconosciuti dal tag (il nome del TipoCollisore)
            int _toccati = Physics.OverlapSphereNonAlloc(transform.position, raggioPallina, colliderToccati, layerMaskCollisori);
            for (int i = 0; i < _toccati; i++)
            {
                colliderToccato = colliderToccati[i];
                // Colliders whose tag is not a TipoCollisore name are skipped; the racket is
                // captured before Collisione so the racket and floor cases know who hit.
                if (!System.Enum.TryParse(colliderToccato.tag, out TipoCollisore _tipo)) continue;
                if (_tipo == TipoCollisore.RACCHETTA) racchettaCheHaColpito = colliderToccato.GetComponent<Racchetta>();
                Collisione(_tipo);
            }
        }

        public void Collisione(TipoCollisore tipoCollisione)
        {
            // A repeated contact with the same collider is dropped, except while the last recorded
            // surface is PAVIMENTO.
            if (ultimoCollisoreToccato != TipoCollisore.PAVIMENTO && colliderToccato == oldColliderToccato)
                return;

            switch (tipoCollisione)
            {
                case TipoCollisore.PAVIMENTO:
                    // With no racket hit just before, the side that bounced last loses: a last
                    // bounce on CAMPO_NORD scores for SUD, and any other surface, BANDA_CAMPO
                    // included, scores for NORD.
                    if (ultimoCollisoreToccato != TipoCollisore.RACCHETTA)
                        controller.Punto(ultimoCollisoreToccato == TipoCollisore.CAMPO_NORD ? Giocatore.SUD : Giocatore.NORD);
                    else // uscita dopo il colpo: il punto è dell'altro
                        controller.Punto(racchettaCheHaColpito.giocatore == Giocatore.NORD ? Giocatore.SUD : Giocatore.NORD);
                    break;
                case TipoCollisore.RACCHETTA:
                    suoniPallina[0].Play();
                    LeanTween.pauseAll();
                    // A separate copy of the racket's parameters at the moment of contact.
                    Racchetta.Parametri _parametri = racchettaCheHaColpito.PrendiParametriCollisione();

                    Debug.Log(_parametri.direzione);

                    // _vetS is parallel to velocita, so adding it below only lengthens the exit
                    // ray without turning it.
                    Vector3 _vetS = (velocita.normalized * _parametri.spin);
                    Vector3 _rettaV = velocita;
                    _rettaV.y = 0;
                    Vector3 _rettaP = transform.position;
                    _rettaP.y = 0;
                    Ray _rettaVelocita = new Ray(_rettaP, _rettaV);

                    // Aim distance from the opponent's court centre toward the hitter's: direzione
                    // 1 gives 1 unit, 0 gives 16 and -1 gives 31; MoveTowards stops at the
                    // hitter's centre if that is nearer.
                    float _t = 16 - _parametri.direzione * 15;
                    // The target line runs along the x axis through the aim point; its height is
                    // then set to 0.
                    Ray _rettaTarget = new Ray(
                        Vector3.MoveTowards(
                            racchettaCheHaColpito.giocatore == Giocatore.NORD ? puntoCentraleCampoSud.position : puntoCentraleCampoNord.position,
                            racchettaCheHaColpito.giocatore == Giocatore.NORD ? puntoCentraleCampoNord.position : puntoCentraleCampoSud.position,
                            _t),
                        Vector3.right);

                    _rettaTarget.origin = new Vector3(_rettaTarget.origin.x, 0, _rettaTarget.origin.z);

                    _rettaTarget.origin = new Vector3(
                        _rettaTarget.origin.x,
                        0,
                        _rettaTarget.origin.z
                        );

                    // The exit ray starts at the ball, and its crossing with the target line, as
                    // computed by IntersezioneRette, becomes the landing point.
                    Ray _rettaUscita = new Ray(
                        transform.position,
                        _vetS + velocita
                        );

                    Debug.DrawRay(_rettaUscita.origin.Va(p => new Vector3(p.x, 3f, p.z)), _rettaUscita.direction * 23, Color.cyan);

                    Vector3 _direzione = _rettaTarget.IntersezioneRette(_rettaUscita);

                    Debug.DrawLine(_direzione.Va(p => new Vector3(p.x, 3f, p.z)), transform.position.Va(p => new Vector3(p.x, 3f, p.z)), Color.red);
                    Debug.Log("tiro : " + _direzione);

                    // A landing point closer than 10 units only logs a warning; the return still
                    // goes ahead.
                    if (transform.position
                        .DistanzaCon(_direzione) < 10)
                    {
                        Debug.LogWarning("EsplosaPallinaTalviDex");
                    }

                    // La pallina torna verso il punto trovato: più potenza, più veloce; l'effetto la curva di lato
                    traiettoria = Arco(transform.position, _direzione, altezzaArco, Vector3.Cross(Vector3.up, velocita) * _parametri.spin * modificatoreSpin);
                    // Example: tempoAnimazioneIniziale 3, potenza 2 and modificatorePotenza 1.5
                    // give a 1 second arc; a zero power or modifier gives an infinite duration.
                    tempoAnimazione = tempoAnimazioneIniziale / (_parametri.potenza * modificatorePotenza);
                    // Clearing isServing lets FixedUpdate measure velocita from the new tween
                    // again.
                    isServing = false;
                    ArcoTraiettorie();

                    ultimoCollisoreToccato = TipoCollisore.RACCHETTA;
                    break;
                case TipoCollisore.BANDA_CAMPO:
                    // The side band flips and damps the vertical and x parts of velocita only; the
                    // arc being followed is left unchanged.
                    velocita.y = -velocita.y * 0.5f;
                    velocita.x = -velocita.x * 0.25f;

                    ultimoCollisoreToccato = TipoCollisore.BANDA_CAMPO;
                    break;
                case TipoCollisore.CAMPO_NORD:

                    ultimoCollisoreToccato = TipoCollisore.CAMPO_NORD;
                    break;
                case TipoCollisore.CAMPO_SUD:

                    ultimoCollisoreToccato = TipoCollisore.CAMPO_SUD;
                    break;
            }
            // Stored for every type, floor included.
            oldColliderToccato = colliderToccato;
        }

        private void PallinaCaduta()
        {
            GameObject.Destroy(transform.parent.gameObject);
        }

        /// <summary>
        /// Puts the ball in the serve state and launches traiettoria at the base duration; the
        /// caller sets traiettoria first.
        /// </summary>
        private void Servizio(Giocatore giocatore)
        {
            isServing = true;
            giocatoreCheServe = giocatore;
            // Mentre è servita la pallina va nella direzione della traiettoria
            velocita = (traiettoria.puntoFinale - traiettoria.puntoIniziale).normalized;
            tempoAnimazione = tempoAnimazioneIniziale;
            ArcoTraiettorie();
        }

        /// <summary>
        /// Lancia la pallina lungo la traiettoria in tempoAnimazione secondi; arrivata rimbalza e prosegue nella stessa direzione
        /// (di coefficienteRimbalzo, fino al pavimento) finché una racchetta o il pavimento non la fermano
        /// </summary>
        private void ArcoTraiettorie()
        {
            // The running tween is cancelled first so the previous tween stops driving the ball.
            if (tweenPallina != null) tweenPallina.Cancella(false);
            transform.position = traiettoria.puntoIniziale;
            tweenPallina = LorrariaTween.Muovi(gameObject, traiettoria, tempoAnimazione).SetFrom(traiettoria.puntoIniziale)
                .SetCurvaAnimazione(curvaAnimazione).SetOnComplete(() =>
                {
                    // Example: an arc from (0,5,0) to (0,0,10) with coefficienteRimbalzo 0.5 gives
                    // a bounce of (0,0,5), so the next arc ends at (0, coordinataPavimento, 15) at
                    // half the height.
                    Vector3 _rimbalzo = (traiettoria.puntoFinale - traiettoria.puntoIniziale).Va(v => new Vector3(v.x, 0, v.z)) * coefficienteRimbalzo;
                    traiettoria = Arco(traiettoria.puntoFinale, (traiettoria.puntoFinale + _rimbalzo).Va(p => new Vector3(p.x, coordinataPavimento, p.z)),
                        altezzaArco * coefficienteRimbalzo);
                    // The callback re-enters this method, so bounces keep chaining, each shorter
                    // and lower, until something cancels the tween.
                    ArcoTraiettorie();
                });
        }

        /// <summary>
        /// L'arco da un punto all'altro che sale di altezza a metà strada (le maniglie spostate di effetto lo curvano)
        /// </summary>
        private static CurvaBezier Arco(Vector3 da, Vector3 a, float altezza, Vector3 effetto = default)
        {
            // A cubic Bezier's midpoint is (P0 + 3·P1 + 3·P2 + P3)/8, so raising both handles by
            // 4/3 of altezza lifts the midpoint by exactly altezza, and effetto moves it by 3/4 of
            // effetto.
            Vector3 _alto = Vector3.up * altezza * 4 / 3 + effetto;
            return new CurvaBezier { puntoIniziale = da, manigliaIniziale = Vector3.Lerp(da, a, 1 / 3f) + _alto, manigliaFinale = Vector3.Lerp(da, a, 2 / 3f) + _alto, puntoFinale = a };
        }

        private void OnDrawGizmos()
        {
            // Outline at 1.01 and fill at 0.95 of the diameter: a radius of 1.2 gives sizes of
            // 2.424 and 2.28.
            spriteBordo.size = Vector2.one * raggioPallina * 2.02f;
            spriteInterno.size = Vector2.one * raggioPallina * 1.9f;
        }

        private void PulisciTrail()
        {
            StartCoroutine(PulisciTrailCoroutine());
        }

        /// <summary>
        /// Emission stops and the trail is cleared before the ball moves, and it resumes only at
        /// the end of the frame, so the jump to the reset position leaves no streak.
        /// </summary>
        IEnumerator PulisciTrailCoroutine()
        {
            trailRenderer.emitting = false;
            trailRenderer.Clear();
            yield return new WaitForEndOfFrame();
            trailRenderer.emitting = true;
        }

        /// <summary>
        /// Ends a rally; giocatore is the player who scored the point.
        /// </summary>
        public void Punto(Giocatore giocatore)
        {
            tweenPallina.Cancella();

            PulisciTrail();

            transform.position = new Vector3(0, 0.1f, 0);

            // The scorer's racket is placed 0.5 further along z than its serve position, and the
            // other racket goes back to its own serve position.
            if (giocatore == Giocatore.NORD)
            {
                racchettaSud.transform.position = posizioneServizioSud.position;
                racchettaNord.transform.position = posizioneServizioNord.position + new Vector3(0, 0, 0.5f);
            }
            else
            {
                racchettaNord.transform.position = posizioneServizioNord.position;
                racchettaSud.transform.position = posizioneServizioSud.position + new Vector3(0, 0, 0.5f);
            }

            // Serve chi ha fatto il punto: da sopra la sua metà campo al centro dell'altra
            if (controller.vinto) return;
            Vector3 _centroChiServe = giocatore == Giocatore.NORD ? puntoCentraleCampoNord.position : puntoCentraleCampoSud.position;
            // The serve arc starts altezzaArco above the scorer's centre and rises a further
            // altezzaArco over its chord's midpoint.
            traiettoria = Arco(_centroChiServe + Vector3.up * altezzaArco, giocatore == Giocatore.NORD ? puntoCentraleCampoSud.position : puntoCentraleCampoNord.position, altezzaArco);
            Servizio(giocatore);
        }
    }
}
