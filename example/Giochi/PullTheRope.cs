/*
 * Builds the tug-of-war prefab: a moving group holding the flag, win thresholds at y +2 and -2, a
 * blue input marker and two legs per player. Every controller setting and object is assigned by
 * field name through Imposta. Two UI buttons are then bound, as persistent listeners, to PullRope
 * with a player index: 1 for the red button and 0 for the blue one.
 */
using CalveNor.TalviDex.PullTheRope;
using UnityEditor.Events;
using UnityEngine;
using static Host.Costruttore;

namespace Host
{
    public static partial class Giochi
    {
        /// <summary>
        /// PullTheRope: la corda in verticale con la bandierina al centro, il Blu in alto e il Rosso in basso, ognuno con
        /// le sue gambe; le soglie di vittoria a ±2. Due bottoni, "TiraRosso" in basso e "TiraBlu" in alto, tirano la corda
        /// (PullRope con il giocatore dato nell'inspector: 1 il Rosso, 0 il Blu).
        /// </summary>
        private static GameObject PullTheRope()
        {
            var radice = Frames.CreatePrefab("PullTheRope");
            var parti = Oggetto("MovingParts", radice.transform);
            var bandierina = Oggetto("RopeFlag", parti.transform, typeof(SpriteRenderer));
            var sogliaBlu = Oggetto("BlueWinThreshhold", radice.transform);
            // The thresholds are symmetric around the flag's start at 0, so each side has to pull
            // it 2 units.
            sogliaBlu.transform.localPosition = new Vector3(0, 2, 0);
            var sogliaRossa = Oggetto("RedWinThreshhold", radice.transform);
            sogliaRossa.transform.localPosition = new Vector3(0, -2, 0);
            var testaBlu = Oggetto("BlueInput", radice.transform);
            testaBlu.transform.localPosition = new Vector3(0, 3.5f, 0);
            var gambeBlu = new GameObject[2];
            var gambeRosse = new GameObject[2];
            for (int i = 0; i < 2; i++)
            {
                gambeBlu[i] = Oggetto("GambaBlu" + i, radice.transform, typeof(SpriteRenderer));
                // The two legs of each player sit at x -0.5 and 0.5; the blue ones at y 3 and the
                // red ones at y -3.
                gambeBlu[i].transform.localPosition = new Vector3(i - 0.5f, 3, 0);
                gambeRosse[i] = Oggetto("GambaRossa" + i, radice.transform, typeof(SpriteRenderer));
                gambeRosse[i].transform.localPosition = new Vector3(i - 0.5f, -3, 0);
            }

            var controller = radice.AddComponent<ControllerPullTheRope>();
            controller.intervalloDifficoltaEasy = new Vector2(0.2f, 0.4f);
            controller.intervalloDifficoltaMedium = new Vector2(0.4f, 0.7f);
            controller.intervalloDifficoltaHard = new Vector2(0.7f, 0.95f);
            controller.differenzaDiPunteggioPerEstremiDifficolta = 2;
            Imposta(controller, "maxScore", 3);
            Imposta(controller, "yMovePerTap", 0.2f);
            // A straight line from 0.5 at time 0 to 1 at time 1; at time 0.5, for example, it
            // gives 0.75.
            Imposta(controller, "yMovementIncreaseRatio", AnimationCurve.Linear(0, 0.5f, 1, 1));
            Imposta(controller, "increaseYForHowManyTaps", 5);
            Imposta(controller, "lerpDelay", 0.2f);
            Imposta(controller, "legMovementAnimationLength", 0.05f);
            Imposta(controller, "delayAfterRoundWin", 1f);
            Imposta(controller, "winningSoundEffect", Suono("vittoria"));
            // The tap sounds are ordered blue then red, matching the indices 0 and 1 that the
            // buttons pass to PullRope.
            Imposta(controller, "playerTapSoundEffect", new[] { Suono("tiroBlu"), Suono("tiroRosso") });
            Imposta(controller, "MovingParts", parti);
            Imposta(controller, "RopeFlag", bandierina);
            Imposta(controller, "BlueWinThreshhold", sogliaBlu);
            Imposta(controller, "RedWinThreshhold", sogliaRossa);
            Imposta(controller, "BlueInput", testaBlu);
            Imposta(controller, "BlueLegs", gambeBlu);
            Imposta(controller, "RedLegs", gambeRosse);
            // The win effects are ordered the other way: index 0 is "VittoriaRosso" and index 1 is
            // "VittoriaBlu".
            Imposta(controller, "WinEffect", new[]
            {
                Oggetto("VittoriaRosso", radice.transform).AddComponent<ParticleSystem>(),
                Oggetto("VittoriaBlu", radice.transform).AddComponent<ParticleSystem>()
            });

            var canvas = Canvas("UIPullTheRope", radice.transform);
            // A null image is passed to Bottone; the int argument (1 for red, 0 for blue) is
            // stored in the persistent listener.
            UnityEventTools.AddIntPersistentListener(Bottone("TiraRosso", canvas.transform, null).onClick, controller.PullRope, 1);
            UnityEventTools.AddIntPersistentListener(Bottone("TiraBlu", canvas.transform, null).onClick, controller.PullRope, 0);
            return radice;
        }
    }
}
