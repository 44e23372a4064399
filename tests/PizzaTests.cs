/*
 * Tests Pizza rounds: the order is shown and then hidden, ingredients are dragged from containers
 * onto numbered slots, taken back or thrown away, bells close rounds, rounds are scored, and the
 * CPU plays Blue. Avvia waits two seconds, until the order sheet is gone. Metti drags each
 * ingredient from the container named after its type to the slot named by the pizza plus its
 * index, so argument order decides the slot.
 */
using CalveNor.TalviDex.Pizza;
using Host;
using UnityEngine;
using Xunit;
using Tipo = CalveNor.TalviDex.Pizza.IngredientePizza.TipoIngredientePizza;

namespace Tests
{
    /// <summary>
    /// Le regole della Pizza: l'ordinazione si vede e poi si va a memoria; gli ingredienti si trascinano dai contenitori sulle
    /// posizioni della pizza, si riprendono e si buttano; il campanello suona a pizza piena e il primo chiude il round, che va
    /// alla pizza con più ingredienti dell'ordinazione (a pari nessuno); la CPU fa la pizza Blu.
    /// </summary>
    public class PizzaTests : Mondo
    {
        private static ControllerPizza Avvia(Difficolta? difficolta = null)
        {
            Programma.Avvia();
            Programma.ScegliGioco("Pizza", difficolta);
            var pizza = Object.FindObjectOfType<ControllerPizza>();
            Frames.Run(2f);
            return pizza;
        }

        private static void Metti(string pizza, params Tipo[] ingredienti)
        {
            for (int i = 0; i < ingredienti.Length; i++) Passi.Trascina(Passi.Trova(ingredienti[i].ToString()), Passi.Trova(pizza + i));
        }

        [Fact]
        public void LaPizzaComeLOrdinazioneVinceIRoundFinoAllaVittoria()
        {
            var pizza = Avvia();

            for (int round = 0; round < pizza.punteggioPerVincere; round++)
            {
                // Each round Red copies the order, while Blue puts on four salami and rings; 5.5
                // seconds let the round close and the next one start.
                Metti("PizzaRossa", pizza.ingredientiMemory);
                Metti("PizzaBlu", Tipo.Salame, Tipo.Salame, Tipo.Salame, Tipo.Salame);
                Passi.Tap(Passi.Trova("CampanelloBlu"));
                Frames.Run(5.5f);
            }

            Assert.Equal((3, 0), (pizza.punteggioRosso, pizza.punteggioBlu));
            Assert.Equal(1, Controller.Instance.redWinsCount);
            Frames.Run(3f);
            Assert.False(ControllerMenu.Instance.isInGioco);
        }

        [Fact]
        public void LOrdinazioneEsceDopoIlSuoTempoEPrimaNonSiPrendeNulla()
        {
            Programma.Avvia();
            Programma.ScegliGioco("Pizza", null);
            var pizza = Object.FindObjectOfType<ControllerPizza>();

            // Before two seconds pass the order sheet is showing and a drag places nothing;
            // afterwards the same drag fills slot 0.
            Assert.True(pizza.foglioOrdinazione.gameObject.activeSelf);
            Metti("PizzaRossa", Tipo.Fungo);
            Assert.Null(pizza.pizzaRossa.ingredientiSullaPizza[0]);
            Frames.Run(2f);
            Assert.False(pizza.foglioOrdinazione.gameObject.activeSelf);
            Metti("PizzaRossa", Tipo.Fungo);
            Assert.Equal(Tipo.Fungo, pizza.pizzaRossa.ingredientiSullaPizza[0].tipoIngrediente);
        }

        [Fact]
        public void UnIngredienteSiRiprendeDallaPizzaEFuoriDallaPizzaSiButta()
        {
            var pizza = Avvia();

            Metti("PizzaRossa", Tipo.Fungo, Tipo.Fungo, Tipo.Fungo, Tipo.Fungo);
            var fungo = pizza.pizzaRossa.ingredientiSullaPizza[0];
            Assert.True(pizza.pizzaRossa.allertaCampanello.enabled);
            // Dragging slot 0 onto the table deactivates that ingredient and turns off the bell
            // alert that the four ingredients had lit.
            Passi.Trascina(Passi.Trova("PizzaRossa0"), Passi.Trova("Tavolo"));

            Assert.Null(pizza.pizzaRossa.ingredientiSullaPizza[0]);
            Assert.False(fungo.gameObject.activeSelf);
            Assert.False(pizza.pizzaRossa.allertaCampanello.enabled);
            // Dragging from one pizza's slot to the other pizza's slot moves the ingredient
            // across.
            Passi.Trascina(Passi.Trova("PizzaRossa1"), Passi.Trova("PizzaBlu2"));
            Assert.Null(pizza.pizzaRossa.ingredientiSullaPizza[1]);
            Assert.Equal(Tipo.Fungo, pizza.pizzaBlu.ingredientiSullaPizza[2].tipoIngrediente);
        }

        [Fact]
        public void IlCampanelloSuonaAPizzaPienaEAPariIngredientiGiustiNessunoSegna()
        {
            var pizza = Avvia();
            var ordine = pizza.ingredientiMemory;
            // altro is the first ingredient type missing from the order, so it never counts as
            // correct.
            var altro = System.Array.Find(System.Enum.GetValues<Tipo>(), t => System.Array.IndexOf(ordine, t) < 0);

            Metti("PizzaRossa", ordine[0], altro, altro);
            // Red's pizza holds only three ingredients, so its bell does nothing and taps stay
            // enabled.
            Passi.Tap(Passi.Trova("CampanelloRosso"));
            Assert.True(pizza.canTap);
            // Gli ingredienti giusti contano dovunque stiano, ognuno una volta
            Metti("PizzaBlu", altro, altro, altro, ordine[0]);
            // ordine[0] counts even in the last slot.
            Assert.Equal(1, pizza.pizzaBlu.CalcolaCorrettezza(ordine));
            Passi.Tap(Passi.Trova("CampanelloBlu"));
            // The bell on a full pizza closes the round and blocks taps; each pizza has one
            // correct ingredient, so nobody scores and the slots are cleared.
            Assert.False(pizza.canTap);
            Frames.Run(2.5f);

            Assert.Equal((0, 0), (pizza.punteggioRosso, pizza.punteggioBlu));
            Assert.Null(pizza.pizzaBlu.ingredientiSullaPizza[3]);
        }

        [Fact]
        public void LaCPUFaLaPizzaBluDaSolaESuonaIlCampanello()
        {
            Programma.Avvia();
            Programma.ScegliGioco("Pizza", Difficolta.Difficile);
            var pizza = Object.FindObjectOfType<ControllerPizza>();
            // At difficulty 1 the CPU fills the blue pizza exactly as ordered, rings and wins the
            // round.
            pizza.ImpostaDifficolta(1f);

            Assert.True(Frames.RunUntil(() => pizza.pizzaBlu.IsPizzaPiena() && !pizza.canTap, 10f));
            Assert.Equal(4, pizza.pizzaBlu.CalcolaCorrettezza(pizza.ingredientiMemory));
            Frames.Run(2.5f);
            Assert.Equal((0, 1), (pizza.punteggioRosso, pizza.punteggioBlu));
        }
    }
}
