/*
 * Builds the Camaleonti prefab in two passes. The first pass creates the transform hierarchy
 * through the local Punto helper. The second attaches and wires the components: the tongue Corda
 * drawn by a LineRenderer from mouth to tip, the Camaleonte with its colouring and sounds, and the
 * LibellulaCamaleonte with its graphic, shadow and movement box. The ControllerCamaleonti is
 * attached last because it receives references to both actors and to the two joysticks. Both
 * joysticks feed the same dragonfly movement handler, so either player's stick moves it.
 */
using CalveNor.TalviDex.Camaleonti;
using UnityEngine;
using static Host.Costruttore;

namespace Host
{
    public static partial class Giochi
    {
        /// <summary>
        /// Camaleonti: il "Campo" toccabile (chi fa il camaleonte tocca dove tirare la lingua), il "Camaleonte" a sinistra
        /// con la lingua (una Corda dalla bocca alla punta), la "Libellula" al centro della sua area a destra con grafica e
        /// ombra, e i joystick "JoystickRosso" (in basso) e "JoystickBlu" (in alto) di chi fa la libellula.
        /// </summary>
        private static GameObject Camaleonti()
        {
            var radice = Frames.CreatePrefab("Camaleonti");
            // Punto sets the world position, not the local one, so x is an absolute coordinate
            // even for nested points: Testa, child of a body at x = -2.2, is also given -2.2 and
            // so sits at local 0.
            Transform Punto(string nome, Transform padre, float x, float y)
            {
                var punto = Oggetto(nome, padre).transform;
                punto.position = new Vector3(x, y, 0);
                return punto;
            }
            var campo = Punto("Campo", radice.transform, 0, 0);
            var corpo = Punto("Camaleonte", radice.transform, -2.2f, 0);
            var testa = Punto("Testa", corpo, -2.2f, 0);
            // Bocca, Lingua and Punta all start at world x = -1.9, 0.3 to the right of the body.
            // The tongue's start and end points therefore coincide when the prefab is built.
            var bocca = Punto("Bocca", corpo, -1.9f, 0);
            var lingua = Punto("Lingua", corpo, -1.9f, 0);
            var punta = Punto("Punta", lingua, -1.9f, 0);
            var libellula = Punto("Libellula", radice.transform, 0.6f, 0);
            var grafica = Oggetto("Grafica", libellula);
            var ombra = Oggetto("Ombra", radice.transform);
            var controlli = Canvas("Controlli", radice.transform);
            // The third argument places the two joysticks symmetrically, at -800 and 800.
            Joystick<JoystickMobile>("JoystickRosso", controlli, -800);
            Joystick<JoystickMobile>("JoystickBlu", controlli, 800);

            // I componenti dopo la gerarchia, come in un prefab
            campo.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(5.6f, 6.8f);
            // The 5.6 x 6.8 box collider added just above gives this Touchable its touch area; the
            // same Touchable is handed to the chameleon as triggerTouchable further down.
            var tocco = campo.gameObject.AddComponent<Touchable>();
            var linea = lingua.gameObject.AddComponent<LineRenderer>();
            // The Corda lives on the Lingua point, which also serves as its direction transform.
            // It draws through the LineRenderer on the same object.
            var corda = lingua.gameObject.AddComponent<Corda>();
            corda.lineRenderer = linea;
            corda.risoluzione = 10;
            corda.frequenzaCreste = 3;
            corda.ampiezzaMassima = 0.2f;
            // A constant curve of 1 over 0..1 keeps the wave amplitude at ampiezzaMassima (0.2)
            // along the whole tongue.
            corda.curvaAmpiezza = AnimationCurve.Constant(0, 1, 1);
            corda.estensioneMassima = 5;
            corda.direzioneCordaTransform = lingua;
            corda.puntoIniziale = bocca;
            corda.puntoFinale = punta;
            var pelle = corpo.gameObject.AddComponent<SpriteRenderer>();
            pelle.sprite = Immagine("Camaleonte");
            // Both colours and both renderer lists are filled here: the body sprite and the tongue
            // line are the parts recoloured for red or blue.
            var colori = corpo.gameObject.AddComponent<PartiDaColorare>();
            colori.coloreRosso = Color.red;
            colori.coloreBlu = Color.blue;
            colori.listaSprite = new[] { pelle };
            colori.listaLineRenderer = new[] { linea };
            var camaleonte = corpo.gameObject.AddComponent<Camaleonte>();
            camaleonte.lingua = corda;
            camaleonte.scriptColoraParti = colori;
            camaleonte.testa = testa;
            // The final and initial tongue positions are both created at the mouth, x = -1.9, like
            // the other tongue points.
            camaleonte.posizioneFinaleLingua = Punto("PosizioneFinaleLingua", corpo, -1.9f, 0);
            camaleonte.posizioneInizialeLingua = Punto("PosizioneInizialeLingua", corpo, -1.9f, 0);
            camaleonte.triggerTouchable = tocco;
            camaleonte.suonoSlurp = Suono("slurp");
            camaleonte.suonoSchiocco = Suono("schiocco");

            grafica.AddComponent<SpriteRenderer>().sprite = Immagine("Libellula");
            // disattivaAllUscita is set on the dragonfly graphic's Transizione, which is then
            // given to the flight component.
            grafica.AddComponent<Transizione>().disattivaAllUscita = true;
            ombra.AddComponent<SpriteRenderer>().sprite = Immagine("Ombra");
            var volo = libellula.gameObject.AddComponent<LibellulaCamaleonte>();
            volo.velocita = 6;
            volo.raggio = 0.5f;
            volo.transizione = grafica.GetComponent<Transizione>();
            volo.mesh = grafica.transform;
            volo.ombra = ombra.transform;
            // With tipoBox set to Coordinate, the explicit limits below define the area: x from
            // -1.2 to 2.4 and y from -3 to 3. This keeps the dragonfly on the right of the
            // chameleon, which sits at x = -2.2.
            volo.areaMovimento.tipoBox = Box.TipoBox.Coordinate;
            (volo.areaMovimento.xMinima, volo.areaMovimento.xMassima) = (-1.2f, 2.4f);
            (volo.areaMovimento.yMinima, volo.areaMovimento.yMassima) = (-3f, 3f);

            var controller = radice.AddComponent<ControllerCamaleonti>();
            controller.vitaIniziale = 3;
            controller.tentativiMassimi = 3;
            controller.tempoLingua = 0.4f;
            controller.tempoRidotto = new Vector2(0.3f, 0.25f);
            controller.timerIngoio = 0.5f;
            controller.intervalloFrequenzaCPU = new Vector2(1f, 3f);
            controller.intervalloFrequenzaCPULibellula = new Vector2(0.5f, 4f);
            controller.intervalloPrecisioneCPU = new Vector2(0.3f, 0.9f);
            // The three difficulty intervals tile 0..1 without gaps: easy 0-0.3, medium 0.3-0.7,
            // hard 0.7-1.
            controller.intervalloDifficoltaEasy = new Vector2(0f, 0.3f);
            controller.intervalloDifficoltaMedium = new Vector2(0.3f, 0.7f);
            controller.intervalloDifficoltaHard = new Vector2(0.7f, 1f);
            controller.differenzaDiPunteggioPerEstremiDifficolta = 2;
            controller.camaleonte = camaleonte;
            controller.libellulaCamaleonte = volo;
            // Find looks the joystick up by the exact name given when it was created above. A
            // renamed joystick makes Find return null and GetComponent throw.
            controller.joystickRosso = controlli.transform.Find("JoystickRosso").GetComponent<JoystickMobile>();
            controller.joystickBlu = controlli.transform.Find("JoystickBlu").GetComponent<JoystickMobile>();
            // A chained assignment gives the chameleon and the dragonfly the same controller
            // instance.
            camaleonte.controller = volo.controller = controller;
            camaleonte.libellula = volo;
            // Both joysticks' eventoOnKeep call the same volo.OnMuovi, so the dragonfly follows
            // whichever stick is held.
            controller.joystickRosso.eventoOnKeep.AddListener(volo.OnMuovi);
            controller.joystickBlu.eventoOnKeep.AddListener(volo.OnMuovi);
            return radice;
        }
    }
}
