/*
 * Builds the Klondike solitaire prefab: a stock pile with its flip positions, seven tableau
 * columns, four foundations and a hidden win object. It wires them all into a SolitaireController
 * together with a card prefab from Carta. Every pile object gets a 2D collider sized to one 0.7 x
 * 1 card, or, for columns, to a tall strip below it. Carta builds a single card with back and
 * front children and stores each sprite renderer on the Card component in a fixed order.
 */
using System.Linq;
using CalveNor.TalviDex.Solitaire;
using UnityEngine;
using static Host.Costruttore;

namespace Host
{
    public static partial class Giochi
    {
        /// <summary>
        /// Solitario (Klondike, un giocatore): il mazzo in alto a sinistra ("Mazzo": un tocco gira una carta, che va accanto),
        /// le quattro fondazioni in alto a destra ("Fondazione0".."Fondazione3": cuori, quadri, fiori, picche), le sette
        /// colonne sotto ("Colonna0".."Colonna6", da sinistra); le carte si chiamano col seme e il numero ("H1".."S13": Hearts, Diamonds, Clubs, Spades).
        /// </summary>
        private static GameObject Solitaire()
        {
            var radice = Frames.CreatePrefab("Solitaire");
            var mazzo = Oggetto("Mazzo", radice.transform);
            mazzo.transform.localPosition = new Vector3(-2.4f, 4.2f, 0);
            // Le carte girate, una sull'altra accanto al mazzo (la quarta posizione è dove torna quella che non si posa)
            var posizioni = new Transform[4];
            for (int i = 0; i < 4; i++)
            {
                posizioni[i] = Oggetto("Posizione" + i, mazzo.transform).transform;
                // The x offsets step by 0.2 from 0.8 to 1.2, and the fourth reuses 0.8 so it sits
                // on the first.
                posizioni[i].localPosition = new Vector3(new[] { 0.8f, 1f, 1.2f, 0.8f }[i], 0, 0);
            }
            var dorso = Oggetto("Dorso", mazzo.transform);
            var ricomincia = Oggetto("Ricomincia", mazzo.transform);
            var tavolo = Oggetto("Tavolo", radice.transform);
            tavolo.transform.localPosition = new Vector3(0, 2.6f, 0);
            var colonne = Enumerable.Range(0, 7).Select(i => Oggetto("Colonna" + i, tavolo.transform)).ToArray();
            var fondazioni = Enumerable.Range(0, 4).Select(i => Oggetto("Fondazione" + i, radice.transform)).ToArray();
            var vittoria = Oggetto("Vittoria", radice.transform);

            // I componenti dopo la gerarchia, come in un prefab
            radice.AddComponent<SolitaireRunner>();
            var adattatore = radice.AddComponent<CameraAdjuster>();
            // The f suffixes keep every boxed value a float, the same type as 5.625f.
            foreach (var (campo, valore) in new (string, object)[] { ("myCamera", Camera.main), ("horizontalUnits1080", 5.625f),
                ("horizontalUnits2048", 5.625f), ("yOffsetFor4d9", 0f), ("yOffsetFor3", 0f) })
                Imposta(adattatore, campo, valore);
            var grande = mazzo.AddComponent<BigPile>();
            mazzo.AddComponent<BoxCollider2D>().size = new Vector2(0.7f, 1f);
            grande.isBig = true;
            grande.window = new Vector2Int(0, 1);
            Imposta(grande, "cardPositions", posizioni);
            Imposta(grande, "normalSprite", dorso);
            Imposta(grande, "restartSprite", ricomincia);
            var pile = colonne.Select((colonna, i) =>
            {
                // Columns sit 0.8 apart from x -2.4 to 2.4, so column 0 lines up under the stock
                // at x -2.4.
                colonna.transform.localPosition = new Vector3(-2.4f + 0.8f * i, 0, 0);
                var collider = colonna.AddComponent<BoxCollider2D>();
                // With offset -4 the 9-unit box runs from local y 0.5 down to -8.5, so its top
                // matches the top edge of a one-unit card centred on the column point.
                collider.size = new Vector2(0.7f, 9f);
                collider.offset = new Vector2(0, -4f);
                var pila = colonna.AddComponent<GamePile>();
                pila.background = colonna.AddComponent<SpriteRenderer>();
                return pila;
            }).ToArray();
            var obiettivi = fondazioni.Select((fondazione, i) =>
            {
                // Foundations run from x 0 to 2.4 at the stock's height, so Fondazione3 lines up
                // above Colonna6.
                fondazione.transform.localPosition = new Vector3(0.8f * i, 4.2f, 0);
                fondazione.AddComponent<BoxCollider2D>().size = new Vector2(0.7f, 1f);
                var pila = fondazione.AddComponent<TargetPile>();
                // Foundation i takes suit value i, the same order in which suitSprites lists
                // cuori, quadri, fiori, picche.
                pila.suit = (Suit)i;
                pila.background = fondazione.AddComponent<SpriteRenderer>();
                pila.defaultColor = Color.white;
                pila.highlightColor = Color.yellow;
                return pila;
            }).ToArray();

            var solitario = radice.AddComponent<SolitaireController>();
            solitario.myCamera = Camera.main;
            solitario.cardPrefab = Carta();
            Imposta(solitario, "bigPile", grande);
            solitario.gamePiles = pile;
            solitario.targetPiles = obiettivi;
            // Index 0 holds numero1 and index 12 numero13, so rank n sits at index n - 1.
            solitario.numberSprites = Enumerable.Range(1, 13).Select(n => Immagine("numero" + n)).ToArray();
            solitario.suitSprites = new[] { "cuori", "quadri", "fiori", "picche" }.Select(Immagine).ToArray();
            solitario.winParticle = vittoria;
            solitario.verticalDistance = 0.55f;
            solitario.hiddenDistance = 0.15f;
            solitario.redColor = Color.red;
            solitario.blackColor = Color.black;
            solitario.moveDuration = 0.05f;
            solitario.bigPileDuration = solitario.bigPileReturnDuration = 0.1f;
            // The curve starts at 1 and falls linearly to 0.3 at time 1.
            solitario.accelerationCurve = AnimationCurve.Linear(0, 1, 1, 0.3f);
            solitario.winAnimationDelay = 1f;
            solitario.reachGamePile = 5;
            solitario.reachTargetPile = 10;
            solitario.revealCard = 5;
            solitario.resetBigPile = new[] { -100 };
            solitario.moveCardSound = Suono("carta");
            solitario.flipCardSound = Suono("giraCarta");
            solitario.moveToTargetSound = Suono("fondazione");
            solitario.returnToBigPileSound = Suono("mazzo");
            solitario.winGameSound = Suono("vittoria");
            // The win object is switched off after it is handed to the controller, so it starts
            // hidden.
            vittoria.SetActive(false);
            return radice;
        }

