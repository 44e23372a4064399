/*
 * Builds the DotsBoxes prefab as a 3x3 board. Four rows of horizontal lines and three rows of
 * vertical lines go into separate containers, one child per row, and the cells go into a third
 * container. It then creates the audio, input, autoplay and CPU components, setting their fields
 * by name through Imposta. Last, it wires all of them into a DotsBoxesController on the root. The
 * CPU object is left inactive, and the local functions after the return build each line and each
 * sprite animation.
 */
using CalveNor.TalviDex.DotsBoxes;
using UnityEngine;
using static Host.Costruttore;

namespace Host
{
    public static partial class Giochi
    {
        /// <summary>
        /// DotsBoxes: un tavolo di 3x3 caselle ("Casella00".."Casella22", riga e colonna); le linee orizzontali
        /// "LineaO00".."LineaO32" (4 righe di 3) e verticali "LineaV00".."LineaV23" (3 righe di 4), ognuna toccabile
        /// col suo collider; ogni contenitore ha un figlio per riga, come i controller li legge.
        /// </summary>
        private static GameObject DotsBoxes()
        {
            // The spacing between neighbouring grid points, in units.
            const float passo = 1.5f;
            var radice = Frames.CreatePrefab("DotsBoxes");
            var orizzontali = Oggetto("LineeOrizzontali", radice.transform);
            var verticali = Oggetto("LineeVerticali", radice.transform);
            var caselle = Oggetto("Caselle", radice.transform);
            var controlliCPU = Oggetto("CPU", radice.transform);
            for (int r = 0; r < 4; r++)
            {
                var riga = Oggetto("RigaO" + r, orizzontali.transform);
                // x = (c - 1) * 1.5 gives -1.5, 0 and 1.5. y = (1.5 - r) * 1.5 gives 2.25, 0.75,
                // -0.75 and -2.25. Each horizontal line lies halfway between two cell rows.
                for (int c = 0; c < 3; c++) Linea("LineaO" + r + c, riga, new Vector3((c - 1) * passo, (1.5f - r) * passo, 0), new Vector2(1.2f, 0.5f));
            }
            for (int r = 0; r < 3; r++)
            {
                var riga = Oggetto("RigaV" + r, verticali.transform);
                // Vertical lines sit at x = (c - 1.5) * 1.5, that is -2.25, -0.75, 0.75 and 2.25,
                // and share the cells' row heights of 1.5, 0 and -1.5. Each cell (x from -1.5 to
                // 1.5) therefore lies between two vertical lines and two horizontal ones.
                for (int c = 0; c < 4; c++) Linea("LineaV" + r + c, riga, new Vector3((c - 1.5f) * passo, (1 - r) * passo, 0), new Vector2(0.5f, 1.2f));
                var rigaCaselle = Oggetto("RigaCaselle" + r, caselle.transform);
                for (int c = 0; c < 3; c++)
                {
                    var casella = Oggetto("Casella" + r + c, rigaCaselle.transform);
                    casella.transform.localPosition = new Vector3((c - 1) * passo, (1 - r) * passo, 0);
                    // Each cell's BoardBox gets the Transizione that Animazione creates on a child
                    // sprite.
                    Imposta(casella.AddComponent<BoardBox>(), "_spriteAnimation", Animazione(casella, "casella"));
                }
            }

            var audio = Oggetto("Audio", radice.transform).AddComponent<DotsBoxesAudio>();
            var suonoLinea = audio.gameObject.AddComponent<AudioSource>();
            suonoLinea.clip = Suono("linea");
            var suonoCasella = audio.gameObject.AddComponent<AudioSource>();
            suonoCasella.clip = Suono("casella");
            // The two AudioSources on the same object are told apart by the field they are
            // assigned to: line completed and box completed.
            Imposta(audio, "_lineCompletedSFX", suonoLinea);
            Imposta(audio, "_boxCompletedSFX", suonoCasella);
            Imposta(audio, "_redLineSoundPitch", 1f);
            Imposta(audio, "_redBoxSoundPitch", 1.2f);
            Imposta(audio, "_blueLineSoundPitch", 0.9f);
            Imposta(audio, "_blueBoxSoundPitch", 1.1f);
            var input = Oggetto("Input", radice.transform).AddComponent<DotsBoxesInput>();
            Imposta(input, "_camera", Camera.main);
            var autoplay = Oggetto("Autoplay", radice.transform).AddComponent<DotsBoxesAutoplay>();
            Imposta(autoplay, "_delayBetweenPlays", 0.05f);
            var cpu = controlliCPU.AddComponent<DotsBoxesCPU>();
            // All the values are floats, so the tuples are (string, float). Each pair is written
            // to the CPU through Imposta.
            foreach (var (campo, valore) in new[] { ("_findThreeLinerPercentageOnHard", 100f), ("_findThreeLinerPercentageOnNormal", 70f),
                ("_findThreeLinerPercentageOnEasy", 30f), ("_avoidTwoLinerPercentageOnHard", 90f), ("_avoidTwoLinerPercentageOnNormal", 50f),
                ("_avoidTwoLinerPercentageOnEasy", 10f), ("_delayToStartTurnOnHard", 0.3f), ("_delayToStartTurnOnNormal", 0.5f), ("_delayToStartTurnOnEasy", 0.8f) })
                Imposta(cpu, campo, valore);

            var dotsBoxes = radice.AddComponent<DotsBoxesController>();
            dotsBoxes.controlliGiocatoreCPU = controlliCPU;
            // The values mix components, transforms, colours, floats and an int, so the array is
            // typed as (string, object).
            foreach (var (campo, valore) in new (string, object)[] { ("_gameAudio", audio), ("_gameInput", input), ("_gameAutoplay", autoplay),
                ("_gameCPU", cpu), ("_linesRowContainer", orizzontali.transform), ("_linesColumnContainer", verticali.transform),
                ("_boxesContainer", caselle.transform), ("_lineStaticColor", Color.gray), ("_redLineColor", Color.red),
                ("_redBoxColor", new Color(1f, 0.5f, 0.5f)), ("_blueLineColor", Color.blue), ("_blueBoxColor", new Color(0.5f, 0.5f, 1f)),
                ("_turnChangeDelay", 0.5f), ("_turnEnableInputDelay", 0.1f), ("_victoryScreenDelay", 1f), ("_numberOfBoxesToEndgame", 5) })
                Imposta(dotsBoxes, campo, valore);
            // The CPU object is deactivated after the controller has received it as
            // controlliGiocatoreCPU.
            controlliCPU.SetActive(false);
            // C# local functions can be called before their declaration, so Linea and Animazione
            // work even though they are written after the return.
            return radice;

            // Una linea toccabile, con lo sprite che appare del colore di chi la traccia
            void Linea(string nome, GameObject riga, Vector3 posizione, Vector2 dimensioni)
            {
                // The line is placed in local coordinates under its row object, and its collider
                // size sets the touch area.
                var oggetto = Oggetto(nome, riga.transform);
                oggetto.transform.localPosition = posizione;
                oggetto.AddComponent<BoxCollider2D>().size = dimensioni;
                var linea = oggetto.AddComponent<BoardLine>();
                // The BoardLineTrigger sits on the same object as the BoardLine and is linked to
                // it through _lineTrigger.
                Imposta(linea, "_lineTrigger", oggetto.AddComponent<BoardLineTrigger>());
                Imposta(linea, "_spriteAnimation", Animazione(oggetto, "linea"));
            }

            // Lo sprite che appare quando la linea o la casella è presa
            static Transizione Animazione(GameObject padre, string immagine)
            {
                // The sprite is a child named "Sprite". The returned Transizione is what callers
                // store as _spriteAnimation.
                var sprite = Oggetto("Sprite", padre.transform);
                sprite.AddComponent<SpriteRenderer>().sprite = Immagine(immagine);
                return sprite.AddComponent<Transizione>();
            }
        }
    }
}
