using UnityEngine;

namespace CalveNor.TalviDex.AirHockey
{
    [global::Il2CppDummyDll.TokenAttribute(Token = "0x200041E")]
    public class ControllerHockey : ControllerLivello
    {
        [global::Il2CppDummyDll.AddressAttribute(RVA = "0xA7F438", Offset = "0xA7F438", VA = "0xA7F438", Slot = "4")]
        public override void Start()
        {
            // The base Start runs first, and turno is set before Resetta because Resetta reads it
            // to choose which serve spot the puck starts on.
            base.Start();
            turno = Giocatore.Rosso;
            Resetta();
        }

        [global::Il2CppDummyDll.AddressAttribute(RVA = "0xA7F4E4", Offset = "0xA7F4E4", VA = "0xA7F4E4")]
        public void Punto(Giocatore giocatore)
        {
            // Gol: il fischio, il punto a chi ha segnato; batte chi l'ha subito e, se la partita non è finita, si riparte
            canTap = false;
            // The stop matters because the puck is already past the goal line, and canTap set to
            // false keeps FixedUpdate idle so this goal is not scored again on the next physics
            // step.
            puck.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
            AudioManager.Instance.Play(suonoFischio);
            // The side that conceded serves the next point.
            turno = giocatore == Giocatore.Rosso ? Giocatore.Blu : Giocatore.Rosso;
            // Resetta is scheduled only when AumentaPunteggioGiocatore returns false; otherwise
            // canTap stays false and the table stays frozen.
            if (!AumentaPunteggioGiocatore(giocatore, 1, true, null, 1f)) LeanTween.delayedCall(gameObject, 1f, Resetta);
        }

        [global::Il2CppDummyDll.AddressAttribute(RVA = "0xA7F5F0", Offset = "0xA7F5F0", VA = "0xA7F5F0")]
        public void Resetta()
        {
            // Il puck fermo sulla battuta di chi ha il turno, le racchette al loro posto
            puck.position = (turno == Giocatore.Rosso ? posizioneTurnoGiocatoreRosso : posizioneTurnoGiocatoreBlu).position;
            puck.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
            paddleRosso.transform.position = posizionePaddleRossoIniziale.position;
            paddleBlu.transform.position = posizionePaddleBluIniziale.position;
            // The rally count goes back to zero before CalcolaDifficolta, so every point starts at
            // full difficulty again.
            collisioniMatch = 0;
            CalcolaDifficolta();
            // This is set last, so FixedUpdate never runs while the puck and paddles are only
            // partly placed.
            canTap = true;
        }

        [global::Il2CppDummyDll.AddressAttribute(RVA = "0xA7F774", Offset = "0xA7F774", VA = "0xA7F774")]
        public void PuckCollisione()
        {
            // Più lungo è lo scambio, più la CPU cala: a collisioniMatchPerDifficoltaMinima tocchi è al minimo della sua difficoltà
            collisioniMatch++;
            // difficoltaCalcolata is refreshed before it is read as the upper end of the lerp.
            CalcolaDifficolta();
            // With collisioniMatchPerDifficoltaMinima at 10 and 5 hits, t is 0.5, so the
            // difficulty sits halfway between difficoltaCalcolata and the range's x. Lerp clamps t
            // to 0..1, so more hits stay at the minimum, and a threshold of 0 gives infinity and
            // jumps straight to the minimum.
            ImpostaDifficolta(Mathf.Lerp(difficoltaCalcolata, PrendiIntervalloDifficolta().x, collisioniMatch / (float)collisioniMatchPerDifficoltaMinima));
        }

