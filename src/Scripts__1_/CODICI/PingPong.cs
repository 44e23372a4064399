using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace CalveNor.TalviDex.PingPong
{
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

        public float tempoAnimazioneIniziale = 3;     // quanto tempo percorrere l'intera curva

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

        private Collider oldColliderToccato;
        private Collider colliderToccato;
        private Collider[] colliderToccati;
        private Vector3 oldPosizione;

        private TipoCollisore ultimoCollisoreToccato;

        private CurvaBezier traiettoria;

        private Racchetta racchettaCheHaColpito;

        void Start()
        {
            colliderToccati = new Collider[3];

            trailRenderer.sortingLayerID = spriteBordo.sortingLayerID = spriteInterno.sortingLayerID = sortingLayerRacchetta.id + 2;

            oldPosizione = transform.position;

            direzione *= -1;

            traiettoria = new CurvaBezier(bezierPuntoIniziale.position, bezierManigliaPuntoIniziale.position, bezierManigliaPuntoFinale.position, puntoCentraleCampoSud.position);

            traiettoria.DrawCurve(transform.position, 64, 1);
        }

        [HideInInspector]
        public bool isServing;

        void FixedUpdate()
        {

            if (!isServing)
            {
                if (tweenPallina != null)
                    velocita = (transform.position - tweenPallina.position).normalized;
                else
                    velocita = (transform.position - oldPosizione).normalized;

                oldPosizione = transform.position;

                isServing = Physics.Raycast(transform.position, -Vector3.up, raggioPallina, layerMaskCollisori);
            }
        }

        public void Collisione(TipoCollisore tipoCollisione)
        {
            if (ultimoCollisoreToccato != TipoCollisore.PAVIMENTO && colliderToccato == oldColliderToccato)
                return;

            switch (tipoCollisione)
            {
                case TipoCollisore.PAVIMENTO:
                    if (ultimoCollisoreToccato != TipoCollisore.RACCHETTA)
                        GameObject.Destroy(transform.parent.gameObject);
                    break;
                case TipoCollisore.RACCHETTA:
                    controller.RiproducisciSuono(suoniPallina[0]);
                    LeanTween.pauseAll();
                    Racchetta.Parametri _parametri = racchettaCheHaColpito.PrendiParametriCollisione();

                    Debug.Log(_parametri.direzione);

                    Vector3 _vetS = (velocita.normalized * _parametri.spin);
                    Vector3 _rettaV = velocita;
                    _rettaV.y = 0;
                    Vector3 _rettaP = transform.position;
                    _rettaP.y = 0;
                    Ray _rettaVelocita = new Ray(_rettaP, _rettaV);

                    float _t = 16 - _parametri.direzione * 15;
                    Ray _rettaTarget = new Ray(
                        Vector3.MoveTowards(
                            racchettaCheHaColpito.giocatore == Giocatore.NORD ? puntoCentraleCampoSud.position : puntoCentraleCampoNord.position,
                            racchettaCheHaColpito.giocatore == Giocatore.NORD ? puntoCentraleCampoNord.position : puntoCentraleCampoSud.position,
                            _t),
                        racchettaCheHaColpito.giocatore == Giocatore.NORD ? puntoCentraleCampoNord.position : puntoCentraleCampoSud.position
                        - (racchettaCheHaColpito.giocatore == Giocatore.NORD ? puntoCentraleCampoNord.position : puntoCentraleCampoSud.position));

                    _rettaTarget.origin = new Vector3(_rettaTarget.origin.x, 0, _rettaTarget.origin.z);

                    _rettaTarget.origin = new Vector3(
                        _rettaTarget.origin.x,
                        0,
                        _rettaTarget.origin.z
                        );

                    Ray _rettaUscita = new Ray(
                        transform.position,
                        _vetS + velocita
                        );

                    Debug.DrawRay(_rettaUscita.origin.Va(p => new Vector3(p.x, 3f, p.z)), _rettaUscita.direction * 23, Color.cyan);

                    Vector3 _direzione = _rettaTarget.IntersezioneRette(_rettaUscita);

                    Debug.DrawLine(_direzione.Va(p => new Vector3(p.x, 3f, p.z)), transform.position.Va(p => new Vector3(p.x, 3f, p.z)), Color.red);
                    Debug.Log("tiro : " + _direzione);

                    if (transform.position
                        .DistanzaCon(_direzione) < 10)
                    {
                        Debug.LogWarning("EsplosaPallinaTalviDex");
                    }

                    ultimoCollisoreToccato = TipoCollisore.RACCHETTA;
                    break;
                case TipoCollisore.BANDA_CAMPO:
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
            oldColliderToccato = colliderToccato;
        }

        private void PallinaCaduta()
        {
            GameObject.Destroy(transform.parent.gameObject);
        }

        private void Servizio(Giocatore giocatore)
        {
            isServing = true;
        }

        private void OnDrawGizmos()
        {
            spriteBordo.size = Vector2.one * raggioPallina * 2.02f;
            spriteInterno.size = Vector2.one * raggioPallina * 1.9f;
        }

        private void PulisciTrail()
        {
            StartCoroutine(PulisciTrailCoroutine());
        }

        IEnumerator PulisciTrailCoroutine()
        {
            trailRenderer.emitting = false;
            trailRenderer.Clear();
            yield return new WaitForEndOfFrame();
            trailRenderer.emitting = true;
        }

        public void Punto(Giocatore giocatore)
        {
            tweenPallina.cancel();

            PulisciTrail();

            transform.position = new Vector3(0, 0.1f, 0);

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
        }
    }
}
