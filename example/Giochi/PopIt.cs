/*
 * Builds the PopIt prefab: a separate field prefab with a 4×4 grid of bubbles, two pass buttons, a
 * colour holder and the CPU object, all wired into PopItGameController. The whole hierarchy is
 * built first and the components are added afterwards. Each bubble's parts are later read back by
 * child index, so they depend on the order Su, Giu, Scoppio. A tap on either pass button calls
 * NewTurn; the blue button starts hidden. The sounds are registered under their own names.
 */
using System.Collections.Generic;
using CalveNor.TalviDex.PopIt;
using UnityEditor.Events;
using UnityEngine;
using UnityEngine.UI;
using static Host.Costruttore;

namespace Host
{
    public static partial class Giochi
    {
        /// <summary>
        /// PopIt: il campo ("Field"), un prefab che il controller istanzia, con 4 righe di 4 bolle ("Bolla00".."Bolla33": riga
        /// dall'alto, poi colonna da sinistra); i bottoni per passare "PassaRosso" e "PassaBlu" sotto il campo (si vede solo quello
        /// di chi è di turno; 16 bolle: comincia il Rosso); la CPU ("CPU") accesa solo contro la CPU.
        /// </summary>
        private static GameObject PopIt()
        {
            const int righe = 4, colonne = 4;
            const float lato = 0.9f;
            var radice = Frames.CreatePrefab("PopIt");
            var cpu = Oggetto("CPU", radice.transform);
            var colori = Oggetto("ColoriUI", radice.transform);
            var passaRosso = Oggetto("PassaRosso", radice.transform);
            var passaBlu = Oggetto("PassaBlu", radice.transform);
            var campo = Frames.CreatePrefab("PopItGameParent");
            var field = Oggetto("Field", campo.transform);
            var linee = new GameObject[righe];
            var bolle = new GameObject[righe, colonne];
            for (int r = 0; r < righe; r++)
            {
                linee[r] = Oggetto("Riga" + r, field.transform);
                // Rows are centred on 0: (1.5 - r) * 0.9 gives y 1.35, 0.45, -0.45 and -1.35, so
                // row 0 is at the top.
                linee[r].transform.localPosition = new Vector3(0, ((righe - 1) / 2f - r) * lato, 0);
                for (int c = 0; c < colonne; c++)
                {
                    var bolla = OggettoUI("Bolla" + r + c, linee[r].transform);
                    // Columns likewise give x -1.35, -0.45, 0.45 and 1.35, with column 0 on the
                    // left.
                    bolla.transform.localPosition = new Vector3((c - (colonne - 1) / 2f) * lato, 0, 0);
                    // The UI holder "BollaRC" contains "Bottone", which gets three children in a
                    // fixed order; GetChild(0..2) below depends on that order.
                    bolle[r, c] = Oggetto("Bottone", bolla.transform);
                    foreach (var parte in new[] { "Su", "Giu", "Scoppio" }) Oggetto(parte, bolle[r, c].transform);
                }
            }

            // I componenti dopo la gerarchia, come in un prefab
            var renderCampo = field.AddComponent<SpriteRenderer>();
            renderCampo.sprite = Immagine("PopIt");
            renderCampo.drawMode = SpriteDrawMode.Sliced;
            // The sliced frame fits the grid plus a margin of 0.4: 4 * 0.9 + 0.4 = 4.0 on each
            // side.
            renderCampo.size = new Vector2(colonne * lato + 0.4f, righe * lato + 0.4f);
            field.AddComponent<ColorableObject>();
            for (int r = 0; r < righe; r++)
            {
                var linea = linee[r].AddComponent<PopItLine>();
                linea.buttons = new List<PopItButton>();
                for (int c = 0; c < colonne; c++)
                {
                    var oggetto = bolle[r, c];
                    // The pointer handler goes on the holder, while the collider, toggle and
                    // PopItButton go on its "Bottone" child.
                    oggetto.transform.parent.gameObject.AddComponent<PopItPointerDownHandler>();
                    oggetto.AddComponent<BoxCollider2D>().size = new Vector2(lato, lato);
                    var bottone = oggetto.AddComponent<PopItButton>();
                    bottone.toggle = oggetto.AddComponent<Toggle>();
                    // Child 0 is "Su" (the raised sprite), 1 is "Giu" (the pressed sprite) and 2
                    // is "Scoppio" (the pop particles), as created in the first loop.
                    bottone.ButtonUp = oggetto.transform.GetChild(0).gameObject;
                    bottone.ButtonDown = oggetto.transform.GetChild(1).gameObject;
                    bottone.ButtonUp.AddComponent<SpriteRenderer>().sprite = Immagine("BollaSu");
                    bottone.ButtonDown.AddComponent<SpriteRenderer>().sprite = Immagine("BollaGiu");
                    bottone.popParticle = oggetto.transform.GetChild(2).gameObject.AddComponent<ParticleSystem>();
                    linea.buttons.Add(bottone);
                }
            }

            var controller = radice.AddComponent<PopItGameController>();
            controller.punteggioPerVincere = 1;
            controller.PopItGameParent = campo;
            Imposta(controller, "linePrefab", Frames.CreatePrefab("RigaPopIt"));
            Imposta(controller, "VittoriaAnimationDelay", 0.5f);
            controller.redPlayerPassButton = passaRosso;
            controller.bluePlayerPassButton = passaBlu;
            // Each pass button gets a 1×0.3 collider, a kinematic body that physics forces do not
            // move, and a persistent tap listener calling NewTurn that is stored with the prefab.
            foreach (var passa in new[] { passaRosso, passaBlu })
            {
                passa.AddComponent<BoxCollider2D>().size = new Vector2(1f, 0.3f);
                passa.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
                UnityEventTools.AddPersistentListener(passa.AddComponent<Touchable>().OnTap, controller.NewTurn);
            }
            // Only the red pass button is visible at the start.
            passaBlu.SetActive(false);
            colori.AddComponent<ColoriUI>().currentMenuColor = new Color(0.55f, 0.8f, 0.95f);
            controller.controlliGiocatoreCPU = cpu;
            Imposta(cpu.AddComponent<PopitGameAI>(), "ButtonPressTime", 0.4f);
            // Each sound is registered under the same name used to load it.
            foreach (var suono in new[] { "popItPress", "popItPress1", "popItPress2", "youWin", "gameOverMalan" })
                Resources.Register(suono, Suono(suono));
            return radice;
        }
    }
}
