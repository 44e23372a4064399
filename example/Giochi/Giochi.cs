/*
 * Lists the games the menu can show and turns that list into Gioco assets on demand. Each entry
 * pairs a title, a localization key, a player count and a builder method from the partial files of
 * this class. The Tutti property creates one ScriptableObject per entry and calls that entry's
 * builder to make its scene prefab. The list is cached and rebuilt when it is missing, empty, or
 * its first asset has been destroyed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Host
{
    /// <summary>
    /// I giochi che il menu mostra: per ognuno l'asset Gioco e il costruttore del suo prefab
    /// (la scena del gioco, istanziata dal Controller quando lo si sceglie).
    /// </summary>
    public static partial class Giochi
    {
        /// <summary>
        /// Entries are listed in the order that Tutti returns them. Each key is its title in lower
        /// case; BlockPuzzle, SlidingPuzzle and Solitaire are for one player, and the rest are for
        /// two.
        /// </summary>
        private static readonly (string titolo, string chiave, int giocatori, Func<GameObject> prefab)[] elenco =
        {
            ("Tris", "tris", 2, Tris),
            ("Astronavi", "astronavi", 2, Astronavi),
            ("AirHockey", "airhockey", 2, AirHockey),
            ("Beyblade", "beyblade", 2, Beyblade),
            ("Archery", "archery", 2, Archery),
            ("Basket", "basket", 2, Basket),
            ("Bombarda", "bombarda", 2, Bombarda),
            ("BallHit", "ballhit", 2, BallHit),
            ("Calcio", "calcio", 2, Calcio),
            ("Camaleonti", "camaleonti", 2, Camaleonti),
            ("Diamante", "diamante", 2, Diamante),
            ("BlockPuzzle", "blockpuzzle", 1, BlockPuzzle),
            ("Bowling", "bowling", 2, Bowling),
            ("DotsBoxes", "dotsboxes", 2, DotsBoxes),
            ("DiscoDance", "discodance", 2, DiscoDance),
            ("Duell", "duell", 2, Duell),
            ("GuardieLadri", "guardieladri", 2, GuardieLadri),
            ("Fireworks", "fireworks", 2, Fireworks),
            ("Macchinina", "macchinina", 2, Macchinina),
            ("HotPotato", "hotpotato", 2, HotPotato),
            ("Fishing", "fishing", 2, Fishing),
            ("HappyBirds", "happybirds", 2, HappyBirds),
            ("MathGame", "mathgame", 2, MathGame),
            ("Memory", "memory", 2, Memory),
            ("Minigolf", "minigolf", 2, Minigolf),
            ("Pizza", "pizza", 2, Pizza),
            ("KnifeHit", "knifehit", 2, KnifeHit),
            ("Pinguini", "pinguini", 2, Pinguini),
            ("KingYard", "kingyard", 2, KingYard),
            ("Pinball", "pinball", 2, Pinball),
            ("PingPong", "pingpong", 2, PingPong),
            ("Pittura", "pittura", 2, Pittura),
            ("Pirati", "pirati", 2, Pirati),
            ("Robot", "robot", 2, Robot),
            ("PullTheRope", "pulltherope", 2, PullTheRope),
            ("PopIt", "popit", 2, PopIt),
            ("RedHands", "redhands", 2, RedHands),
            ("Rigori", "rigori", 2, Rigori),
            ("Rane", "rane", 2, Rane),
            ("RockPaperScissors", "rockpaperscissors", 2, RockPaperScissors),
            ("Rubasoldi", "rubasoldi", 2, Rubasoldi),
            ("SlidingPuzzle", "slidingpuzzle", 1, SlidingPuzzle),
            ("Pool", "pool", 2, Pool),
            ("Spade", "spade", 2, Spade),
            ("Solitaire", "solitaire", 1, Solitaire),
            ("Sottacqua", "sottacqua", 2, Sottacqua),
            ("Sushi", "sushi", 2, Sushi),
            ("Shuriken", "shuriken", 2, Shuriken),
            ("Stercorari", "stercorari", 2, Stercorari),
            ("Topolini", "topolini", 2, Topolini),
            ("Tank", "tank", 2, Tank),
            ("Sumo", "sumo", 2, Sumo),
            ("Traffico", "traffico", 2, Traffico),
            ("WhackAMole", "whackamole", 2, WhackAMole),
            ("TapMatch", "tapmatch", 2, TapMatch),
        };

        /// <summary>
        /// Cache behind Tutti; null until Tutti is first read.
        /// </summary>
        private static List<Gioco> tutti;

        /// <summary>
        /// Gli asset dei giochi, creati una volta per mondo (Frames.Reset li distrugge)
        /// </summary>
        public static List<Gioco> Tutti
        {
            get
            {
                // Unity's == treats a destroyed object as null, so a destroyed first asset
                // triggers a rebuild; only the first entry is checked.
                if (tutti == null || tutti.Count == 0 || tutti[0] == null)
                {
                    // A rebuild starts from a new list and runs the whole table again, so every
                    // asset and scene prefab is created anew.
                    tutti = new List<Gioco>();
                    foreach (var (titolo, chiave, giocatori, prefab) in elenco)
                    {
                        var gioco = ScriptableObject.CreateInstance<Gioco>();
                        gioco.name = titolo;
                        gioco.parole.titolo = titolo;
                        gioco.chiaveLokalizzazione = chiave;
                        gioco.numeroGiocatori = giocatori;
                        // The builder runs here, once per game on each rebuild.
                        gioco.prefabScena = prefab();
                        tutti.Add(gioco);
                    }
                }
                return tutti;
            }
        }

        /// <summary>Un oggetto vuoto in (x, y) locali sotto il padre: un punto di riferimento della scena di un gioco</summary>
        private static Transform Punto(string nome, Transform padre, float x, float y)
        {
            // Calls Costruttore.Oggetto by its full name; z is always 0.
            var punto = Costruttore.Oggetto(nome, padre).transform;
            punto.localPosition = new Vector3(x, y, 0);
            return punto;
        }
    }
}
