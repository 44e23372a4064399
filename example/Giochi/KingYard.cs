/*
 * Builds the King of the Yard prefab: a ControllerKingYard on the root, the garden bounds, four
 * hedges, mud, a lawnmower with its travel box, a crown, an energy drink with three positions, and
 * two players, each driven by an on-screen joystick. Local helpers place points under the root and
 * create sprite objects with a collider. Those get a trigger and a PowerUpYard only when a
 * power-up type is given. Comparsa adds a Transizione set to deactivate on exit. The controller is
 * created before the players because each player stores it, and only Blue gets a PersonaggioCPU,
 * whose casts are masked to the obstacle layer.
 */
using CalveNor.TalviDex.GuardieLadri;
using CalveNor.TalviDex.KingYard;
using UnityEngine;
using static Host.Costruttore;

namespace Host
{
    public static partial class Giochi
    {
        /// <summary>
        /// King of the Yard: il giardino tra "CampoMin" e "CampoMax" chiuso da quattro siepi, "GiocatoreRosso" in basso e
        /// "GiocatoreBlu" in alto con i loro joystick sul bordo ("JoystickRosso", "JoystickBlu"), la "Corona" a terra nel
        /// mezzo (la "DistanzaMassima" di un joystick sta tra il suo centro e il bordo dello schermo), il "Fango" a destra, il "Tagliaerba" che rimbalza nella sua striscia a sinistra, l'"EnergyDrink" che
        /// compare in uno dei suoi tre posti. Fango, tagliaerba e siepi sono gli ostacoli (layer 8) che la CPU evita.
        /// </summary>
        private static GameObject KingYard()
        {
            // One value feeds both the layer of the hedges, mud and lawnmower and the CPU layer
            // mask, so changing it here changes both.
            const int layerOstacoli = 8;
            var radice = Frames.CreatePrefab("KingYard");
            // Hides the imported Punto inside this method; a missing parent falls back to the
            // root.
            Transform Punto(string nome, float x, float y, Transform padre = null)
            {
                var punto = Oggetto(nome, padre ?? radice.transform).transform;
                punto.localPosition = new Vector3(x, y, 0);
                return punto;
            }
            // A power-up type makes the collider a trigger and adds PowerUpYard with that type;
            // null gives a solid collider, as for the hedges and the player bodies. The sprite is
            // fetched by the object's name.
            T Oggetto2D<T>(string nome, float x, float y, PowerUpYard.TipoPowerUp? tipo, int layer = 0) where T : Collider2D
            {
                var oggetto = Punto(nome, x, y).gameObject;
                oggetto.layer = layer;
                oggetto.AddComponent<SpriteRenderer>().sprite = Immagine(nome);
                var collider = oggetto.AddComponent<T>();
                collider.isTrigger = tipo != null;
                if (tipo != null) oggetto.AddComponent<PowerUpYard>().tipoPowerUp = tipo.Value;
                return collider;
            }
            // Used for the crown, the energy drink and each player's crown on the head.
            Transizione Comparsa(GameObject oggetto)
            {
                var transizione = oggetto.AddComponent<Transizione>();
                transizione.disattivaAllUscita = true;
                // I riferimenti che l'editor salva nel prefab (Transizione.OnValidate)
                Imposta(transizione, "myGameObject", oggetto);
                Imposta(transizione, "myTransform", oggetto.transform);
                return transizione;
            }
            ParticleSystem Particelle(string nome, Transform padre) => Oggetto(nome, padre).AddComponent<ParticleSystem>();

            var kingYard = radice.AddComponent<ControllerKingYard>();
            kingYard.punteggioPerVincere = 10;
            kingYard.velocitaMovimentoTagliaerba = 1.5f;
            kingYard.intervalloDifficoltaEasy = new Vector2(0.2f, 0.4f);
            kingYard.intervalloDifficoltaMedium = new Vector2(0.5f, 0.7f);
            kingYard.intervalloDifficoltaHard = new Vector2(0.8f, 1f);
            kingYard.differenzaDiPunteggioPerEstremiDifficolta = 5;
            // Garden corners are (-2.4, -3.4) and (2.4, 3.4); the hedges below sit just outside,
            // with their inner faces exactly on x ±2.4 and y ±3.4.
            kingYard.areaClampGiardino = new Box { tipoBox = Box.TipoBox.Transform, verticeTransformUno = Punto("CampoMin", -2.4f, -3.4f), verticeTransformDue = Punto("CampoMax", 2.4f, 3.4f) };
            // Each tuple is centre x, centre y, width and height of the left, right, bottom and
            // top hedge; e.g. the left one spans x -3.4 to -2.4, and the 6.8 width of the bottom
            // one covers that same -3.4 to 3.4.
            foreach (var (x, y, larghezza, altezza) in new[] { (-2.9f, 0f, 1f, 8f), (2.9f, 0f, 1f, 8f), (0f, -3.9f, 6.8f, 1f), (0f, 3.9f, 6.8f, 1f) })
                Oggetto2D<BoxCollider2D>("Siepe", x, y, null, layerOstacoli).size = new Vector2(larghezza, altezza);
            Oggetto2D<BoxCollider2D>("Fango", 1.5f, 0.8f, PowerUpYard.TipoPowerUp.Fango, layerOstacoli).size = new Vector2(1f, 1f);
            // Only the Transform is stored, so the radius is then set by fetching the collider
            // back and casting it to CircleCollider2D.
            kingYard.tagliaErba = Oggetto2D<CircleCollider2D>("Tagliaerba", -2f, -2f, PowerUpYard.TipoPowerUp.Tagliaerba, layerOstacoli).transform;
            ((CircleCollider2D)kingYard.tagliaErba.GetComponent<Collider2D>()).radius = 0.35f;
            // The mower's box runs from (-2, -2) to (-1.5, 2), a thin strip on the left whose
            // lower corner is where the mower starts.
            kingYard.areaTagliaerba = new Box { tipoBox = Box.TipoBox.Transform, verticeTransformUno = Punto("TagliaerbaMin", -2f, -2f), verticeTransformDue = Punto("TagliaerbaMax", -1.5f, 2f) };
            // Crown and energy drink both start at the centre; the three energy drink positions
            // follow on the next lines.
            kingYard.corona = Comparsa(Oggetto2D<CircleCollider2D>("Corona", 0, 0, PowerUpYard.TipoPowerUp.Corona).gameObject);
            kingYard.energyDrink = Comparsa(Oggetto2D<CircleCollider2D>("EnergyDrink", 0, 0, PowerUpYard.TipoPowerUp.EnergyDrink).gameObject);
            kingYard.posizioniEnergyDrink = new[] { Punto("PosizioneEnergyDrink0", 1.6f, -2.2f), Punto("PosizioneEnergyDrink1", -0.9f, -1.2f), Punto("PosizioneEnergyDrink2", 0.9f, 2f) };
            kingYard.audioListener = Punto("AudioListener", 0, 0);

            // The joystick sits at y * 1.74, so about -4.35 for Red (y -2.5). Its DistanzaMassima
            // point is at y / 5 from the joystick centre, -0.5 for Red, on the side toward the
            // screen edge.
            GiocatoreKingYard Crea(Giocatore colore, float y)
            {
                var joystick = Punto("Joystick" + colore, 0, y * 1.74f);
                joystick.gameObject.AddComponent<CircleCollider2D>().radius = 0.8f;
                joystick.gameObject.AddComponent<Touchable>().giocatore = colore;
                var comandi = joystick.gameObject.AddComponent<Joystick>();
                comandi.giocatore = colore;
                comandi.manopola = Punto("Manopola" + colore, 0, 0, joystick);
                comandi.distanzaMassima = Punto("DistanzaMassima" + colore, 0, y / 5f, joystick);
                comandi.modificatoreManopola = 1f;
                comandi.tempoRitorno = 1f;

                // No power-up type, so the body's circle collider is solid; the 0.6 scale shrinks
                // both sprite and collider.
                var corpo = Oggetto2D<CircleCollider2D>("Giocatore" + colore, 0, y, null);
                corpo.transform.localScale = new Vector3(0.6f, 0.6f, 1f);
                corpo.gameObject.AddComponent<Rigidbody2D>().gravityScale = 0;
                var coronaInTesta = Oggetto("CoronaInTesta", corpo.transform, typeof(SpriteRenderer));
                var giocatore = corpo.gameObject.AddComponent<GiocatoreKingYard>();
                giocatore.giocatore = colore;
                giocatore.raggioGiocatore = 0.3f;
                giocatore.velocitaMovimento = 3f;
                giocatore.modificatoreRallentamento = 0.4f;
                giocatore.tempoRallentamento = 2f;
                giocatore.modificatoreVelocita = 1.6f;
                giocatore.tempoVelocita = 3f;
                giocatore.distanzaMassimaPerPrendereEnergyDrinkCPU = 2f;
                giocatore.potenzaDannoGiocatore = 8f;
                giocatore.potenzaDannoTagliaErba = 10f;
                giocatore.controller = kingYard;
                giocatore.personaggio = corpo.gameObject.AddComponent<Personaggio>();
                giocatore.personaggio.joystick = comandi;
                giocatore.particelleStelline = Particelle("Stelline", corpo.transform);
                giocatore.particelleSudore = Particelle("Sudore", corpo.transform);
                giocatore.ormeDx = Particelle("OrmeDx", corpo.transform);
                giocatore.ormeSx = Particelle("OrmeSx", corpo.transform);
                // The crown on the head starts hidden; it is deactivated only after Comparsa has
                // set up its Transizione.
                giocatore.coronaInTesta = Comparsa(coronaInTesta);
                coronaInTesta.SetActive(false);
                giocatore.suonoColpito = Suono("colpito");
                giocatore.suonoCoronaPresa = Suono("coronaPresa");
                giocatore.suonoVelocita = Suono("velocita");
                giocatore.suonoTic = Suono("tic");
                giocatore.suoniFango = new[] { Suono("fango1"), Suono("fango2") };
                return giocatore;
            }

            kingYard.giocatoreRosso = Crea(Giocatore.Rosso, -2.5f);
            kingYard.giocatoreBlu = Crea(Giocatore.Blu, 2.5f);
            // Only Blue gets a PersonaggioCPU, also stored on the player as scriptCPU.
            var cpu = kingYard.giocatoreBlu.gameObject.AddComponent<PersonaggioCPU>();
            cpu.lunghezzaRaycastPrevisione = 1.5f;
            cpu.frequenzaAggiornamento = 0.2f;
            cpu.risoluzioneDirezioniRaycast = 16;
            cpu.sogliaDirezioneParallela = 0.05f;
            cpu.raggioCircleCast = 0.2f;
            cpu.angoloErroreMassimo = 90f;
            // 1 << 8 sets only bit 8 (value 256), so the casts hit objects on layer 8 only: the
            // hedges, the mud and the lawnmower.
            cpu.layerMask = 1 << layerOstacoli;
            kingYard.giocatoreBlu.scriptCPU = cpu;
            return radice;
        }
    }
}
