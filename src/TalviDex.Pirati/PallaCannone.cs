/*
 * Moves one pooled cannonball. Each physics step sets its velocity from direzione and velocita,
 * and the ball scores a hit once it is closer to a ship's anchor than that ship's shield marker.
 * Entering a ship's trigger moves the ball to the layer of the other side. A solid collision
 * mirrors direzione along the dominant axis of contact and raises the speed. The collision that
 * comes after ten bounces sends the ball back to the pool through Resetta.
 */
using UnityEngine;

namespace CalveNor.TalviDex.Pirati
{
    public class PallaCannone : MonoBehaviour
    {
        public float velocita;
        public float incrementoVelocita;
        public float velocitaMassima;

        public ControllerPirati controller;

        public Vector3 direzione;
        public Rigidbody2D rigid;

        /// <summary>
        /// Captured in Start so that Resetta can undo the speed increments.
        /// </summary>
        private float velocitaIniziale;
        private int rimbalzi;

        [ReadOnly]
        public Collider2D ultimoColliderColpito;

        void Start()
        {
            velocitaIniziale = velocita;
        }

        /// <summary>
        /// La palla corre nella sua direzione alla sua velocità; passato il punto di non ritorno dello scudo di una nave,
        /// la colpisce e torna nella pool
        /// </summary>
        private void FixedUpdate()
        {
            // Velocity is set outright every step, so speed and heading come only from velocita
            // and direzione.
            rigid.velocity = direzione.normalized * velocita;
            foreach (NavePirata nave in new[] { controller.naveRossa, controller.naveBlu })
            {
                Scudo scudo = nave.scudo.GetComponent<Scudo>();
                // The hit radius is the distance from the anchor to the shield's marker. The check
                // holds whether or not the shield object is active.
                float distanzaNonRitorno = Vector3.Distance(scudo.puntoDiNonRitornoPalla.position, nave.ancora.position);
                if (Vector3.Distance(transform.position, nave.ancora.position) > distanzaNonRitorno) continue;
                // The point goes to the Giocatore stored on that Scudo. The return skips checking
                // the second ship.
                controller.Colpito(scudo.Colpito());
                Resetta();
                return;
            }
        }

        private void OnTriggerEnter2D(Collider2D collider)
        {
            // A repeated enter on the same collider is ignored until a different collider is
            // touched.
            if (collider == ultimoColliderColpito) return;
            ultimoColliderColpito = collider;
            NavePirata naveColpita = collider.GetComponent<NavePirata>();
            // After Player1's ship the ball moves to layer PalleP2, and after Player2's ship to
            // PalleP1.
            if (naveColpita.CompareTag("Player1"))
            {
                CambiaLayer("PalleP2");
            }
            else if (naveColpita.CompareTag("Player2"))
            {
                CambiaLayer("PalleP1");
            }
        }

        void CambiaLayer(string nomeLayer)
        {
            gameObject.layer = LayerMask.NameToLayer(nomeLayer);
        }

        void OnCollisionEnter2D(Collision2D collision)
        {
            // Once ten bounces have been counted, the next collision explodes the ball instead of
            // bouncing it.
            if (rimbalzi >= 10)
            {
                Esplodi();
                return;
            }

            if (velocita < velocitaMassima)
            {
                velocita += incrementoVelocita;
            }

            // This offset chooses the mirrored axis. For example, (0.2, -3) is mostly vertical
            // with y below zero, so it gives case 0 and direzione.y flips.
            Vector3 posizioneData = collision.collider.transform.position - transform.position;
            bool verticale = true;
            int caso = -1;
            if (Mathf.Abs(posizioneData.x) > Mathf.Abs(posizioneData.y))
            {
                verticale = false;
            }

            if (posizioneData.y < 0)
            {
                if (verticale) caso = 0;
            }
            else
            {
                if (verticale) caso = 1;
            }

            if (posizioneData.x < 0)
            {
                if (!verticale) caso = 2;
            }
            else
            {
                if (!verticale) caso = 3;
            }

            // Vertical contacts (cases 0 and 1) flip y, and horizontal ones (cases 2 and 3) flip
            // x. When |x| equals |y| the contact counts as vertical.
            switch (caso)
            {
                case 0:
                    direzione = new Vector3(direzione.x, -direzione.y, 0f);
                    break;
                case 1:
                    direzione = new Vector3(direzione.x, -direzione.y, 0f);
                    break;
                case 2:
                    direzione = new Vector3(-direzione.x, direzione.y, 0f);
                    break;
                case 3:
                    direzione = new Vector3(-direzione.x, direzione.y, 0f);
                    break;
            }

            rimbalzi++;

            rigid.AddForce(direzione * velocita);
        }

        private void Esplodi()
        {
            Debug.LogFormat(gameObject, "Faccio Boom", "Danni nuovi");
            Resetta();
        }

        public void Resetta()
        {
            // Speed and bounce count go back to their starting values before the ball is reused.
            velocita = velocitaIniziale;
            gameObject.SetActive(false);
            rimbalzi = 0;
            rigid.velocity = Vector2.zero;
        }
    }
}
