/*
 * Builds the air hockey prefab by hand: a root carrying a ControllerHockey, empty marker objects
 * whose local positions the controller reads as field bounds, serve spots and paddle start spots,
 * a free-sliding puck and two touch-driven paddles. The start markers must exist before the
 * paddles, because each paddle copies its start marker's local position when it is created. All
 * objects are children of the same root, so every coordinate here is in the root's local space.
 */
using CalveNor.TalviDex.AirHockey;
using UnityEngine;
using static Host.Costruttore;

namespace Host
{
    public static partial class Giochi
    {
        /// <summary>
        /// AirHockey: il campo tra "CampoMin" (in basso a sinistra) e "CampoMax" (in alto a destra), il "Puck", le racchette
        /// toccabili "PaddleRosso" (in basso) e "PaddleBlu" (in alto) con i loro posti d'inizio ("InizioRosso", "InizioBlu")
        /// e le battute del puck ("BattutaRosso", "BattutaBlu").
        /// </summary>
        private static GameObject AirHockey()
        {
            var radice = Frames.CreatePrefab("AirHockey");
            var hockey = radice.AddComponent<ControllerHockey>();
            hockey.punteggioPerVincere = 3;
            hockey.intervalloDifficoltaEasy = new Vector2(0.2f, 0.4f);
            hockey.intervalloDifficoltaMedium = new Vector2(0.4f, 0.7f);
            hockey.intervalloDifficoltaHard = new Vector2(0.7f, 1f);
            hockey.differenzaDiPunteggioPerEstremiDifficolta = 2;
            hockey.collisioniMatchPerDifficoltaMinima = 10;
            hockey.suonoFischio = Suono("fischio");
            // The two corners span x from -2.5 to 2.5 and y from -4.5 to 4.5, a field 5 units wide
            // and 9 tall centred on the root.
            hockey.limitiCampo = new[] { Punto("CampoMin", radice, -2.5f, -4.5f), Punto("CampoMax", radice, 2.5f, 4.5f) };
            // The serve spots sit 1.5 units each side of the centre line, mirrored for the two
            // players.
            hockey.posizioneTurnoGiocatoreRosso = Punto("BattutaRosso", radice, 0, -1.5f);
            hockey.posizioneTurnoGiocatoreBlu = Punto("BattutaBlu", radice, 0, 1.5f);
            hockey.posizionePaddleRossoIniziale = Punto("InizioRosso", radice, 0, -3.5f);
            hockey.posizionePaddleBluIniziale = Punto("InizioBlu", radice, 0, 3.5f);

            // The puck starts exactly on the red serve spot (0, -1.5), so the first serve is
            // red's.
            hockey.puck = Punto("Puck", radice, 0, -1.5f);
            hockey.puck.gameObject.AddComponent<SpriteRenderer>().sprite = Immagine("puck");
            hockey.puck.gameObject.AddComponent<CircleCollider2D>().radius = 0.3f;
            var corpo = hockey.puck.gameObject.AddComponent<Rigidbody2D>();
            // The table is seen from above, so gravity is off and only drag, 0.3 here, slows the
            // puck between hits.
            corpo.gravityScale = 0;
            corpo.drag = 0.3f;

            // The controller's start-position fields are already set at this point, and Racchetta
            // reads them for its position.
            hockey.paddleRosso = Racchetta("PaddleRosso", Giocatore.Rosso, hockey.posizionePaddleRossoIniziale, hockey);
            hockey.paddleBlu = Racchetta("PaddleBlu", Giocatore.Blu, hockey.posizionePaddleBluIniziale, hockey);
            return radice;

            // Static local function, so it cannot capture the outer radice and takes the parent as
            // a parameter instead.
            static Transform Punto(string nome, GameObject radice, float x, float y)
            {
                var punto = Oggetto(nome, radice.transform).transform;
                punto.localPosition = new Vector3(x, y, 0);
                return punto;
            }

            static HockeyPaddle Racchetta(string nome, Giocatore giocatore, Transform inizio, ControllerHockey hockey)
            {
                // Puck, paddles and start markers all hang from the same root, so copying the
                // local x and y puts the paddle on its start marker; it is a separate object, and
                // moving it leaves the marker in place.
                var racchetta = Punto(nome, hockey.gameObject, inizio.localPosition.x, inizio.localPosition.y).gameObject;
                racchetta.AddComponent<SpriteRenderer>().sprite = Immagine(nome);
                racchetta.AddComponent<CircleCollider2D>().radius = 0.5f;
                // Kinematic, so the puck cannot push it, but it still collides with the dynamic
                // puck.
                racchetta.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
                // The Touchable and the HockeyPaddle on the same object get the same player.
                racchetta.AddComponent<Touchable>().giocatore = giocatore;
                var paddle = racchetta.AddComponent<HockeyPaddle>();
                paddle.giocatore = giocatore;
                // Matches the 0.5 radius of the collider added above; change both together.
                paddle.raggioPaddle = 0.5f;
                paddle.velocitaLerp = 20;
                paddle.modificatoreLerpCPU = 0.4f;
                paddle.controllerLivello = hockey;
                return paddle;
            }
        }
    }
}
