/*
 * Moves a jellyfish in a straight vertical line through repeated pushes. Spawna places it, sets it
 * to go up or down from the sign of the direction's y, and starts the first push. Each push tweens
 * it a random distance over tempoSpinta and clears isAvanzando when it completes. Update then
 * starts the next push, or deactivates the jellyfish once it is past the death coordinate. Update
 * also redraws both tentacles every frame.
 */
using UnityEngine;

namespace CalveNor.TalviDex.Fishing
{
    public class Medusa : MonoBehaviour
    {
        [Header("COMPONENTI")]
        public ParticleSystem bolle;
        public AudioClip suonoMedusa;
        public AnimationCurve curvaAnimazioneSpinta;
        /// <summary>
        /// Distance of the latest push, picked in MuoviAvanti between the minimum and maximum.
        /// </summary>
        [ReadOnly] public float potenzaSpinta;
        public float potenzaSpintaMinima;
        public float potenzaSpintaMassima;
        public float tempoSpinta;
        public Transform limiteDestro;

        public LineRenderer tentacoloSinistraOutline;
        public LineRenderer tentacoloSinistraFill;
        public LineRenderer tentacoloDestraOutline;
        public LineRenderer tentacoloDestraFill;
        public CurvaBezier curvaTentacoloSinistra;
        public CurvaBezier curvaTentacoloDestra;

        private bool isAvanzando;
        private Vector3 coordinataDiMorte;
        private Direzione direzione;
        /// <summary>
        /// Kept so Spawna can cancel a push still running when the jellyfish is reused.
        /// </summary>
        private Tween tweenMovimento;

        private void DisegnaTentacoli()
           {
            // I tentacoli pendono dai bordi della campana, dietro al verso della medusa, e ondeggiano di più nella spinta
            Vector3 bordoDestro = limiteDestro.position;
            // Mirrors the right edge through the centre: a centre at (0,0) and a right edge at
            // (1,0) give a left edge at (-1,0).
            Vector3 bordoSinistro = 2f * transform.position - bordoDestro;
            // Tentacle length is twice the half-width and points away from the direction of
            // travel; a half-width of 1 gives tentacles 2 units long.
            Vector3 dietro = (direzione == Direzione.Avanti ? Vector3.down : Vector3.up) * 2f * Vector3.Distance(bordoDestro, transform.position);
            // The two handles are offset by +onda and -onda, giving an S shape that sways more
            // during a push (0.5 of the half-width) than between pushes (0.2).
            Vector3 onda = (bordoDestro - transform.position) * (isAvanzando ? 0.5f : 0.2f);
            void Tentacolo(CurvaBezier curva, Vector3 bordo, LineRenderer outline, LineRenderer fill)
            {
                curva.puntoIniziale = bordo;
                curva.manigliaIniziale = bordo + dietro / 3f + onda;
                curva.manigliaFinale = bordo + dietro * 2f / 3f - onda;
                curva.puntoFinale = bordo + dietro;
                // The outline and fill renderers are drawn from the same curve.
                curva.Disegna(outline);
                curva.Disegna(fill);
            }
            Tentacolo(curvaTentacoloSinistra, bordoSinistro, tentacoloSinistraOutline, tentacoloSinistraFill);
            Tentacolo(curvaTentacoloDestra, bordoDestro, tentacoloDestraOutline, tentacoloDestraFill);
        }

        private void Update()
           {
            // Finita una spinta ne dà un'altra, finché non passa la coordinata di morte
            if (!isAvanzando)
            {
                // Only y is compared, and only between pushes, so a push can carry the jellyfish
                // past the limit first: going up with a death y of 10, a push ending at 10.3
                // deactivates it on the next frame.
                if (direzione == Direzione.Avanti ? transform.position.y >= coordinataDiMorte.y : transform.position.y <= coordinataDiMorte.y)
                {
                    gameObject.SetActive(false);
                    return;
                }
                MuoviAvanti();
            }
            DisegnaTentacoli();
        }

        public void MuoviAvanti()
           {
            potenzaSpinta = Random.Range(potenzaSpintaMinima, potenzaSpintaMassima);
            isAvanzando = true;
            bolle.Play();
            // The push moves only along y, by the random power just picked.
            Vector3 arrivo = transform.position + (direzione == Direzione.Avanti ? Vector3.up : Vector3.down) * potenzaSpinta;
            tweenMovimento = LorrariaTween.Muovi(gameObject, arrivo, tempoSpinta)
                .SetCurvaAnimazione(curvaAnimazioneSpinta)
                .SetOnComplete(() => isAvanzando = false);
        }

        public void Spawna(Vector3 posizione, Vector3 direzione, Vector3 coordinataDiMorte)
           {
            // La medusa sale (o scende) a spinte dalla posizione data fino alla coordinata di morte
            if (tweenMovimento != null)
                tweenMovimento.Cancella(false);
            transform.position = posizione;
            // A y of exactly zero counts as forward, which is upward.
            this.direzione = direzione.y < 0f ? Direzione.Indietro : Direzione.Avanti;
            this.coordinataDiMorte = coordinataDiMorte;
            gameObject.SetActive(true);
            AudioManager.instance.Play(suonoMedusa);
            MuoviAvanti();
        }
    }
}
