using CalveNor.TalviDex.Beyblade;
using UnityEngine;
using static Host.Costruttore;
using Trottola = CalveNor.TalviDex.Beyblade.Beyblade;

namespace Host
{
    public static partial class Giochi
    {
        /// <summary>
        /// Beyblade: l'arena (un trigger 15x10 sul piano x-z, col suo pavimento), la trottola Rossa a nord e la Blu a sud,
        /// e i due joystick ("JoystickNord" in alto, "JoystickSud" in basso) che le trottole trovano da sole.
        /// </summary>
        private static GameObject Beyblade()
        {
            var radice = Frames.CreatePrefab("Beyblade");
            var beyblade = radice.AddComponent<ControllerBeyBlade>();
            beyblade.punteggioPerVincere = 3;
            beyblade.intervalloDifficoltaEasy = new Vector2(0.2f, 0.4f);
            beyblade.intervalloDifficoltaMedium = new Vector2(0.4f, 0.7f);
            beyblade.intervalloDifficoltaHard = new Vector2(0.7f, 1f);
            beyblade.differenzaDiPunteggioPerEstremiDifficolta = 2;
            var arena = radice.AddComponent<BoxCollider>();
            arena.isTrigger = true;
            arena.size = new Vector3(15, 2, 10);
            var pavimento = Oggetto("Pavimento", radice.transform).AddComponent<BoxCollider>();
            pavimento.size = new Vector3(15, 0.2f, 10);
            pavimento.center = new Vector3(0, -0.55f, 0);
            beyblade.giocatoreNORD = NuovaTrottola("TrottolaRossa", radice, Giocatore.Rosso, 2f);
            beyblade.giocatoreSUD = NuovaTrottola("TrottolaBlu", radice, Giocatore.Blu, -2f);

            var controlli = Canvas("Controlli", radice.transform);
            Joystick<Joystick_Nord>("JoystickNord", controlli, 600);
            Joystick<Joystick_Sud>("JoystickSud", controlli, -600);
            return radice;
        }

        private static Trottola NuovaTrottola(string nome, GameObject arena, Giocatore giocatore, float z)
        {
            var oggetto = Oggetto(nome, arena.transform);
            oggetto.transform.localPosition = new Vector3(0, 0, z);
            // Il motore di prova non risolve i contatti: la trottola resta sul pavimento senza gravità
            oggetto.AddComponent<Rigidbody>().useGravity = false;
            var trottola = oggetto.AddComponent<Trottola>();
            trottola.giocatore = giocatore;
            trottola.velocita = trottola.velocitaMassima = 30;
            trottola.velocitaRotazione = 10;
            trottola.collisore = oggetto.AddComponent<SphereCollider>();
            oggetto.AddComponent<Spinta>();
            trottola.spriteRotazione = Oggetto("Sprite", oggetto.transform, typeof(SpriteRenderer)).transform;
            trottola.spriteRotazione.GetComponent<SpriteRenderer>().sprite = Immagine("Trottola" + giocatore);
            return trottola;
        }

        private static T Joystick<T>(string nome, Canvas canvas, float y, float x = 0) where T : JoystickMobile
        {
            var oggetto = OggettoUI(nome, canvas.transform);
            ((RectTransform)oggetto.transform).anchoredPosition = new Vector2(x, y);
            ((RectTransform)oggetto.transform).sizeDelta = new Vector2(300, 300);
            var joystick = oggetto.AddComponent<T>();
            joystick.tipoJoystick = JoystickMobile.TipoJoystick.Statico;
            joystick.curvaSensibilita = AnimationCurve.Constant(-1, 1, 1);
            joystick.graficaJoystick = OggettoUI("Grafica", oggetto.transform);
            joystick.triggerJoystick = OggettoUI("Trigger", oggetto.transform);
            joystick.limitatoreDistanzaMassima = (RectTransform)OggettoUI("Limitatore", oggetto.transform).transform;
            joystick.manopola = (RectTransform)OggettoUI("Manopola", oggetto.transform).transform;
            return joystick;
        }
    }

    /// <summary>
    /// Il contatto che in Unity darebbe il motore fisico a due trottole che si urtano: non entrano l'una nell'altra, e quella
    /// che arriva spinge l'altra (a masse uguali si muovono insieme a metà della sua velocità); lo spostamento resta anche se il
    /// FixedUpdate della trottola ne rimette la velocità a ogni passo
    /// </summary>
    public class Spinta : MonoBehaviour
    {
        private void OnCollisionEnter(Collision urto) => OnCollisionStay(urto);

        private void OnCollisionStay(Collision urto)
        {
            var corpo = GetComponent<Rigidbody>();
            var altro = urto.collider.attachedRigidbody;
            float entrata = Vector3.Dot(-urto.relativeVelocity, urto.contacts[0].normal);
            if (altro == null || entrata >= 0) return;
            var spinta = urto.contacts[0].normal * entrata * altro.mass / (altro.mass + corpo.mass);
            corpo.position -= spinta * Time.fixedDeltaTime;
            corpo.velocity -= spinta;
        }
    }
}
