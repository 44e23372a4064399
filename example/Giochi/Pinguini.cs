/*
 * Builds the Pinguini prefab. The root gets the hole, the control canvas and a fish template with
 * its pool, then the controller with its tuning values, and last the two penguins made by the
 * local function Pinguino. The hierarchy is created before any component is added. The controller
 * is filled in before Pinguino runs because each penguin stores a reference to it. Pool and
 * joystick events are wired with UnityEventTools persistent listeners from the UnityEditor
 * namespace, so the links are saved with the prefab and this builder runs only in the editor.
 */
using CalveNor.TalviDex.Pinguini;
using UnityEditor.Events;
using UnityEngine;
using UnityEngine.Events;
using static Host.Costruttore;

namespace Host
{
    public static partial class Giochi
    {
        /// <summary>
        /// Pinguini: la banchisa (i limiti "CampoMin" e "CampoMax") col "Buco" nel mezzo, da cui saltano fuori i pesci di una
        /// pool, "PinguinoRosso" in basso e "PinguinoBlu" in alto, e i joystick "JoystickRosso" (in basso) e "JoystickBlu"
        /// (in alto) coi punti "Nord", "NordEst", "Est".. "NordOvest" (per esempio "EstRosso") dove portare il dito.
        /// </summary>
        private static GameObject Pinguini()
        {
            var radice = Frames.CreatePrefab("Pinguini");
            // The hole sits at the origin of the root, the centre of the ice sheet.
            var buco = Punto("Buco", radice.transform, 0, 0);
            var controlli = Canvas("Controlli", radice.transform);
            // "Pesci" only holds pooled copies; the template "Pesce" is a separate child of the
            // root.
            var pesci = Oggetto("Pesci", radice.transform);
            var pesce = Oggetto("Pesce", radice.transform);
            var mesh = Oggetto("Mesh", pesce.transform);
            var corpoPesce = Oggetto("CorpoPesce", mesh.transform);
            var coda = Oggetto("Coda", mesh.transform);
            var ombraPesce = Oggetto("OmbraPesce", pesce.transform);

            // I componenti dopo la gerarchia, come in un prefab
            var controller = radice.AddComponent<ControllerPinguini>();
            controller.punteggioPerVincere = 3;
            controller.intervalloDifficoltaEasy = new Vector2(0f, 0.3f);
            controller.intervalloDifficoltaMedium = new Vector2(0.3f, 0.7f);
            controller.intervalloDifficoltaHard = new Vector2(0.7f, 1f);
            controller.differenzaDiPunteggioPerEstremiDifficolta = 2;
            controller.raggioBuco = 0.6f;
            controller.tempoGiocoPerPesciMassimi = 60f;
            controller.intervalloSogliaLanciaPesceMinimo = new Vector2(2f, 3f);
            controller.intervalloSogliaLanciaPesceMassimo = new Vector2(1f, 1.5f);
            // The play area is the box between the two corner points, from (-2.4, -3.6) to (2.4,
            // 3.6), so 4.8 by 7.2 units centred on the hole.
            controller.areaDiGioco = new Box { tipoBox = Box.TipoBox.Transform, verticeTransformUno = Punto("CampoMin", radice.transform, -2.4f, -3.6f), verticeTransformDue = Punto("CampoMax", radice.transform, 2.4f, 3.6f) };
            // Layer 4 must agree with the penguin mask layerBuco = 1 << 4 = 16 set below, or the
            // hole's water trigger would not be found through that mask.
            buco.gameObject.layer = 4;
            var acqua = buco.gameObject.AddComponent<CircleCollider2D>();
            acqua.isTrigger = true;
            // The trigger radius of 0.9 is a separate value from the controller's raggioBuco of
            // 0.6 set above.
            acqua.radius = 0.9f;
            controller.spruzzoBuco = Oggetto("Spruzzo", buco).AddComponent<ParticleSystem>();
            controller.particelleSchizzo = Oggetto("Schizzo", radice.transform).AddComponent<ParticleSystem>();
            controller.souniSchizzo = new[] { Suono("schizzo") };
            controller.Sprite_Preso_Corpo = Immagine("PescePresoCorpo");
            controller.Sprite_Preso_Coda = Immagine("PescePresoCoda");
            controller.Sound_Lancio = Suono("lancio");

            // Only one CircleCollider2D is added to the fish, so the GetComponent call two lines
            // down configures the same collider.
            var scriptPesce = pesce.AddComponent<PescePinguni>();
            pesce.AddComponent<CircleCollider2D>().isTrigger = true;
            pesce.GetComponent<CircleCollider2D>().radius = 0.3f;
            scriptPesce.mesh = mesh.transform;
            scriptPesce.coda = coda.transform;
            scriptPesce.ombra = ombraPesce.transform;
            scriptPesce.spriteCorpo = corpoPesce.AddComponent<SpriteRenderer>();
            scriptPesce.spriteCoda = coda.AddComponent<SpriteRenderer>();
            // The pool settings are written after Pool returns, so they replace whatever that
            // helper set: six objects, no expansion.
            controller.poolPesci = Pool(pesci, "PoolPesci", pesce);
            controller.poolPesci.numeroOggetti = 6;
            controller.poolPesci.canExpand = false;
            // The event is created before a listener is attached, so AddPersistentListener never
            // gets a null event.
            controller.poolPesci.callbackInizializzazione = new UnityEvent();
            UnityEventTools.AddPersistentListener(controller.poolPesci.callbackInizializzazione, controller.PoolInizializzato);
            // The template is turned off only after all its components are set up.
            pesce.SetActive(false);

            // Red stands at y = -2.5 with its joystick at -750 canvas units, and Blue mirrors it
            // at 2.5 and 750.
            controller.giocatoreRosso = Pinguino(Giocatore.Rosso, -2.5f, -750);
            controller.giocatoreBlu = Pinguino(Giocatore.Blu, 2.5f, 750);
            return radice;

            // Captures radice, controlli and controller from the enclosing method, so it can only
            // run after all three are set.
            Pinguino Pinguino(Giocatore giocatore, float y, float yJoystick)
            {
                var oggetto = Punto("Pinguino" + giocatore, radice.transform, 0, y);
                var corpo = Oggetto("Corpo", oggetto.transform);
                var perno = Oggetto("Perno", corpo.transform);
                var ombra = Oggetto("Ombra", oggetto.transform);
                var scia = Oggetto("Scia", perno.transform);
                var joystick = Joystick<JoystickMobile>("Joystick" + giocatore, controlli, yJoystick);
                // Each direction point sits at (x·150, y·150) from the joystick centre. For
                // example, "NordEstRosso" is at (150, 150), about 212 units out, while "EstRosso"
                // is at (150, 0).
                foreach (var (verso, x, yVerso) in new[] { ("Nord", 0, 1), ("NordEst", 1, 1), ("Est", 1, 0), ("SudEst", 1, -1), ("Sud", 0, -1), ("SudOvest", -1, -1), ("Ovest", -1, 0), ("NordOvest", -1, 1) })
                    ((RectTransform)OggettoUI(verso + giocatore, joystick.transform).transform).anchoredPosition = new Vector2(x * 150, yVerso * 150);

                var rigid = oggetto.gameObject.AddComponent<Rigidbody2D>();
                rigid.gravityScale = 0;
                rigid.drag = 3;
                var collisore = oggetto.gameObject.AddComponent<CircleCollider2D>();
                collisore.radius = 0.35f;
                var pinguino = oggetto.gameObject.AddComponent<Pinguino>();
                pinguino.giocatore = giocatore;
                pinguino.controller = controller;
                pinguino.coloreRosso = Color.red;
                pinguino.coloreBlu = Color.blue;
                pinguino.velocitaCamminata = 20f;
                pinguino.velocitaCamminataCPU = 1.5f;
                pinguino.velocitaScivolata = 1.5f;
                pinguino.velocitaMassimaCamminata = 2.5f;
                pinguino.velocitaMassimaScivolata = 4f;
                pinguino.sogliaFermo = 0.3f;
                pinguino.velocitaLerpRotazione = 10f;
                // This is a bit mask, not a layer index: 1 << 4 selects only layer 4, the layer
                // given to the hole.
                pinguino.layerBuco = 1 << 4;
                pinguino.myRigid = rigid;
                // Both fields point to the same collider.
                pinguino.collisore = pinguino.myCollider = collisore;
                pinguino.materialeCamminata = new PhysicsMaterial2D("Camminata");
                pinguino.materialeScivolata = new PhysicsMaterial2D("Scivolata");
                pinguino.animator = oggetto.gameObject.AddComponent<Animator>();
                pinguino.audioCamminata = oggetto.gameObject.AddComponent<AudioSource>();
                pinguino.audioScivolata = oggetto.gameObject.AddComponent<AudioSource>();
                pinguino.corpo = corpo.transform;
                pinguino.pernoRotazione = perno.transform;
                pinguino.ombra = ombra.transform;
                pinguino.scia = scia.AddComponent<TrailRenderer>();
                pinguino.partiDaColorare = new[] { perno.AddComponent<SpriteRenderer>() };
                // Field names are built from the list, for example "suoniZampe". Each field gets a
                // one-element array holding the sound of the same name.
                foreach (var suoni in new[] { "Zampe", "Rimbalzo", "PescePreso", "Splash", "Caduta", "Mangia" })
                    Imposta(pinguino, "suoni" + suoni, new[] { Suono(suoni) });
                pinguino.joystick = joystick;
                joystick.eventoOnPress = new UnityEvent();
                // The hold event carries a Vector2, so it is a UnityEventVector2, and
                // OnJoystickKeep must take that argument.
                joystick.eventoOnKeep = new UnityEventVector2();
                joystick.eventoOnRelease = new UnityEvent();
                // Press, hold and release are each tied to the matching handler of this penguin,
                // so every joystick drives only its own player.
                UnityEventTools.AddPersistentListener(joystick.eventoOnPress, pinguino.OnJoystickPress);
                UnityEventTools.AddPersistentListener(joystick.eventoOnKeep, pinguino.OnJoystickKeep);
                UnityEventTools.AddPersistentListener(joystick.eventoOnRelease, pinguino.OnJoystickRelease);
                return pinguino;
            }
        }
    }
}
