/*
 * Builds the Duell prefab. It creates the input, two sabers from Sciabola, an inactive CPU bound
 * to the blue saber, an EffectsController with particle systems and sounds, and an ItemsController
 * with the throwable items. All of these are wired into a DuellController on the root. Most fields
 * are set by name through Imposta, and Frutto builds each cuttable item as its own prefab.
 */
using System.Collections.Generic;
using CalveNor.TalviDex.Duell;
using UnityEngine;
using static Host.Costruttore;

namespace Host
{
    public static partial class Giochi
    {
        /// <summary>
        /// Duell: la sciabola Rossa in basso ("SaberRosso") e la Blu in alto, girata ("SaberBlu"); si tocca la propria per
        /// colpire. Gli oggetti cadono uno dopo l'altro da "Lancio" al punto del taglio ("Taglio", al centro): frutti (rossi),
        /// bombe di ghiaccio (blu) e sassi che non si tagliano; all'inizio sono in gioco i primi tre dell'elenco.
        /// </summary>
        private static GameObject Duell()
        {
            var radice = Frames.CreatePrefab("Duell");
            var ingresso = Oggetto("Input", radice.transform).AddComponent<DuellGameInput>();
            Imposta(ingresso, "_camera", Camera.main);

            // Red's saber sits at y = -3.2, at the bottom, and blue's at 3.2, at the top.
            var rossa = Sciabola("SaberRosso", radice, -3.2f);
            var blu = Sciabola("SaberBlu", radice, 3.2f);
            var cpu = Oggetto("CPU", radice.transform).AddComponent<SaberCPU>();
            // The CPU drives the blue saber. Its reaction time and mistake chance are given as
            // ranges.
            Imposta(cpu, "_saber", blu);
            Imposta(cpu, "_reactionTime", new Vector2(0.2f, 0.7f));
            Imposta(cpu, "_mistakeChance", new Vector2(0f, 0.3f));
            // The CPU object starts inactive; the controller receives it as controlliGiocatoreCPU.
            cpu.gameObject.SetActive(false);

            var effetti = Oggetto("Effetti", radice.transform).AddComponent<EffectsController>();
            // Trim('_') strips the underscores, so the field "_saberRedCutVFX" gets a child object
            // named "saberRedCutVFX".
            foreach (var campo in new[] { "_saberRedCutVFX", "_saberBlueCutVFX", "_saberRedFailVFX", "_saberBlueFailVFX", "_fruitSplashVFX" })
                Imposta(effetti, campo, Oggetto(campo.Trim('_'), effetti.transform, typeof(ParticleSystem)).GetComponent<ParticleSystem>());
            foreach (var campo in new[] { "_saberSwooshSFX", "_saberCutSFX", "_saberFailSFX" })
            {
                // The trimmed field name serves as both the object name and the clip name passed
                // to Suono.
                var suono = Oggetto(campo.Trim('_'), effetti.transform).AddComponent<AudioSource>();
                suono.clip = Suono(campo.Trim('_'));
                Imposta(effetti, campo, suono);
            }

            var oggetti = Oggetto("Oggetti", radice.transform).AddComponent<ItemsController>();
            var lancio = Oggetto("Lancio", radice.transform);
            lancio.transform.localPosition = new Vector3(0, 1.5f, 0);
            // The stone comes straight from CreatePrefab with an UncuttableController, not from
            // Frutto, so it gets no halves or circle collider here.
            Imposta(oggetti, "_items", new List<GameObject>
            {
                Frutto("Arancia", FruitType.Orange), Frutto("BombaGhiaccio", FruitType.ICE_BOMB),
                Frames.CreatePrefab("Sasso", typeof(UncuttableController)),
                Frutto("Anguria", FruitType.Watermelon), Frutto("Melograno", FruitType.Pomegrenate)
            });
            // The spawn point is 1.5 units above the origin, and the cut point is a separate
            // "Taglio" object.
            Imposta(oggetti, "_spawnPoint", lancio.transform);
            Imposta(oggetti, "_cutPoint", Oggetto("Taglio", radice.transform).transform);
            Imposta(oggetti, "_destroyDelay", 0.5f);
            // Each rate starts from a range and has a ceiling and a step. Speed starts at 6-8,
            // capped at 12, step 1; spawn rate starts at 1-1.5, capped at 2.5, step 0.25.
            Imposta(oggetti, "_minSpeed", 6f);
            Imposta(oggetti, "_maxSpeed", 8f);
            Imposta(oggetti, "_maxSpeedLimit", 12f);
            Imposta(oggetti, "_speedIncrease", 1f);
            Imposta(oggetti, "_minSpawnRate", 1f);
            Imposta(oggetti, "_maxSpawnRate", 1.5f);
            Imposta(oggetti, "_maxSpawnRateLimit", 2.5f);
            Imposta(oggetti, "_spawnRateIncrease", 0.25f);
            Imposta(oggetti, "_maxItemToSpawn", 3);

            var duell = radice.AddComponent<DuellController>();
            duell.punteggioPerVincere = 3;
            duell.intervalloDifficoltaEasy = new Vector2(0f, 0.3f);
            duell.intervalloDifficoltaMedium = new Vector2(0.3f, 0.7f);
            duell.intervalloDifficoltaHard = new Vector2(0.7f, 1f);
            duell.differenzaDiPunteggioPerEstremiDifficolta = 2;
            duell.controlliGiocatoreCPU = cpu.gameObject;
            // The blue saber is given both as _blueSaber and, through the CPU, as _blueSaberCPU.
            Imposta(duell, "_redSaber", rossa);
            Imposta(duell, "_blueSaber", blu);
            Imposta(duell, "_blueSaberCPU", cpu);
            Imposta(duell, "_effectsController", effetti);
            Imposta(duell, "_itemsController", oggetti);
            Imposta(duell, "_cameraController", Oggetto("Telecamera", radice.transform).AddComponent<CameraController>());
            Imposta(duell, "_delayOnTurnCompleted", 1f);
            return radice;
        }

