/*
 * Builds the tic-tac-toe prefab in three stages. It first creates the hierarchy of grid, cells,
 * white lines and sign templates. Then it adds the components and wires them into the
 * ControllerTris. Last, it switches off the X and O templates and the white lines. The cells and
 * the triplets share the same ControllerTris.Cella objects, so whatever the controller sets on a
 * cell through griglia is what each triplet holding that cell sees. Pool builds the two sign pools
 * the controller uses.
 */
using CalveNor.TalviDex.Tris;
using UnityEngine;
using static Host.Costruttore;

namespace Host
{
    public static partial class Giochi
    {
        /// <summary>
        /// Tris: nove celle toccabili ("Cella0".."Cella8", da sinistra a destra e dall'alto in basso), le otto triplette
        /// con le loro righe bianche, i segni X e O da due pool.
        /// </summary>
        private static GameObject Tris()
        {
            var radice = Frames.CreatePrefab("Tris");
            var griglia = Oggetto("Griglia", radice.transform);
            var righe = Oggetto("Righe", radice.transform);
            var segni = Oggetto("Segni", radice.transform);
            var segnoX = Oggetto("X", radice.transform);
            var segnoO = Oggetto("O", radice.transform);
            var celle = new GameObject[9];
            for (int i = 0; i < 9; i++)
            {
                celle[i] = Oggetto("Cella" + i, griglia.transform);
                // Cell i goes to column i % 3 and row i / 3, centred on the middle cell with a
                // spacing of 2. For example, cell 5 is column 2, row 1, so x = (2 - 1) * 2 = 2 and
                // y = (1 - 1) * 2 = 0, right of centre.
                celle[i].transform.localPosition = new Vector3((i % 3 - 1) * 2f, (1 - i / 3) * 2f, 0);
            }
            // The three rows, then the three columns, then the two diagonals. The position t in
            // this list becomes each Tripletta's indice and matches the "Riga" + t line created at
            // the same index.
            var tripletteCelle = new[] { new[] { 0, 1, 2 }, new[] { 3, 4, 5 }, new[] { 6, 7, 8 }, new[] { 0, 3, 6 },
                new[] { 1, 4, 7 }, new[] { 2, 5, 8 }, new[] { 0, 4, 8 }, new[] { 2, 4, 6 } };
            var righeBianche = new GameObject[8];
            for (int t = 0; t < 8; t++) righeBianche[t] = Oggetto("Riga" + t, righe.transform);

            // I componenti dopo la gerarchia, come in un prefab
            segnoX.AddComponent<SpriteRenderer>().sprite = Immagine("X");
            segnoO.AddComponent<SpriteRenderer>().sprite = Immagine("O");
            foreach (var riga in righeBianche) riga.AddComponent<LineRenderer>();
            var tris = radice.AddComponent<ControllerTris>();
            tris.punteggioPerVincere = 3;
            tris.tempoAttesa = 0.5f;
            tris.intervalloDifficoltaEasy = new Vector2(0f, 0.3f);
            tris.intervalloDifficoltaMedium = new Vector2(0.3f, 0.7f);
            tris.intervalloDifficoltaHard = new Vector2(0.7f, 1f);
            tris.differenzaDiPunteggioPerEstremiDifficolta = 2;
            tris.trisTransform = griglia.transform;
            tris.containerSegni = segni.transform;
            tris.suonoSegno = Suono("segno");
            tris.suonoRigaBianca = Suono("rigaBianca");
            tris.righeBianche = righeBianche;
            tris.posizioniGriglia = new Transform[9];
            var celleTris = new ControllerTris.Cella[9];
            for (int i = 0; i < 9; i++)
            {
                tris.posizioniGriglia[i] = celle[i].transform;
                celleTris[i] = new ControllerTris.Cella { indiceCella = i };
                celle[i].AddComponent<BoxCollider2D>().size = new Vector2(1.8f, 1.8f);
                celle[i].AddComponent<Touchable>();
                var trigger = celle[i].AddComponent<TrisTrigger>();
                trigger.controllerLivello = tris;
                trigger.numeroCella = i;
            }
            tris.griglia = celleTris;
            tris.tripletteDaControllare = new ControllerTris.Tripletta[8];
            // Each triplet references the same Cella instances stored in griglia, not copies,
            // because Cella is created once per cell above.
            for (int t = 0; t < 8; t++)
                tris.tripletteDaControllare[t] = new ControllerTris.Tripletta
                {
                    indice = t,
                    celle = new[] { celleTris[tripletteCelle[t][0]], celleTris[tripletteCelle[t][1]], celleTris[tripletteCelle[t][2]] }
                };
            // Both pools live under the Segni container and use the X and O templates as their
            // prefab. The templates are switched off only after the pools are assigned.
            tris.pool_X = Pool(segni, "PoolX", segnoX);
            tris.pool_O = Pool(segni, "PoolO", segnoO);
            segnoX.SetActive(false);
            segnoO.SetActive(false);
            foreach (var riga in righeBianche) riga.SetActive(false);
            return radice;
        }

        /// <summary>
        /// Creates a child object named nome under contenitore, with a PoolSystem of 5 objects
        /// whose container is that same parent.
        /// </summary>
        private static PoolSystem Pool(GameObject contenitore, string nome, GameObject prefab)
        {
            var pool = Oggetto(nome, contenitore.transform).AddComponent<PoolSystem>();
            pool.prefab = prefab;
            pool.numeroOggetti = 5;
            pool.container = contenitore.transform;
            return pool;
        }
    }
}
