/*
 * Builds the Guardie e Ladri prefab in code. A local Punto creates each empty object at local (x,
 * y), under the root unless a parent is given. The local Personaggio uses it to build one whole
 * player: joystick, body with physics, arm, torch, light beam and money bag, then fills that
 * player's components with references and fixed values. The two players differ only in name and in
 * the sign of y. After both exist, the method adds a hidden coin template, a bush trigger and the
 * ManagerGuardieLadri, which receives both players, their spawn points and the coin positions.
 */
using CalveNor.TalviDex.GuardieLadri;
using UnityEngine;
using static Host.Costruttore;

namespace Host
{
    public static partial class Giochi
    {
        /// <summary>
        /// Guardie e Ladri: "PersonaggioRosso" in basso e "PersonaggioBlu" in alto, ognuno col suo joystick sul bordo
        /// ("JoystickRosso", "JoystickBlu"), la torcia col fascio di luce (della guardia: si apre quando corre) e il sacco dei
        /// soldi (del ladro); i posti delle monete "Moneta0".."Moneta2" sulla linea di mezzo, l'"Ombra" di un cespuglio a
        /// sinistra, i limiti del campo.
        /// </summary>
        private static GameObject GuardieLadri()
        {
            var radice = Frames.CreatePrefab("GuardieLadri");
            // Within this method, this local Punto takes the place of the class's Punto; its
            // parent comes last and defaults to the root.
            Transform Punto(string nome, float x, float y, Transform padre = null)
            {
                var punto = Oggetto(nome, padre ?? radice.transform).transform;
                punto.localPosition = new Vector3(x, y, 0);
                return punto;
            }
            // The field is defined by two transforms, CampoMin at (-2.4, -3.4) and CampoMax at
            // (2.4, 3.4), an area 4.8 by 6.8 around the centre.
            var campo = new Box { tipoBox = Box.TipoBox.Transform, verticeTransformUno = Punto("CampoMin", -2.4f, -3.4f), verticeTransformDue = Punto("CampoMax", 2.4f, 3.4f) };

            // Builds one player from y alone: -3 for Rosso and 3 for Blu, placing every part on
            // opposite sides with the same code.
            PersonaggioGuardieLadri Personaggio(Giocatore giocatore, float y)
            {
                // The joystick sits 1.45 times as far from the centre as the body: y -3 gives
                // -4.35 and y 3 gives 4.35, beyond the body.
                var joystick = Punto("Joystick" + giocatore, 0, y * 1.45f);
                var manopola = Punto("Manopola" + giocatore, 0, 0, joystick);
                // Manopola starts at the joystick centre, and DistanzaMassima is 0.5 to its right,
                // so the two are 0.5 apart.
                var distanzaMassima = Punto("DistanzaMassima" + giocatore, 0.5f, 0, joystick);
                var corpo = Punto("Personaggio" + giocatore, 0, y);
                var cappello = Punto("Cappello", 0, 0, corpo);
                var attaccoGuardia = Punto("AttaccoBraccioGuardia", 0.3f, 0, corpo);
                var attaccoLadro = Punto("AttaccoBraccioLadro", -0.3f, 0, corpo);
                // The attachment points sit 0.3 to either side of the body; the arm starts on the
                // guard's attachment point.
                var braccio = Punto("Braccio", 0, 0, attaccoGuardia);
                var manica = Punto("Manica", 0, 0, braccio);
                var torcia = Punto("Torcia", 0, 0, braccio);
                var sacco = Punto("SaccoSoldi", 0, 0, corpo);
                var sudore = Punto("GocceSudore", 0, 0.4f, corpo);
                var fascio = Punto("FascioLuce", 0, 0, corpo);

                // I componenti dopo la gerarchia, come in un prefab
                joystick.gameObject.AddComponent<CircleCollider2D>().radius = 0.8f;
                joystick.gameObject.AddComponent<Touchable>().giocatore = giocatore;
                var comandi = joystick.gameObject.AddComponent<Joystick>();
                comandi.giocatore = giocatore;
                comandi.manopola = manopola;
                comandi.distanzaMassima = distanzaMassima;
                comandi.modificatoreManopola = 1f;
                comandi.tempoRitorno = 1f;
                // A gravity scale of 0 keeps the body from falling under 2D gravity.
                corpo.gameObject.AddComponent<Rigidbody2D>().gravityScale = 0;
                corpo.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(0.5f, 0.5f);
                // The body has two solid colliders: a 0.5 square and a 0.3 circle, which reaches
                // past the square's edges at 0.25 from the centre.
                corpo.gameObject.AddComponent<CircleCollider2D>().radius = 0.3f;
                var luce = fascio.gameObject.AddComponent<BoxCollider2D>();
                luce.isTrigger = true;
                luce.size = new Vector2(1f, 4f);
                // A 1 by 4 trigger box offset by 2 along local y, so it runs from the body's
                // centre to 4 units ahead, on the beam's own layer.
                luce.offset = new Vector2(0, 2f);
                fascio.gameObject.layer = Layers.ID_ConoLuceGuardia;
                var copia = sacco.gameObject.AddComponent<CopiaAttributi>();
                copia.target = braccio;
                // The bag copies the arm's position through CopiaAttributi.
                copia.posizione = true;
                var personaggio = corpo.gameObject.AddComponent<Personaggio>();
                personaggio.joystick = comandi;
                var guardieLadri = corpo.gameObject.AddComponent<PersonaggioGuardieLadri>();
                var controller = corpo.gameObject.AddComponent<ControllerGuardieLadri>();
                controller.velocitaCorsa = 3f;
                controller.campo = campo;
                controller.conoLuce = fascio;
                controller.larghezzaConoLuce = 1f;
                controller.velocitaAperturaConoLuce = 4f;
                guardieLadri.personaggio = personaggio;
                guardieLadri.controller = controller;
                // A mask with only the coin layer's bit set, 1 shifted left by that layer's index;
                // an index of 8, for example, gives 256.
                guardieLadri.raycastLayerMask = 1 << Layers.ID_Gettone;
                guardieLadri.braccio = braccio;
                guardieLadri.rendererCappello = cappello.gameObject.AddComponent<SpriteRenderer>();
                // A one-element array holding the single sleeve renderer.
                guardieLadri.rendererManiche = new[] { manica.gameObject.AddComponent<SpriteRenderer>() };
                guardieLadri.attaccoBraccioGuardia = attaccoGuardia;
                guardieLadri.attaccoBraccioLadro = attaccoLadro;
                guardieLadri.scriptCopiaAttributi = copia;
                guardieLadri.fascioLuce = fascio.gameObject;
                guardieLadri.torcia = torcia.gameObject;
                guardieLadri.saccoSoldi = sacco.gameObject;
                guardieLadri.gocceSudore = sudore.gameObject.AddComponent<ParticleSystem>();
                guardieLadri.tremolio = corpo.gameObject.AddComponent<AudioSource>();
                guardieLadri.suonoMonetaPresa = Suono("monetaPresa");
                guardieLadri.cappelloLadro = Immagine("CappelloLadro");
                guardieLadri.cappelloGuardia = Immagine("CappelloGuardia");
                guardieLadri.manicaLadro = Immagine("ManicaLadro");
                guardieLadri.manicaGuardia = Immagine("ManicaGuardia");
                guardieLadri.coloreLadro = Color.black;
                guardieLadri.coloreGuardia = Color.blue;
                return guardieLadri;
            }

            // Rosso is built below the centre and Blu above it, both by the same function.
            var rosso = Personaggio(Giocatore.Rosso, -3f);
            var blu = Personaggio(Giocatore.Blu, 3f);
            var moneta = Oggetto("Gettone", radice.transform, typeof(Gettone));
            // A single coin template on the same layer the characters' raycast mask selects,
            // hidden in the prefab.
            moneta.layer = Layers.ID_Gettone;
            moneta.AddComponent<CircleCollider2D>().radius = 0.25f;
            moneta.AddComponent<SpriteRenderer>().sprite = Immagine("Moneta");
            moneta.SetActive(false);
            var ombra = Punto("Ombra", -1.8f, 0).gameObject;
            ombra.layer = Layers.ID_Terreno;
            var cespuglio = ombra.AddComponent<BoxCollider2D>();
            cespuglio.isTrigger = true;
            // Ombra is a 1.2 by 1.5 trigger at (-1.8, 0) on the terrain layer.
            cespuglio.size = new Vector2(1.2f, 1.5f);
            var manager = radice.AddComponent<ManagerGuardieLadri>();
            manager.punteggioPerVincere = 3;
            manager.personaggioRosso = rosso;
            manager.personaggioBlu = blu;
            manager.spawnRosso = Punto("SpawnRosso", 0, -3f);
            // The spawn points match the bodies' y of -3 and 3; only Rosso's is turned 180 degrees
            // about z.
            manager.spawnRosso.rotation = Quaternion.Euler(0, 0, 180);
            manager.spawnBlu = Punto("SpawnBlu", 0, 3f);
            manager.moneta = moneta;
            // Three coin spots, 1.5 apart, on the centre line x = 0.
            manager.posizioniMonete = new[] { Punto("Moneta0", 0, -1.5f), Punto("Moneta1", 0, 0), Punto("Moneta2", 0, 1.5f) };
            manager.tempoAttesa = 1f;
            return radice;
        }
    }
}
