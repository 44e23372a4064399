/*
 * Builds the Memory prefab: sixteen layered, tappable cards under a table object, two corner
 * points for taken pairs, and a MemoryController. The controller receives the cards, two position
 * layouts, timing values, pictures and sounds. All cards are built first. Then their MemoryCard
 * list and the grid position arrays are handed to the controller, together with card counts of 8,
 * 12 and 16 for the three difficulties.
 */
using System.Collections.Generic;
using System.Linq;
using CalveNor.TalviDex.Memory;
using UnityEngine;
using UnityEngine.Rendering;
using static Host.Costruttore;

namespace Host
{
    public static partial class Giochi
    {
        /// <summary>
        /// Memory: sedici carte toccabili ("Carta0".."Carta15"), ognuna col retro, il fronte, l'immagine e l'ombra; in Facile
        /// le prime otto vanno sulla griglia 3x3 da sinistra a destra e dall'alto in basso senza il centro, altrimenti sulla 4x4
        /// (dodici in Medio); le coppie prese vanno agli angoli in basso, a sinistra il Rosso e a destra il Blu.
        /// </summary>
        private static GameObject Memory()
        {
            var radice = Frames.CreatePrefab("Memory");
            var tavolo = Oggetto("Tavolo", radice.transform);
            var carte = new List<MemoryCard>();
            for (int i = 0; i < 16; i++)
            {
                var carta = Oggetto("Carta" + i, tavolo.transform);
                var ombra = Oggetto("Ombra", carta.transform);
                ombra.AddComponent<SpriteRenderer>().sprite = Immagine("ombra");
                var fronte = Oggetto("Fronte", carta.transform);
                // Within each card the back draws over the picture (28 over 27) and the picture
                // over the front (26); the shadow keeps the default order underneath. The
                // SortingGroup added below keeps each card's layers together as one unit when
                // cards overlap.
                fronte.AddComponent<SpriteRenderer>().sortingOrder = 26;
                var retro = Oggetto("Retro", carta.transform);
                var spriteRetro = retro.AddComponent<SpriteRenderer>();
                spriteRetro.sprite = Immagine("retro");
                spriteRetro.sortingOrder = 28;
                var immagine = Oggetto("Immagine", carta.transform).AddComponent<SpriteRenderer>();
                immagine.sortingOrder = 27;
                // The 1.1 by 1.1 collider is the card's touch area.
                carta.AddComponent<BoxCollider2D>().size = new Vector2(1.1f, 1.1f);
                var memoryCard = carta.AddComponent<MemoryCard>();
                foreach (var (campo, valore) in new (string, object)[] { ("shadow", ombra.transform), ("picture", immagine), ("front", fronte),
                    ("back", retro), ("tf", carta.transform) })
                    Imposta(memoryCard, campo, valore);
                memoryCard.sortingGroup = carta.AddComponent<SortingGroup>();
                carte.Add(memoryCard);
            }
            // The corners sit at x -2.2 for Red and 2.2 for Blue, both at y -4.2 below the grids.
            var angoloRosso = Oggetto("AngoloRosso", tavolo.transform);
            angoloRosso.transform.localPosition = new Vector3(-2.2f, -4.2f, 0);
            var angoloBlu = Oggetto("AngoloBlu", tavolo.transform);
            angoloBlu.transform.localPosition = new Vector3(2.2f, -4.2f, 0);

            var memory = radice.AddComponent<MemoryController>();
            memory.intervalloDifficoltaEasy = new Vector2(0.2f, 0.6f);
            memory.intervalloDifficoltaMedium = new Vector2(0.5f, 0.8f);
            memory.intervalloDifficoltaHard = new Vector2(0.8f, 1f);
            memory.cards = carte;
            // 3x3 senza il centro, che è l'ultima; 4x4
            memory.easyPositions = new[] { 0, 1, 2, 3, 5, 6, 7, 8, 4 }.Select(p => new Vector2((p % 3 - 1) * 1.6f, (1 - p / 3) * 1.6f)).ToArray();
            // Same scheme on four columns, centred with 1.5 and spaced 1.3: i = 5 gives (-0.65,
            // 0.65), and the grid spans -1.95..1.95 on both axes.
            memory.mediumPositions = Enumerable.Range(0, 16).Select(i => new Vector2((i % 4 - 1.5f) * 1.3f, (1.5f - i / 4) * 1.3f)).ToArray();
            memory.cardFlipTime = 0.3f;
            // Eight pictures make eight pairs, enough for the sixteen cards of hard. The card
            // enter curve runs linearly from 1 down to 0.
            foreach (var (campo, valore) in new (string, object)[] {
                ("pictures", Enumerable.Range(0, 8).Select(i => Immagine("figura" + i)).ToList()), ("cam", Camera.main),
                ("redLeavePoint", angoloRosso.transform), ("blueLeavePoint", angoloBlu.transform),
                ("numCardsEasy", 8), ("numCardsMedium", 12), ("numCardsHard", 16), ("cardTripTime", 0.5f), ("timeBetweenCards", 0.03f),
                ("cardEnterCurve", AnimationCurve.Linear(0, 1, 1, 0)), ("timeLookingFlippedCards", 1f), ("timeToAllowTapAfterYourTurn", 0.3f),
                ("timeBetweenFlipAndFly", 0.5f), ("delayForBotToFlipCards", 0.8f), ("maxCardAngle", 5f), ("backgroundChangeColorTime", 0.5f),
                ("shadowOffset", new Vector2(0.08f, -0.08f)), ("shadowOffsetAtFlipLimit", new Vector2(0, 0.03f)), ("scaleAfterMatch", 0.5f),
                ("cardFlyAudio", Suono("cartaVola")), ("cardFlyAfterScoreAudio", Suono("cartaVolaPunto")), ("cardFlipAudio", Suono("cartaGira")),
                ("scoreAudio", Suono("punto")) })
                Imposta(memory, campo, valore);
            return radice;
        }
    }
}
