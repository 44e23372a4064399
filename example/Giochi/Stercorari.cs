/*
 * Builds the dung-beetle prefab: a walled field, a dung ball driven by PallinaLetame and its own
 * Rigidbody2D, and two ladybug bumpers. It adds two beetles, each with an eight-direction
 * joystick, and the ControllerStercorari that all of them point back to. The walls and ladybugs
 * carry only colliders. The ball and the beetles carry a Rigidbody2D plus a Contatto, which on
 * every contact frame pushes the body out along the contact normal and changes its velocity along
 * it.
 */
using CalveNor.TalviDex.Stercorari;
using UnityEngine;
using static Host.Costruttore;

namespace Host
{
    public static partial class Giochi
    {
        /// <summary>
        /// Stercorari: lo "Sterco" nel mezzo del campo chiuso dalle quattro "Sponda", lo "StercorarioRosso" sotto e lo
        /// "StercorarioBlu" sopra, le "Coccinella0" e "Coccinella1", le linee del traguardo ("LineaTraguardoRossa" in alto,
        /// "LineaTraguardoBlu" in basso) e i joystick "JoystickRosso" (in basso) e "JoystickBlu" (in alto) con i punti
        /// "Nord", "NordEst".. "NordOvest" (per esempio "NordRosso") dove portare il dito.
        /// </summary>
        private static GameObject Stercorari()
        {
            var radice = Frames.CreatePrefab("Stercorari");
            var controller = radice.AddComponent<ControllerStercorari>();
            controller.punteggioPerVincere = 3;
            controller.intervalloDifficoltaEasy = new Vector2(0.2f, 0.4f);
            controller.intervalloDifficoltaMedium = new Vector2(0.4f, 0.7f);
            controller.intervalloDifficoltaHard = new Vector2(0.7f, 1f);
            controller.differenzaDiPunteggioPerEstremiDifficolta = 2;
            controller.suonoFischio = Suono("fischio");
            // The red finish line is at the top, y 4, and the blue one at the bottom, y -4,
            // opposite each beetle's starting half.
            controller.lineaTraguardoRossa = Punto("LineaTraguardoRossa", radice.transform, 0, 4f);
            controller.lineaTraguardoBlu = Punto("LineaTraguardoBlu", radice.transform, 0, -4f);
            // The side walls at x ±2.7 are 0.2 thick and 10 tall, and the end walls at y ±4.9 are
            // 5.6 wide. The free field therefore runs from -2.6 to 2.6 across and -4.8 to 4.8
            // along, and the end walls reach x ±2.8 to close the corners.
            foreach (var (x, y, larghezza, altezza) in new[] { (-2.7f, 0f, 0.2f, 10f), (2.7f, 0f, 0.2f, 10f), (0f, -4.9f, 5.6f, 0.2f), (0f, 4.9f, 5.6f, 0.2f) })
                Punto("Sponda", radice.transform, x, y).gameObject.AddComponent<BoxCollider2D>().size = new Vector2(larghezza, altezza);

            var sterco = Punto("Sterco", radice.transform, 0, 0);
            var letame = sterco.gameObject.AddComponent<PallinaLetame>();
            letame.intervalloInner = new Vector2(0.5f, 1.2f);
            letame.intervalloOutline = new Vector2(0.6f, 1.3f);
            letame.intervalloCollider = new Vector2(0.6f, 1.3f);
            letame.intervalloMassa = new Vector2(1f, 3f);
            letame.distanzaMassimaIngrandimento = 10f;
            letame.bordo = Oggetto("Bordo", sterco, typeof(SpriteRenderer)).transform;
            letame.inner = Oggetto("Inner", sterco, typeof(SpriteRenderer)).transform;
            letame.ombra = Oggetto("Ombra", sterco, typeof(SpriteRenderer)).transform;
            letame.texture = Oggetto("Texture", letame.inner, typeof(SpriteRenderer)).transform;
            letame.colliderCerchio = sterco.gameObject.AddComponent<CircleCollider2D>();
            letame.myRigidbody = sterco.gameObject.AddComponent<Rigidbody2D>();
            letame.myRigidbody.gravityScale = 0;
            letame.myRigidbody.drag = 1f;
            letame.controller = controller;
            // The ball rebounds with elasticity 0.3; the beetles' Contatto keeps the field's
            // default 0, so the (1 + elasticita) factor is 1 for them.
            sterco.gameObject.AddComponent<Contatto>().elasticita = 0.3f;
            controller.letame = letame;

            // The two ladybugs are mirrored through the centre, one upper left and one lower
            // right.
            foreach (var (nome, x, y) in new[] { ("Coccinella0", -1.5f, 1.3f), ("Coccinella1", 1.5f, -1.3f) })
            {
                var oggetto = Punto(nome, radice.transform, x, y);
                oggetto.gameObject.AddComponent<CircleCollider2D>().radius = 0.3f;
                var coccinella = oggetto.gameObject.AddComponent<CoccinellaBumper>();
                coccinella.potenza = 2f;
                coccinella.velocitaAperturaAli = 5f;
                coccinella.velocitaChiusuraAli = 3f;
                coccinella.curvaAperturaAli = coccinella.curvaChiusuraAli = AnimationCurve.Linear(0, 0, 1, 1);
                coccinella.suonoCoccinella = Suono("coccinella");
                coccinella.alaSinistra = Oggetto("AlaSinistra", oggetto, typeof(SpriteRenderer));
                coccinella.alaDestra = Oggetto("AlaDestra", oggetto, typeof(SpriteRenderer));
                coccinella.rotazioneAlaSinistra = Oggetto("AlaSinistraAperta", oggetto).transform;
                coccinella.rotazioneAlaSinistra.localRotation = Quaternion.Euler(0, 0, 60);
                coccinella.rotazioneAlaDestra = Oggetto("AlaDestraAperta", oggetto).transform;
                coccinella.rotazioneAlaDestra.localRotation = Quaternion.Euler(0, 0, -60);
            }

            var controlli = Canvas("Controlli", radice.transform);
            // Red starts below at y -2.5 with its joystick at -750, blue above at 2.5 with its
            // joystick at 750.
            controller.stercorarioRosso = Stercorario(Giocatore.Rosso, -2.5f, -750);
            controller.stercorarioBlu = Stercorario(Giocatore.Blu, 2.5f, 750);
            return radice;

            Stercorario Stercorario(Giocatore giocatore, float y, float yJoystick)
            {
                var oggetto = Punto("Stercorario" + giocatore, radice.transform, 0, y);
                var mesh = Oggetto("Mesh", oggetto, typeof(SpriteRenderer)).transform;
                mesh.rotation = Quaternion.Euler(0, 0, giocatore == Giocatore.Rosso ? 0 : 180);
                var joystick = Joystick<JoystickMobile>("Joystick" + giocatore, controlli, yJoystick);
                // Eight points at 150 UI units in each direction, diagonals at (±150, ±150); each
                // name joins direction and player, for example NordEstRosso.
                foreach (var (verso, x, yVerso) in new[] { ("Nord", 0, 1), ("NordEst", 1, 1), ("Est", 1, 0), ("SudEst", 1, -1), ("Sud", 0, -1), ("SudOvest", -1, -1), ("Ovest", -1, 0), ("NordOvest", -1, 1) })
                    ((RectTransform)OggettoUI(verso + giocatore, joystick.transform).transform).anchoredPosition = new Vector2(x * 150, yVerso * 150);

                oggetto.gameObject.AddComponent<CircleCollider2D>().radius = 0.3f;
                // A second, larger trigger circle of 0.4 around the solid 0.3 one reports overlaps
                // slightly before the solid circle touches.
                var sensore = oggetto.gameObject.AddComponent<CircleCollider2D>();
                sensore.radius = 0.4f;
                sensore.isTrigger = true;
                var stercorario = oggetto.gameObject.AddComponent<Stercorario>();
                stercorario.giocatore = giocatore;
                stercorario.velocitaMovimento = 3f;
                stercorario.velocitaRidotta = 2f;
                stercorario.velocitaLerpRotazione = 10f;
                stercorario.scartoDistanzaLetame = 0.5f;
                stercorario.sogliaFermo = 0.2f;
                stercorario.velocitaMassimaPassi = 3f;
                stercorario.volumePassiMassimo = 0.6f;
                stercorario.angoloRotazioneTestaMassimo = 15f;
                stercorario.velocitaRotazioneTesta = 12f;
                stercorario.intervalloDurataFollia = new Vector2(1f, 2f);
                stercorario.intervalloFrequenzaFollia = new Vector2(1f, 3f);
                stercorario.animator = oggetto.gameObject.AddComponent<Animator>();
                stercorario.mesh = mesh;
                stercorario.testa = Oggetto("Testa", mesh, typeof(SpriteRenderer)).transform;
                stercorario.controller = controller;
                stercorario.suonoPassi = oggetto.gameObject.AddComponent<AudioSource>();
                stercorario.joystick = joystick;
                stercorario.myRigid = oggetto.gameObject.AddComponent<Rigidbody2D>();
                stercorario.myRigid.gravityScale = 0;
                oggetto.gameObject.AddComponent<Contatto>();
                return stercorario;
            }
        }
    }

