/*
 * Builds the HotPotato prefab: two characters facing each other, a potato with a shadow and a fall
 * effect, and a HotPotatoController wired to all of them. Personaggio builds each character's
 * hierarchy first (body, arm, hand, two arm sprites). It then adds the components and hands the
 * arm, hand, collider and aim angles to Character. The potato gets a Rigidbody2D with gravity off
 * and a Ball component. The controller then receives the potato, both characters with red first,
 * the sounds and the per-difficulty aim snap, speed ranges and curves.
 */
using CalveNor.TalviDex.HotPotato;
using UnityEngine;
using static Host.Costruttore;

namespace Host
{
    public static partial class Giochi
    {
        /// <summary>
        /// HotPotato: "PersonaggioRosso" in basso e "PersonaggioBlu" in alto, ognuno col braccio che mira all'altro e la mano
        /// dove sta la patata; la "Patata" con la sua ombra e l'effetto della caduta.
        /// </summary>
        private static GameObject HotPotato()
        {
            var radice = Frames.CreatePrefab("HotPotato");
            // Red stands at y -3 aiming 0 degrees and Blue at y 3 aiming 180. The hand sits 0.6 up
            // the arm's local y, so Red's hand points up toward Blue and Blue's, turned half a
            // circle, points down toward Red.
            Character Personaggio(Giocatore colore, float y, float mira)
            {
                var corpo = Oggetto("Personaggio" + colore, radice.transform);
                corpo.transform.localPosition = new Vector3(0, y, 0);
                var braccio = Oggetto("Braccio" + colore, corpo.transform);
                var mano = Oggetto("Mano" + colore, braccio.transform);
                mano.transform.localPosition = new Vector3(0, 0.6f, 0);
                var bracciaAttive = Oggetto("BracciaAttive" + colore, braccio.transform, typeof(SpriteRenderer));
                var bracciaFerme = Oggetto("BracciaFerme" + colore, braccio.transform, typeof(SpriteRenderer));
                // I componenti dopo la gerarchia, come in un prefab
                corpo.AddComponent<SpriteRenderer>().sprite = Immagine("Personaggio" + colore);
                var cerchio = corpo.AddComponent<CircleCollider2D>();
                cerchio.radius = 0.7f;
                cerchio.isTrigger = true;
                var personaggio = corpo.AddComponent<Character>();
                // The arm, not the body, is passed as myTransform, so turning it swings the hand
                // and whatever is parented there while the body stays still.
                Imposta(personaggio, "myTransform", braccio.transform);
                Imposta(personaggio, "color", colore);
                Imposta(personaggio, "ballPivot", mano.transform);
                Imposta(personaggio, "circleCollider", cerchio);
                // Initial and aiming angles start equal, so each character begins already facing
                // its opponent.
                Imposta(personaggio, "initialEulerAngle", new Vector3(0, 0, mira));
                Imposta(personaggio, "aimingEulerAngle", new Vector3(0, 0, mira));
                Imposta(personaggio, "armsActive", bracciaAttive);
                Imposta(personaggio, "armsInactive", bracciaFerme);
                return personaggio;
            }

            // The array order fixes the characters list: index 0 is Red, index 1 is Blue.
            var personaggi = new[] { Personaggio(Giocatore.Rosso, -3f, 0f), Personaggio(Giocatore.Blu, 3f, 180f) };
            var patata = Oggetto("Patata", radice.transform);
            var ombra = Oggetto("Ombra", patata.transform, typeof(SpriteRenderer));
            var caduta = Oggetto("Caduta", radice.transform, typeof(ParticleSystem));
            var sprite = patata.AddComponent<SpriteRenderer>();
            patata.AddComponent<CircleCollider2D>().radius = 0.25f;
            // Gravity scale 0 keeps world gravity from pulling the potato; it moves only by what
            // scripts give it.
            patata.AddComponent<Rigidbody2D>().gravityScale = 0f;
            var palla = patata.AddComponent<Ball>();
            Imposta(palla, "shadow", ombra.transform);
            Imposta(palla, "distanceMultiplier", 0.5f);

            var hotPotato = radice.AddComponent<HotPotatoController>();
            hotPotato.punteggioPerVincere = 3;
            Imposta(hotPotato, "ball", patata.transform);
            Imposta(hotPotato, "ballCode", palla);
            Imposta(hotPotato, "characters", personaggi);
            Imposta(hotPotato, "potatoFallEffect", caduta.GetComponent<ParticleSystem>());
            Imposta(hotPotato, "ballSpriteRenderer", sprite);
            Imposta(hotPotato, "ballOriginalColor", new Color(0.9f, 0.75f, 0.4f));
            Imposta(hotPotato, "maxAngle", 60f);
            Imposta(hotPotato, "throwSpeed", 8f);
            Imposta(hotPotato, "maxThrowDistance", 7f);
            Imposta(hotPotato, "throwingClip", Suono("lancio"));
            Imposta(hotPotato, "catchClip", Suono("presa"));
            Imposta(hotPotato, "potatoFallClip", Suono("caduta"));
            hotPotato.easyAngleSnap = 20f;
            hotPotato.mediumAngleSnap = 15f;
            hotPotato.hardAngleSnap = 10f;
            // Each difficulty pairs a min-max speed range with a two-key curve that falls from
            // time 0 to time 1: easy from 0.5 to 0.2, medium from 0.8 to 0.4, hard from 0.95 to
            // 0.7.
            hotPotato.speedEasyMinMax = new Vector2(90f, 180f);
            hotPotato.easyCurve = new AnimationCurve(new Keyframe(0f, 0.5f), new Keyframe(1f, 0.2f));
            hotPotato.speedMediumMinMax = new Vector2(120f, 240f);
            hotPotato.mediumCurve = new AnimationCurve(new Keyframe(0f, 0.8f), new Keyframe(1f, 0.4f));
            hotPotato.speedHardMinMax = new Vector2(150f, 300f);
            hotPotato.hardCurve = new AnimationCurve(new Keyframe(0f, 0.95f), new Keyframe(1f, 0.7f));
            return radice;
        }
    }
}