        /// <summary>
        /// La carta: il dorso col suo decoro, il fronte col numero e i semi, il bordo dell'evidenziazione
        /// </summary>
        private static GameObject Carta()
        {
            var carta = Frames.CreatePrefab("Carta");
            var dorso = Oggetto("Dorso", carta.transform);
            var fronte = Oggetto("Fronte", carta.transform);
            // Index 0 goes under the back, indices 1 to 3 under the front and index 4, the border,
            // straight under the card root; the tuple assignment below relies on this same order.
            var parti = new[] { "Decoro", "Numero", "SemePiccolo", "SemeCentro", "Bordo" }
                .Select((nome, i) => Oggetto(nome, i == 0 ? dorso.transform : i < 4 ? fronte.transform : carta.transform)
                    .AddComponent<SpriteRenderer>()).ToArray();
            var card = carta.AddComponent<Card>();
            card.back = dorso;
            card.front = fronte;
            // The card collider is the same 0.7 x 1 size as the stock and foundation colliders.
            card.boxCollider2D = carta.AddComponent<BoxCollider2D>();
            card.boxCollider2D.size = new Vector2(0.7f, 1f);
            card.backSprite = dorso.AddComponent<SpriteRenderer>();
            card.backSprite.sprite = Immagine("dorso");
            card.frontSprite = fronte.AddComponent<SpriteRenderer>();
            card.frontSprite.sprite = Immagine("fronte");
            (card.backDecalSprite, card.numberSprite, card.suitSmall, card.suitCenter, card.border) = (parti[0], parti[1], parti[2], parti[3], parti[4]);
            card.highlightColor = Color.yellow;
            return carta;
        }
    }
}
