/*
 * Builds the Pizza prefab. It lays out a container and a pooled ingredient template for each
 * ingredient type except the last in the enum, four order slots on the plate, and two pizzas made
 * by PizzaDi. Sprites come from the enum names, and one image array is shared by containers,
 * templates and order slots, so index i always means type tipi[i]. Child objects are found by name
 * after creation ("Sprite", "Ombra", "Crosta", "Interno"), so those names must stay the same on
 * both sides. Each pizza's bell is wired to CampanelloSuonato through a persistent listener saved
 * with the prefab.
 */
using System.Collections.Generic;
using CalveNor.TalviDex.Pizza;
using UnityEngine;
using UnityEditor.Events;
using static Host.Costruttore;
using PizzaGiocatore = CalveNor.TalviDex.Pizza.Pizza;

namespace Host
{
    public static partial class Giochi
    {
        /// <summary>
        /// Pizza: il "Tavolo" toccabile, i sei contenitori in fila al centro ("Pomodoro", "Mozzarella", "Fungo", "Acciuga",
        /// "Basilico", "Salame"), l'ordinazione di quattro ingredienti sul piatto al centro, la pizza Rossa in basso e la Blu in alto
        /// (ruotata) con le quattro posizioni ("PizzaRossa0".."PizzaRossa3", "PizzaBlu0".."PizzaBlu3") e il campanello
        /// ("CampanelloRosso", "CampanelloBlu").
        /// </summary>
        private static GameObject Pizza()
        {
            var radice = Frames.CreatePrefab("Pizza");
            var tavolo = Oggetto("Tavolo", radice.transform);
            var telecamera = Oggetto("Telecamera", radice.transform);
            var ingredienti = Oggetto("Ingredienti", radice.transform);
            var piatto = Oggetto("Piatto", radice.transform);
            var foglio = Oggetto("Ordinazione", piatto.transform);
            var dentro = Oggetto("PiattoDentro", radice.transform);
            var fuori = Oggetto("PiattoFuori", radice.transform);
            // The plate moves between "PiattoDentro" at the origin and "PiattoFuori" six units to
            // the right.
            fuori.transform.localPosition = new Vector3(6, 0, 0);
            var tipi = (IngredientePizza.TipoIngredientePizza[])System.Enum.GetValues(typeof(IngredientePizza.TipoIngredientePizza));
            // The last enum value in GetValues order gets no container. For example, seven types
            // give six containers.
            var contenitori = new GameObject[tipi.Length - 1];
            var prefabIngredienti = new GameObject[contenitori.Length];
            for (int i = 0; i < contenitori.Length; i++)
            {
                contenitori[i] = Oggetto(tipi[i].ToString(), radice.transform);
                // The row is centred on zero: for six containers, x is -2.25, -1.35, -0.45, 0.45,
                // 1.35 and 2.25.
                contenitori[i].transform.localPosition = new Vector3(-2.25f + 0.9f * i, 0, 0);
                prefabIngredienti[i] = Oggetto("Ingrediente" + tipi[i], ingredienti.transform);
                // These child names are looked up with Find below when the IngredientePizza is set
                // up.
                Oggetto("Sprite", prefabIngredienti[i].transform);
                Oggetto("Ombra", prefabIngredienti[i].transform);
            }
            var ordine = new GameObject[4];
            for (int i = 0; i < ordine.Length; i++)
            {
                ordine[i] = Oggetto("Ordine" + i, foglio.transform);
                // The four order slots sit at x = -0.9, -0.3, 0.3 and 0.9, 0.8 above the plate.
                ordine[i].transform.localPosition = new Vector3(-0.9f + 0.6f * i, 0.8f, 0);
            }
            var pizzaRossa = Oggetto("PizzaRossa", radice.transform);
            var pizzaBlu = Oggetto("PizzaBlu", radice.transform);
            pizzaRossa.transform.localPosition = new Vector3(0, -3, 0);
            pizzaBlu.transform.localPosition = new Vector3(0, 3, 0);
            // Blue's pizza is turned half a circle so its layout faces the player at the top.
            pizzaBlu.transform.localRotation = Quaternion.Euler(0, 0, 180);

            // I componenti dopo la gerarchia, come in un prefab
            tavolo.AddComponent<BoxCollider2D>().size = new Vector2(6, 10);
            var controller = radice.AddComponent<ControllerPizza>();
            controller.punteggioPerVincere = 3;
            controller.intervalloDifficoltaEasy = new Vector2(0.4f, 0.6f);
            controller.intervalloDifficoltaMedium = new Vector2(0.6f, 0.8f);
            controller.intervalloDifficoltaHard = new Vector2(0.8f, 1f);
            controller.differenzaDiPunteggioPerEstremiDifficolta = 2;
            controller.raggioIngrediente = 0.6f;
            // Both fields hold the same AnimationCurve instance, a straight line from (0, 0) to
            // (1, 1).
            controller.curvaEntrataPiatto = controller.curvaUscitaPiatto = AnimationCurve.Linear(0, 0, 1, 1);
            controller.coloriCrostone = new[] { new Color(0.9f, 0.7f, 0.4f), new Color(0.8f, 0.5f, 0.3f), new Color(0.6f, 0.4f, 0.2f) };
            controller.coloriInner = new[] { Color.red, Color.white, Color.yellow };
            controller.telecamera = telecamera;
            controller.triggerTouchable = tavolo.AddComponent<Touchable>();
            controller.piattoIngredienti = piatto.transform;
            controller.posizionePiattoIngredientiDentro = dentro.transform;
            controller.posizionePiattoIngredientiFuori = fuori.transform;
            controller.foglioOrdinazione = foglio.transform;
            controller.suonoOrdinazione = Suono("ordinazione");
            controller.suonoVittoria = Suono("vittoria");
            controller.suonoPareggio = Suono("pareggio");
            controller.suonoPiatto = Suono("piatto");
            controller.suonoIngredientePosizionato = Suono("ingredientePosizionato");
            controller.suonoIngredientePreso = Suono("ingredientePreso");
            controller.suonoIngredienteButtato = Suono("ingredienteButtato");
            controller.particelleDistruzione = Oggetto("ParticelleDistruzione", radice.transform, typeof(ParticleSystem)).GetComponent<ParticleSystem>();
            controller.particelleVittoria = Oggetto("ParticelleVittoria", radice.transform, typeof(ParticleSystem)).GetComponent<ParticleSystem>();
            // Starts empty.
            controller.listaCoppieToccoIngredienti = new List<ControllerPizza.CoppiaToccoIngrediente>();
            var immagini = new Sprite[contenitori.Length];
            // Each sprite is loaded by the type's enum name, for example the first type's
            // ToString().
            for (int i = 0; i < immagini.Length; i++) immagini[i] = Immagine(tipi[i].ToString());
            controller.contenitoriIngredienti = new ContenitoreIngrediente[contenitori.Length];
            for (int i = 0; i < contenitori.Length; i++)
            {
                var ingrediente = prefabIngredienti[i].AddComponent<IngredientePizza>();
                ingrediente.tipoIngrediente = tipi[i];
                ingrediente.sprite = prefabIngredienti[i].transform.Find("Sprite");
                ingrediente.sprite.gameObject.AddComponent<SpriteRenderer>().sprite = immagini[i];
                ingrediente.ombra = prefabIngredienti[i].transform.Find("Ombra");
                ingrediente.offsetOmbra = new Vector3(0.05f, -0.05f, 0.01f);
                // The template is turned off after its components are set, before the pool that
                // uses it is configured.
                prefabIngredienti[i].SetActive(false);
                // One pool per type, eight objects each, all under "Ingredienti".
                var pool = Oggetto("Pool" + tipi[i], ingredienti.transform).AddComponent<PoolSystem>();
                pool.prefab = prefabIngredienti[i];
                pool.numeroOggetti = 8;
                pool.container = ingredienti.transform;
                controller.contenitoriIngredienti[i] = contenitori[i].AddComponent<ContenitoreIngrediente>();
                controller.contenitoriIngredienti[i].poolIngredienti = pool;
                // The container shows the same image as its ingredient.
                contenitori[i].AddComponent<SpriteRenderer>().sprite = immagini[i];
            }
            controller.ingredientiOrdinazione = new IngredienteOrdinazione[ordine.Length];
            for (int i = 0; i < ordine.Length; i++)
            {
                controller.ingredientiOrdinazione[i] = ordine[i].AddComponent<IngredienteOrdinazione>();
                // Every order slot gets the whole image array, so a slot can show any type by its
                // index in tipi.
                controller.ingredientiOrdinazione[i].listaSprite = immagini;
                controller.ingredientiOrdinazione[i].sprite = ordine[i].AddComponent<SpriteRenderer>();
            }
            controller.pizzaRossa = PizzaDi(controller, pizzaRossa, "Rossa", "CampanelloRosso");
            controller.pizzaBlu = PizzaDi(controller, pizzaBlu, "Blu", "CampanelloBlu");
            // Index 0 is Red and 1 is Blue in both arrays. "Crosta" and "Interno" are the names
            // PizzaDi gives the children.
            controller.crostoni = new[] { controller.pizzaRossa.transform.Find("Crosta").GetComponent<SpriteRenderer>(), controller.pizzaBlu.transform.Find("Crosta").GetComponent<SpriteRenderer>() };
            controller.inner = new[] { controller.pizzaRossa.transform.Find("Interno").GetComponent<SpriteRenderer>(), controller.pizzaBlu.transform.Find("Interno").GetComponent<SpriteRenderer>() };
            return radice;
        }

