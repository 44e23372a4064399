using UnityEngine;

namespace CalveNor.TalviDex.Fishing
{
    public class Pesce : MonoBehaviour
    {
        [Header("PROPRIETA'")]
        [ReadOnly] public float velocitaIdle;
        public float velocitaIdleMinima;
        public float velocitaIdleMassima;
        public float velocitaInseguimentoMassima;
        public float velocitaLerpRotazione;
        public float sogliaPresoDallaCanna;
        private Vector3 direzioneIniziale;

        [Header("ANIMAZIONE PENDOLO")] 
        public Pendolo pendoloCorpo;
        public Pendolo pendoloCoda;
        public float velocitaMassimaAnimazionePendolo;
        public float velocitaPendoloCorpoMinima;
        public float velocitaPendoloCodaMinima;

        [Header("COMPONENTI")]
        public AudioClip suonoPreso;

        public CannaDaPesca cannaDaPescaRossa;
        public CannaDaPesca cannaDaPescaBlu;
        public CircleCollider2D collisore;

        private float velocitaPendoloCorpoIniziale;
        private float velocitaPendoloCodaIniziale;
        private Vector3 coordinataDiMorte;
        private Vector3 posizioneLastFrame;
        private float velocita;
        private float velocitaInseguimento;
        private bool isAmmaliato;
        private Giocatore ammaliatore;
        private bool isPescato;
        private Direzione direzione;

        private void Start()
           {
           }

           public void Resetta(Vector3 direzione, Vector3 coordinataDiMorte)
           {
        }

           private void Update()
           {
        }

           private void OnDrawGizmos()
           {
        }

           public void Pescato(Giocatore giocatore)
           {
        }

           private void OnTriggerEnter2D(Collider2D collider)
           {
        }
    }
}
