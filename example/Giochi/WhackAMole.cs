/*
 * Builds the whack-a-mole prefab: a ControllerWhackAMole with its score and difficulty settings,
 * and nine holes in a 3x3 grid. Each hole's BucaTalpa points back to the controller and is also
 * stored in the controller's buche array at the hole's index. Each hole gets its mole mesh,
 * bandana, eyes and three particle systems, and the particle objects start inactive.
 */
using CalveNor.TalviDex.WhackAMole;
using UnityEngine;
using static Host.Costruttore;

namespace Host
{
    public static partial class Giochi
    {
        /// <summary>
        /// WhackAMole: nove buche ("Buca0".."Buca8", da sinistra a destra e dall'alto in basso), ognuna con la sua talpa
        /// (il corpo, la bandana, gli occhi) nascosta sotto il bordo, le particelle e lo stordimento spento.
        /// </summary>
        private static GameObject WhackAMole()
        {
            var radice = Frames.CreatePrefab("WhackAMole");
            var controller = radice.AddComponent<ControllerWhackAMole>();
            controller.punteggioPerVincere = 5;
            controller.intervalloDifficoltaEasy = new Vector2(0f, 0.3f);
            controller.intervalloDifficoltaMedium = new Vector2(0.3f, 0.7f);
            controller.intervalloDifficoltaHard = new Vector2(0.7f, 1f);
            controller.differenzaDiPunteggioPerEstremiDifficolta = 2;
            controller.in_curve = AnimationCurve.EaseInOut(0, 0, 1, 1);
            controller.buche = new BucaTalpa[9];
            for (int i = 0; i < 9; i++)
            {
                var oggetto = Oggetto("Buca" + i, radice.transform);
                // Column i % 3 and row i / 3 with a spacing of 2.5. For example, hole 0 sits at
                // (-2.5, 2.5) and hole 8 at (2.5, -2.5).
                oggetto.transform.localPosition = new Vector3((i % 3 - 1) * 2.5f, (1 - i / 3) * 2.5f, 0);
                var mesh = Oggetto("Talpa", oggetto.transform).transform;
                // The mole mesh starts 0.3 below the hole's centre.
                mesh.localPosition = new Vector3(0, -0.3f, 0);
                // The body's material colour is set to Color.clear, which is fully transparent.
                Oggetto("Corpo", mesh, typeof(MeshRenderer)).GetComponent<MeshRenderer>().sharedMaterial.color = Color.clear;

                oggetto.AddComponent<BoxCollider2D>().size = new Vector2(2f, 2f);
                oggetto.AddComponent<Touchable>();
                // The stun component is present on each hole but starts disabled.
                oggetto.AddComponent<StunTarget>().enabled = false;
                // A single assignment both stores the component in buche[i] and keeps it for
                // wiring, so the array index always equals the hole number.
                var buca = controller.buche[i] = oggetto.AddComponent<BucaTalpa>();
                buca.controller = controller;
                buca.velocitaUscita = buca.velocitaEntrata = 1f;
                buca.mesh = mesh;
                buca.bandana = Oggetto("Bandana", mesh, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>();
                buca.occhioSX = Oggetto("OcchioSX", mesh).transform;
                buca.occhioDX = Oggetto("OcchioDX", mesh).transform;
                buca.particelle = Oggetto("Particelle", oggetto.transform, typeof(ParticleSystem)).GetComponent<ParticleSystem>();
                buca.particelleRitorno = Oggetto("ParticelleRitorno", oggetto.transform, typeof(ParticleSystem)).GetComponent<ParticleSystem>();
                buca.particelleColpito = Oggetto("ParticelleColpito", oggetto.transform, typeof(ParticleSystem)).GetComponent<ParticleSystem>();
                foreach (var particelle in new[] { buca.particelle, buca.particelleRitorno, buca.particelleColpito }) particelle.gameObject.SetActive(false);
            }
            return radice;
        }
    }
}