        /// <summary>
        /// Una sciabola col suo posto di guardia, dove l'animazione la riporta; il suo collider è l'area da toccare.
        /// Il colpo la gira di 90 gradi verso il centro.
        /// </summary>
        private static SaberController Sciabola(string nome, GameObject radice, float y)
        {
            // The guard point and the saber get the same local position and rotation, so the
            // saber's starting pose is also the one the reset animation returns to.
            var guardia = Oggetto("Guardia" + nome, radice.transform);
            var sciabola = Oggetto(nome, radice.transform, typeof(BoxCollider2D));
            foreach (var oggetto in new[] { guardia, sciabola })
            {
                oggetto.transform.localPosition = new Vector3(0, y, 0);
                // A positive y means the top player. The 180-degree turn makes blue's saber face
                // down toward the centre, mirroring red's.
                oggetto.transform.localRotation = Quaternion.Euler(0, 0, y > 0 ? 180 : 0);
            }
            sciabola.GetComponent<BoxCollider2D>().size = new Vector2(3, 2.5f);
            // The reset animation is created with new rather than added as a component. The
            // controller receives it through _resetAnimation.
            var animazione = new SaberResetAnimation();
            // The guard transform is the pivot the reset animation moves back to.
            Imposta(animazione, "_saberInitialPivot", guardia.transform);
            Imposta(animazione, "_saberMovementSpeed", 4f);
            Imposta(animazione, "_movementAccelerationCurve", AnimationCurve.EaseInOut(0, 0, 1, 1));
            Imposta(animazione, "_movementPositionCurve", AnimationCurve.Linear(0, 0, 1, 1));
            Imposta(animazione, "_movementRotationCurve", AnimationCurve.Linear(0, 0, 1, 1));
            var controller = sciabola.AddComponent<SaberController>();
            Imposta(controller, "_swingAngle", 90f);
            Imposta(controller, "_swingDuration", 0.3f);
            Imposta(controller, "_cutDelay", 0.15f);
            Imposta(controller, "_resetAnimation", animazione);
            return controller;
        }

        /// <summary>
        /// Un frutto (o una bomba di ghiaccio): le due metà con le loro ombre, che il taglio separa, e il collider
        /// </summary>
        private static GameObject Frutto(string nome, FruitType tipo)
        {
            // The CircleCollider2D is created with the prefab and looked up again to fill
            // _fruitCollider.
            var frutto = Frames.CreatePrefab(nome, typeof(CircleCollider2D));
            var frutta = frutto.AddComponent<FruitController>();
            Imposta(frutta, "_fruitType", tipo);
            // Each tuple names the target field, the child's name, and whether the child is a
            // shadow.
            foreach (var (campo, parte, ombra) in new[] { ("_fruitTop", "Sopra", false), ("_fruitBottom", "Sotto", false),
                ("_fruitTopShadow", "OmbraSopra", true), ("_fruitBottomShadow", "OmbraSotto", true) })
            {
                var metà = Oggetto(parte, frutto.transform);
                // Only the shadows are moved, to (0.1, -0.1) from the halves.
                if (ombra) metà.transform.localPosition = new Vector3(0.1f, -0.1f, 0);
                Imposta(frutta, campo, metà.transform);
            }
            Imposta(frutta, "_fruitCollider", frutto.GetComponent<CircleCollider2D>());
            Imposta(frutta, "_cutAnimationSpeed", 4f);
            Imposta(frutta, "_cutAnimationCurve", AnimationCurve.EaseInOut(0, 0, 1, 1));
            // The left and right ranges mirror each other in x (-0.8 to -0.4 against 0.4 to 0.8)
            // and share the y values 0.2 and 0.6.
            Imposta(frutta, "_cutLeftPositionMinRange", new Vector2(-0.8f, 0.2f));
            Imposta(frutta, "_cutLeftPositionMaxRange", new Vector2(-0.4f, 0.6f));
            Imposta(frutta, "_cutRightPositionMinRange", new Vector2(0.4f, 0.2f));
            Imposta(frutta, "_cutRightPositionMaxRange", new Vector2(0.8f, 0.6f));
            Imposta(frutta, "_cutRotationForce", 30f);
            Imposta(frutta, "_cutDelayAfterBladeImpact", 0.5f);
            return frutto;
        }
    }
}
