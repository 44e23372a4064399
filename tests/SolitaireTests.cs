using System.Linq;
using CalveNor.TalviDex.Solitaire;
using Host;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Il Solitario: una partita dal menu fino alle fondazioni piene; i colori alterni e il re sulla colonna vuota, le
    /// fondazioni dall'asso per seme e una carta alla volta, la carta che non si posa e torna al suo posto, il mazzo che gira e riparte da capo
    /// </summary>
    public class SolitaireTests : Mondo
    {
        // Le mosse del README (il seme dell'host dà sempre le stesse carte): "-" gira il mazzo, "carta:n" la porta sulla
        // colonna n, una carta sola la tocca (va sulla sua fondazione)
        private const string Partita = "D11:5 D3:2 H10:1 S2:2 S12:6 D1 C13:0 - - S1 S2 - - C1 - - - D2 D3 - - - - - C10:6 - D4 - " +
            "S3 S4 H1 S5 - - C2 - D12:0 C11:0 H13:1 - H7:5 C6:5 S9:0 C5:6 H6:4 C7:6 H2 H8:0 - - H3 - - C3 C4 C5 C6 - H4 - " +
            "D13:2 C12:2 - - - D10:4 - S6 - D5 - H9:1 S8:1 S11:5 S10:4 H5 H6 C7 H7 H8 C8 H11:2 - D9:2 S8:2 H9 S9:5 H10 - " +
            "S7 S8 S9 D9:1 S10 H11 D10:0 S11 H12 D11:2 S12 H13 - - S13 - C9 - D6 D7 D8";

        private static SolitaireController Avvia()
        {
            Programma.Avvia();
            Programma.ScegliGioco("Solitaire", null);
            return Object.FindObjectOfType<SolitaireController>();
        }

        private static void Gioca(string mosse)
        {
            // "-" taps the deck, "card:n" drags the card to column n, and anything else taps the
            // card onto its foundation.
            foreach (var mossa in mosse.Split(' '))
                Passi.Esegui((mossa == "-" ? "tap Mazzo wait 0.5"
                    : mossa.Contains(':') ? $"drag {mossa.Split(':')[0]} Colonna{mossa.Split(':')[1]} wait 0.1"
                    : $"tap {mossa} wait 0.1").Split(' '));
        }

        private static Card Carta(string nome) => Passi.Trova(nome).GetComponent<Card>();

        [Fact]
        public void UnaPartitaFinisceConTutteLeCarteSulleFondazioni()
        {
            var gioco = Avvia();

            Gioca(Partita);
            Frames.Run(3f);

            Assert.True(gioco.vinto);
            Assert.True(gioco.winParticle.activeSelf);
            // All four foundations end with 13 cards; foundation 0 holds hearts.
            Assert.All(gioco.targetPiles, fondazione => Assert.Equal(13, fondazione.indexStack.Count));
            Assert.All(gioco.targetPiles[0].indexStack, carta => Assert.Equal(Suit.HEARTS, carta.suit));
            Assert.Equal("560", Controller.Instance.scrittaPuntiSingle.text);
        }

        [Fact]
        public void LeColonneVoglionoColoriAlterniEUnoInMenoLeFondazioniLoStessoSemeDallAsso()
        {
            var gioco = Avvia();
            var colonna = gioco.gamePiles[1];

            // With this deal, column 1 ends in the 3 of diamonds. Black twos fit; a red two, an
            // ace or a king does not.
            Assert.Equal("D3", colonna.CurrentCard.name);
            Assert.True(colonna.CanPlaceHere(Carta("C2").info));
            Assert.True(colonna.CanPlaceHere(Carta("S2").info));
            Assert.False(colonna.CanPlaceHere(Carta("H2").info));
            Assert.False(colonna.CanPlaceHere(Carta("C1").info));
            Assert.False(colonna.CanPlaceHere(Carta("C13").info));

            // Moving D11 empties column 0, which then takes only a king. Foundation 0 takes only
            // the ace of hearts.
            Gioca("D11:5");
            Assert.True(gioco.gamePiles[0].CanPlaceHere(Carta("C13").info));
            Assert.False(gioco.gamePiles[0].CanPlaceHere(Carta("C12").info));
            Assert.True(gioco.targetPiles[0].CanPlaceHere(Carta("H1").info));
            Assert.False(gioco.targetPiles[0].CanPlaceHere(Carta("H2").info));
            Assert.False(gioco.targetPiles[0].CanPlaceHere(Carta("D1").info));
        }

        [Fact]
        public void LaCartaCheNonSiPosaTornaAlSuoPostoQuellaCheSiPosaScopreLaSuaEUnaFondazionePrendeUnaCartaAllaVolta()
        {
            var gioco = Avvia();
            var carta = Carta("S4");
            var posto = carta.transform.position;

            // The 4 of spades cannot go on the 3 of diamonds. It goes back to column 2, in place,
            // and scores nothing.
            Gioca("S4:1");
            Assert.Equal(gioco.gamePiles[2], carta.currentPile);
            Assert.Equal(carta.info, gioco.gamePiles[2].GetPileEnd());
            Assert.Equal(posto, carta.transform.position);
            Assert.Equal(0, gioco.score);

            // Il 3 di quadri sul 4 di picche scopre il fante di fiori: 5 punti, e si può prendere
            Gioca("D3:2");
            Assert.True(Carta("C11").isRevealed);
            Assert.Equal("C11", gioco.gamePiles[1].CurrentCard.name);
            // A single reveal scores exactly revealCard.
            Assert.Equal(gioco.revealCard, gioco.score);

            // Una fondazione prende una carta alla volta: il 3 di quadri col 2 di picche sopra non sale sui due di quadri
            Gioca("S2:2");
            // The ace and two of diamonds are put on foundation 1 by hand, so only the stacked
            // spade can block the 3.
            gioco.targetPiles[1].indexStack.AddRange(new[] { new CardInfo { number = 1, suit = Suit.DIAMONDS }, new CardInfo { number = 2, suit = Suit.DIAMONDS } });
            Passi.Esegui("drag D3 Fondazione1 wait 0.5".Split(' '));
            Assert.Equal(2, gioco.targetPiles[1].indexStack.Count);
            Assert.Equal("S2", gioco.gamePiles[2].CurrentCard.name);
        }

        [Fact]
        public void IlMazzoGiraUnaCartaPerVoltaEFinitoRicominciaDallaPrima()
        {
            Avvia();
            var mazzo = Object.FindObjectOfType<BigPile>();

            Gioca("- C8:1");
            Assert.Equal("C8", mazzo.CurrentCard.name);
            // One draw from the deck leaves index 23. The refused C8 stays current.
            Assert.Equal(23, mazzo.index);

            // L'ultima carta girata rimette in fila tutte le girate, una dopo l'altra
            Gioca(string.Join(" ", Enumerable.Repeat("-", 23)));
            Frames.Run(1f);
            Assert.Equal(0, mazzo.index);
            // After running through the deck, the index is back at 0 with D13 on top.
            Assert.Equal("D13", mazzo.CurrentCard.name);

            Gioca("- -");
            // The order repeats: two taps bring back C8 at index 23.
            Assert.Equal("C8", mazzo.CurrentCard.name);
            Assert.Equal(23, mazzo.index);
            // Names rebuild as suit initial + number, so HEARTS 5 is H5. Only one deck card is
            // face up.
            Assert.Single(mazzo.indexStack, info => Carta(info.suit.ToString()[..1] + info.number).isRevealed);
        }
    }
}
