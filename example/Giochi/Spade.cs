/*
 * Builds the two-player sword prefab: a screen-sized trigger collider with a Touchable whose
 * release event calls the controller's SpadaLanciata, plus the ControllerSpade settings. It also
 * creates one sword prefab per side from Spada, four targets, and a CPU component wired back into
 * the controller. Spada builds a kinematic sword with its blade trigger, sprite layers and a
 * two-piece broken blade, and leaves it inactive.
 */
using CalveNor.TalviDex.Spade;
using UnityEditor.Events;
using UnityEngine;
using static Host.Costruttore;

namespace Host
{
    public static partial class Giochi
    {
        /// <summary>
        /// Spade: il Rosso in basso, il Blu in alto. Un dito sulla propria spada ("SpadaRossa", "SpadaBlu") la prende e la porta
        /// nella sua metà; al rilascio vola nella direzione del trascinamento verso i bersagli dell'altro ("BersaglioBlu0" e
        /// "BersaglioBlu1" in alto, a sinistra e a destra; "BersaglioRosso0" e "BersaglioRosso1" in basso). Il Touchable copre lo schermo.
        /// </summary>
        private static GameObject Spade()
        {
            var radice = Frames.CreatePrefab("Spade");
            var contenitore = Oggetto("ContainerSpade", radice.transform);
            // The 6 x 10 box is the area the Touchable covers; as a trigger it takes no part in
            // physical collisions.
            var schermo = radice.AddComponent<BoxCollider2D>();
            schermo.size = new Vector2(6, 10);
            schermo.isTrigger = true;
            var touchable = radice.AddComponent<Touchable>();
            var spade = radice.AddComponent<ControllerSpade>();
            // AddPersistentListener from UnityEditor.Events stores the call in the event itself,
            // so the link is kept when the object is saved; it needs the UnityEditor assembly.
            UnityEventTools.AddPersistentListener(touchable.OnRelease, spade.SpadaLanciata);
            spade.punteggioPerVincere = 3;
            // The three difficulty ranges join end to end across 0 to 1.
            spade.intervalloDifficoltaEasy = new Vector2(0f, 0.3f);
            spade.intervalloDifficoltaMedium = new Vector2(0.3f, 0.7f);
            spade.intervalloDifficoltaHard = new Vector2(0.7f, 1f);
            spade.differenzaDiPunteggioPerEstremiDifficolta = 2;
            // The CPU's wait ranges get shorter as difficulty rises, from 2.2-3.2 down to 1-2.
            spade.intervalloSogliaPrimaDiLanciareCPUEasy = new Vector2(2.2f, 3.2f);
            spade.intervalloSogliaPrimaDiLanciareCPUMedium = new Vector2(1.2f, 2.2f);
            spade.intervalloSogliaPrimaDiLanciareCPUHard = new Vector2(1f, 2f);
            spade.containerSpade = contenitore;
            spade.telecamera = Camera.main.gameObject;
            spade.suoniSwish = new[] { Suono("swish") };
            spade.suoniClang = new[] { Suono("clang") };
            spade.suonoBersaglio = Suono("bersaglio");
            spade.prefabSpadaRossa = Spada("PrefabSpadaRossa", radice, 1);
            spade.prefabSpadaBlu = Spada("PrefabSpadaBlu", radice, 2);
            var bersagli = new Transform[4];
            for (int i = 0; i < 4; i++)
            {
                // i < 2 picks the red names and i % 2 the suffix: 0 is BersaglioRosso0, 1
                // BersaglioRosso1, 2 BersaglioBlu0, 3 BersaglioBlu1.
                var bersaglio = Oggetto((i < 2 ? "BersaglioRosso" : "BersaglioBlu") + i % 2, radice.transform, typeof(SpriteRenderer));
                // Even indices go left at x -1.4 and odd ones right at 1.4; the red pair sits at y
                // -4.4 and the blue pair at 4.4.
                bersaglio.transform.position = new Vector3(i % 2 == 0 ? -1.4f : 1.4f, i < 2 ? -4.4f : 4.4f, 0);
                bersaglio.AddComponent<CircleCollider2D>().radius = 0.5f;
                bersaglio.tag = "Bersaglio";
                bersagli[i] = bersaglio.transform;
            }

            var cpu = Oggetto("CPU", radice.transform).AddComponent<CPU_Spada>();
            cpu.controllerSpade = spade;
            // The 3.2 here is the same value as the blue sword's y in Spada.
            cpu.posizioneStartSpada = Punto("SpadaBlu", radice, 3.2f);
            Punto("SpadaRossa", radice, -3.2f);
            cpu.posizioneDiMezzo = Punto("Mezzo", radice, 1.5f);
            cpu.posizioneSinistra = Punto("Sinistra", radice, 1.5f);
            // Sinistra and Destra are shifted 1.4 to each side, the same x offset the targets use.
            cpu.posizioneSinistra.position += Vector3.left * 1.4f;
            cpu.posizioneDestra = Punto("Destra", radice, 1.5f);
            cpu.posizioneDestra.position += Vector3.right * 1.4f;
            // The CPU is given the first two targets, the red pair at the bottom.
            cpu.bersaglioA = bersagli[0];
            cpu.bersaglioB = bersagli[1];
            cpu.velocitaLerp = 4f;
            spade.scriptCPU = cpu;
            spade.controlliGiocatoreCPU = cpu.gameObject;
            return radice;
        }