    /// <summary>
    /// Il contatto che in Unity darebbe il motore fisico a un corpo che ne urta un altro: non ci entra, e ne rimbalza con
    /// la sua elasticità; contro un corpo fermo (una sponda, una coccinella) del tutto, contro uno che si muove (uno
    /// stercorario che lo spinge) tanto più quanto è più leggero
    /// </summary>
    public class Contatto : MonoBehaviour
    {
        public float elasticita;

        /// <summary>
        /// Entering a contact runs the same correction as staying in it, so the first contact frame
        /// is handled too.
        /// </summary>
        private void OnCollisionEnter2D(Collision2D urto) => OnCollisionStay2D(urto);

        private void OnCollisionStay2D(Collision2D urto)
        {
            var corpo = GetComponent<Rigidbody2D>();
            var altro = urto.collider.attachedRigidbody;
            // Only the first contact point's normal is used.
            var normale = urto.contacts[0].normal;
            float entrata = Vector2.Dot(-urto.relativeVelocity, normale);
            // A dot product of zero or more means the bodies are not closing along the normal, so
            // nothing changes.
            if (entrata >= 0) return;
            // Against a collider with no Rigidbody2D, such as a wall or a ladybug, the body takes
            // the whole correction. Otherwise its share is the other mass over the total, so with
            // other mass 1 and own mass 2 it takes 1/3.
            float quota = altro == null ? 1 : altro.mass / (altro.mass + corpo.mass);
            // entrata is negative here, so the body moves along the normal by the closing speed
            // times its share over one physics step.
            corpo.position -= normale * entrata * quota * Time.fixedDeltaTime;
            // With elasticita 0.3, a static wall and entrata -2, the velocity changes by 2 × 1.3 =
            // 2.6 along the normal.
            corpo.velocity -= normale * entrata * (1 + elasticita) * quota;
        }
    }
}