        /// <summary>
        /// Il puck in campo (limitiCampo: l'angolo in basso a sinistra e quello in alto a destra): oltre il fondo è gol
        /// di chi attacca quella porta (il Rosso in basso, il Blu in alto), sulle sponde rimbalza, su una racchetta rimbalza
        /// prendendone la spinta, fino a velocitaMassimaPuck
        /// </summary>
        private void FixedUpdate()
        {
            const float velocitaMassimaPuck = 20f;
            // The guard on canTap makes Punto fire once per goal, because Punto clears canTap.
            if (!inizializzato || vinto || !canTap) return;

            // limitiCampo needs at least two entries: [0] is the bottom-left corner and [1] is the
            // top-right corner.
            Vector2 minimo = limitiCampo[0].position, massimo = limitiCampo[1].position, posizione = puck.position;
            var corpo = puck.GetComponent<Rigidbody2D>();
            float raggio = puck.GetComponent<CircleCollider2D>().radius;
            // A goal is decided on the puck's centre crossing the end line, with no radius margin.
            if (posizione.y < minimo.y) { Punto(Giocatore.Blu); return; }
            if (posizione.y > massimo.y) { Punto(Giocatore.Rosso); return; }
            // The velocity flips only while it points outward, so a puck still inside the margin
            // after bouncing is not flipped back on the next step.
            if (posizione.x < minimo.x + raggio && corpo.velocity.x < 0 || posizione.x > massimo.x - raggio && corpo.velocity.x > 0)
                corpo.velocity = new Vector2(-corpo.velocity.x, corpo.velocity.y);

            foreach (var paddle in new[] { paddleRosso, paddleBlu })
            {
                // Le posizioni dopo questo passo di fisica: il colpo si vede prima che il puck entri nella racchetta
                var velocitaPaddle = paddle.GetComponent<Rigidbody2D>().velocity;
                var normale = posizione - (Vector2)paddle.transform.position + (corpo.velocity - velocitaPaddle) * Time.fixedDeltaTime;
                // Pairs that are not touching are skipped, and so are pairs whose relative
                // velocity already points apart (dot of 0 or more), so one contact gives a single
                // bounce.
                if (normale.magnitude > paddle.raggioPaddle + raggio || Vector2.Dot(corpo.velocity - velocitaPaddle, normale) >= 0) continue;
                // The bounce is computed in the paddle's frame and the paddle's velocity is added
                // back. A still puck resting on top of a paddle that moves up at 5 has a relative
                // velocity of (0,-5), which reflects to (0,5) and comes out as (0,10), then is
                // capped at 20.
                corpo.velocity = Vector2.ClampMagnitude(Vector2.Reflect(corpo.velocity - velocitaPaddle, normale.normalized) + velocitaPaddle, velocitaMassimaPuck);
                // Each paddle is tested in the same step, so both can count a hit in one step.
                PuckCollisione();
            }
        }

        [global::Il2CppDummyDll.AddressAttribute(RVA = "0xA7F83C", Offset = "0xA7F83C", VA = "0xA7F83C")]
        public ControllerHockey()
        {
        }

        [global::Il2CppDummyDll.TokenAttribute(Token = "0x400190E")]
        [global::Il2CppDummyDll.FieldOffsetAttribute(Offset = "0x7C")]
        public Giocatore turno;

        [global::Il2CppDummyDll.TokenAttribute(Token = "0x400190F")]
        [global::Il2CppDummyDll.FieldOffsetAttribute(Offset = "0x80")]
        public Transform[] limitiCampo;

        [global::Il2CppDummyDll.TokenAttribute(Token = "0x4001910")]
        [global::Il2CppDummyDll.FieldOffsetAttribute(Offset = "0x88")]
        public Transform posizioneTurnoGiocatoreRosso;

        [global::Il2CppDummyDll.TokenAttribute(Token = "0x4001911")]
        [global::Il2CppDummyDll.FieldOffsetAttribute(Offset = "0x90")]
        public Transform posizioneTurnoGiocatoreBlu;

        [global::Il2CppDummyDll.TokenAttribute(Token = "0x4001912")]
        [global::Il2CppDummyDll.FieldOffsetAttribute(Offset = "0x98")]
        public Transform posizionePaddleRossoIniziale;

        [global::Il2CppDummyDll.TokenAttribute(Token = "0x4001913")]
        [global::Il2CppDummyDll.FieldOffsetAttribute(Offset = "0xA0")]
        public Transform posizionePaddleBluIniziale;

        [global::Il2CppDummyDll.TokenAttribute(Token = "0x4001914")]
        [global::Il2CppDummyDll.FieldOffsetAttribute(Offset = "0xA8")]
        public AudioClip suonoFischio;

        [global::Il2CppDummyDll.TokenAttribute(Token = "0x4001915")]
        [global::Il2CppDummyDll.FieldOffsetAttribute(Offset = "0xB0")]
        public Transform puck;

        [global::Il2CppDummyDll.TokenAttribute(Token = "0x4001916")]
        [global::Il2CppDummyDll.FieldOffsetAttribute(Offset = "0xB8")]
        [ReadOnly]
        public int collisioniMatch;

        [global::Il2CppDummyDll.TokenAttribute(Token = "0x4001917")]
        [global::Il2CppDummyDll.FieldOffsetAttribute(Offset = "0xBC")]
        public int collisioniMatchPerDifficoltaMinima;

        [global::Il2CppDummyDll.TokenAttribute(Token = "0x4001918")]
        [global::Il2CppDummyDll.FieldOffsetAttribute(Offset = "0xC0")]
        public HockeyPaddle paddleRosso;

        [global::Il2CppDummyDll.TokenAttribute(Token = "0x4001919")]
        [global::Il2CppDummyDll.FieldOffsetAttribute(Offset = "0xC8")]
        public HockeyPaddle paddleBlu;
    }
}