        /// <summary>
        /// Una spada al suo posto (id 1 la rossa in basso, con la lama in su; 2 la blu in alto, girata), spenta come un prefab:
        /// la lama intera con l'elsa, il trigger della lama, la lama spezzata in due pezzi che volano quando si rompe
        /// </summary>
        private static GameObject Spada(string nome, GameObject radice, int id)
        {
            var oggetto = Oggetto(nome, radice.transform);
            // Any id other than 1 is placed and turned as the blue sword: y 3.2 and a 180-degree
            // turn.
            oggetto.transform.position = new Vector3(0, id == 1 ? -3.2f : 3.2f, 0);
            oggetto.transform.rotation = Quaternion.Euler(0, 0, id == 1 ? 0 : 180);
            // A kinematic body is not moved by forces or collisions, only by code.
            oggetto.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
            var mesh = Oggetto("Mesh", oggetto.transform);
            var trigger = Oggetto("Lama", mesh.transform);
            var lamaSpezzata = Oggetto("LamaSpezzata", oggetto.transform);
            var spada = oggetto.AddComponent<Spada>();
            spada.giocatore.id = id;
            spada.giocatore.spada = spada;
            spada.mesh = mesh.transform;
            spada.rotazioneMassimaSinistra = Oggetto("RotazioneSinistra", oggetto.transform).transform;
            spada.rotazioneMassimaDestra = Oggetto("RotazioneDestra", oggetto.transform).transform;
            spada.direzioneDritto = Oggetto("Dritto", oggetto.transform).transform;
            spada.triggerSpada = trigger;
            // The blade trigger is 0.3 wide and 1.6 long and lives on Lama under Mesh, so it
            // follows the mesh.
            spada.colliderLama = trigger.AddComponent<BoxCollider2D>();
            spada.colliderLama.size = new Vector2(0.3f, 1.6f);
            spada.colliderLama.isTrigger = true;
            trigger.AddComponent<ColliderMeshSpada>().spada = spada;
            spada.spriteRendererLamaIntera = Oggetto("LamaIntera", mesh.transform, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>();
            spada.spriteRendererElsa = Oggetto("Elsa", mesh.transform, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>();
            Imposta(spada, "spriteMesh", Oggetto("Sprite", mesh.transform, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>());
            spada.spriteMeshOmbra = Oggetto("Ombra", mesh.transform, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>();
            spada.containerLamaSpezzata = lamaSpezzata;
            spada.pezziLamaSpezzata = new GameObject[2];
            spada.spriteRendererPezziRotti = new SpriteRenderer[2];
            for (int i = 0; i < 2; i++)
            {
                var pezzo = Oggetto("Pezzo" + i, lamaSpezzata.transform, typeof(SpriteRenderer), typeof(Rigidbody2D), typeof(PassageFlag));
                // FreezeAll holds each broken piece still in both position and rotation.
                pezzo.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeAll;
                spada.pezziLamaSpezzata[i] = pezzo;
                spada.spriteRendererPezziRotti[i] = pezzo.GetComponent<SpriteRenderer>();
            }
            spada.coloreRosso = Color.red;
            spada.coloreBlu = Color.blue;
            oggetto.SetActive(false);
            return oggetto;
        }
    }
}