        /// <summary>
        /// Una pizza: crosta e interno, quattro posizioni a quadrato, il campanello a destra con la sua allerta
        /// </summary>
        private static PizzaGiocatore PizzaDi(ControllerPizza controller, GameObject oggetto, string colore, string nomeCampanello)
        {
            // Crust and inner layer are separate sprite renderers. Only the crust gets a sprite
            // here.
            var crosta = Oggetto("Crosta", oggetto.transform, typeof(SpriteRenderer));
            Oggetto("Interno", oggetto.transform, typeof(SpriteRenderer));
            var campanello = Oggetto(nomeCampanello, oggetto.transform);
            // In the pizza's own frame the bell is at (2, -1.3). For Red at (0, -3) that gives
            // world (2, -4.3); for Blue, rotated 180 degrees at (0, 3), it gives (-2, 4.3), so
            // each bell sits to its player's right.
            campanello.transform.localPosition = new Vector3(2, -1.3f, 0);
            var allerta = Oggetto("Allerta", campanello.transform, typeof(SpriteRenderer));
            var pizza = oggetto.AddComponent<PizzaGiocatore>();
            pizza.controller = controller;
            pizza.suonoCampanello = Suono("campanello");
            pizza.campanello = campanello.transform;
            pizza.allertaCampanello = allerta.GetComponent<SpriteRenderer>();
            pizza.ruotaPizza = Oggetto("Ruota", oggetto.transform);
            pizza.posizioni = new Transform[4];
            for (int i = 0; i < pizza.posizioni.Length; i++)
            {
                pizza.posizioni[i] = Oggetto("Pizza" + colore + i, oggetto.transform).transform;
                // The four positions make a 1 by 1 square, read row by row from the top left: 0 at
                // (-0.5, 0.5), 1 at (0.5, 0.5), 2 at (-0.5, -0.5), 3 at (0.5, -0.5).
                pizza.posizioni[i].localPosition = new Vector3(i % 2 == 0 ? -0.5f : 0.5f, i < 2 ? 0.5f : -0.5f, 0);
            }
            var colori = oggetto.AddComponent<PartiDaColorare>();
            colori.coloreRosso = Color.red;
            colori.coloreBlu = Color.blue;
            // Only the bell's sprite takes the player colour. The line renderer list is empty
            // rather than null.
            colori.listaSprite = new[] { campanello.AddComponent<SpriteRenderer>() };
            colori.listaLineRenderer = new LineRenderer[0];
            pizza.partiDaColorare = colori;
            campanello.AddComponent<BoxCollider2D>().size = new Vector2(0.6f, 0.6f);
            // Pressing the bell's 0.6 by 0.6 collider calls this pizza's CampanelloSuonato. The
            // link is saved with the prefab.
            UnityEventTools.AddPersistentListener(campanello.AddComponent<Touchable>().OnPress, pizza.CampanelloSuonato);
            crosta.GetComponent<SpriteRenderer>().sprite = Immagine("Crosta");
            return pizza;
        }
    }
}
