/*
 * Builds the rock-paper-scissors prefab. One loop runs twice, for red with y = -1 and for blue
 * with y = 1. Each pass creates that side's hand, three figure sprites, light and hit markers, and
 * three buttons, each bound to the matching controller choice. Every piece is handed to Imposta
 * under a name made of the side prefix and the part. After the loop, one table of name/value pairs
 * sets the timings, curves, sounds and particle systems.
 */
using System.Collections.Generic;
using CalveNor.TalviDex.RockPaperScissors;
using UnityEditor.Events;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Rendering;
using UnityEngine.UI;
using static Host.Costruttore;

namespace Host
{
    public static partial class Giochi
    {
        /// <summary>
        /// RockPaperScissors: la mano del Rosso in basso e quella del Blu in alto, con le tre figure; tre bottoni per
        /// giocatore, "SassoRosso", "CartaRosso", "ForbiciRosso" in basso e "SassoBlu", "CartaBlu", "ForbiciBlu" in alto
        /// (nel pannello che contro la CPU si spegne), ognuno con la sua luce.
        /// </summary>
        private static GameObject RockPaperScissors()
        {
            var radice = Frames.CreatePrefab("RockPaperScissors");
            var canvas = Canvas("UIRockPaperScissors", radice.transform);
            var controller = radice.AddComponent<RockPaperScissorsController>();
            var immagini = new List<Image>();
            var pannelloBlu = OggettoUI("BottoniBlu", canvas.transform);
            // Each side brings its Imposta prefix, its object suffix, a sign y that mirrors
            // positions about the centre, and its three actions in Rock, Paper, Scissor order.
            foreach (var (lato, nome, y, scelte) in new[] {
                ("red", "Rosso", -1, new UnityAction[] { controller.RedChooseRock, controller.RedChoosePaper, controller.RedChooseScissor }),
                ("blue", "Blu", 1, new UnityAction[] { controller.BlueChooseRock, controller.BlueChoosePaper, controller.BlueChooseScissor }) })
            {
                var mano = Oggetto("Mano" + nome, radice.transform, typeof(SortingGroup));
                mano.transform.localPosition = new Vector3(0, 2.5f * y, 0);
                Imposta(controller, lato + "Hand", mano.transform);
                Imposta(controller, lato + "Group", mano.GetComponent<SortingGroup>());
                Imposta(controller, lato + "NoPress", new[] { Oggetto("ManoVuota" + nome, mano.transform, typeof(SpriteRenderer)) });
                Imposta(controller, lato + "ShinePosition", Oggetto("Luce" + nome, radice.transform).transform);
                var colpo = Oggetto("Colpo" + nome, radice.transform);
                // For red (y = -1) the hand sits at (0, -2.5) and the hit point at (0, -0.5); blue
                // gets (0, 2.5) and (0, 0.5).
                colpo.transform.localPosition = new Vector3(0, 0.5f * y, 0);
                Imposta(controller, lato + "HitPosition", colpo.transform);
                // Red buttons go straight under the canvas and blue ones under BottoniBlu, so that
                // panel holds only blue controls.
                var bottoni = y < 0 ? canvas.transform : pannelloBlu.transform;
                int i = 0;
                // The figure order must match scelte, because button i is bound to scelte[i]. i =
                // 0, 1, 2 places the buttons at x -350, 0 and 350, at y ±800.
                foreach (var (figura, titolo) in new[] { ("Rock", "Sasso"), ("Paper", "Carta"), ("Scissor", "Forbici") })
                {
                    Imposta(controller, lato + figura, Oggetto(figura + nome, mano.transform, typeof(SpriteRenderer)));
                    var bottone = Bottone(titolo + nome, bottoni, null);
                    bottone.transform.localPosition = new Vector3((i - 1) * 350, 800 * y, 0);
                    UnityEventTools.AddPersistentListener(bottone.onClick, scelte[i++]);
                    // Images are collected in build order: red Rock, Paper, Scissor, then blue.
                    // They become buttonImages after the loop.
                    immagini.Add(bottone.GetComponent<Image>());
                    Imposta(controller, lato + figura + "Button", bottone.transform);
                    Imposta(controller, lato + figura + "Highlight", OggettoUI("Luce", bottone.transform, typeof(Image)));
                }
            }

            controller.punteggioPerVincere = 3;
            // One 0→1→0 curve instance serves as both swingCurve and noPressScaleCurve.
            var oscillazione = new AnimationCurve(new Keyframe(0, 0), new Keyframe(0.5f, 1), new Keyframe(1, 0));
            // Each value is boxed as object, so the literal fixes its runtime type: 2f is a float
            // where 2 would be an int. The two no-press angle curves are mirror images: red goes
            // to +15 and then -15 while blue does the reverse, both returning to 0.
            foreach (var (campo, valore) in new (string, object)[] { ("blueButtonsPanel", pannelloBlu), ("buttonImages", immagini.ToArray()),
                ("disabledColor", Color.gray), ("countdownText", Scritta("ContoAllaRovescia", canvas.transform)),
                ("swingClips", new[] { Suono("oscillazione0"), Suono("oscillazione1") }), ("rockVictorySound", Suono("vinceSasso")),
                ("paperVictorySound", Suono("vinceCarta")), ("scissorVictorySound", Suono("vinconoForbici")), ("rockButtonSound", Suono("sasso")),
                ("paperButtonSound", Suono("carta")), ("scissorButtonSound", Suono("forbici")),
                ("buttonAnimation", new AnimationCurve(new Keyframe(0, 1), new Keyframe(0.5f, 1.2f), new Keyframe(1, 1))),
                ("buttonAnimationDuration", 0.2f), ("initialDelay", 2f), ("swingTime", 0.4f), ("swingCurve", oscillazione),
                ("timeBetweenSwings", 0.2f), ("swingAngle", 30f), ("hitTime", 0.2f), ("yOffsetAtHit", 0.5f), ("delayBetweenRounds", 0.5f),
                ("shine", Oggetto("Luccichio", radice.transform).AddComponent<ParticleSystem>()),
                ("hit", Oggetto("Urto", radice.transform).AddComponent<ParticleSystem>()), ("timeAfterShine", 0.5f), ("timeAfterHit", 0.5f),
                ("noPressSwingTime", 0.6f), ("originalHandScale", 1f), ("noPressHandScale", 0.8f), ("noPressScaleCurve", oscillazione),
                ("noPressRedAngle", new AnimationCurve(new Keyframe(0, 0), new Keyframe(0.25f, 15), new Keyframe(0.75f, -15), new Keyframe(1, 0))),
                ("noPressBlueAngle", new AnimationCurve(new Keyframe(0, 0), new Keyframe(0.25f, -15), new Keyframe(0.75f, 15), new Keyframe(1, 0))) })
                Imposta(controller, campo, valore);
            return radice;
        }
    }
}
