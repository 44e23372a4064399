/*
 * Checks the main screen's FPS label and the halos that follow touches.
 */
using System.Linq;
using Host;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Lo schermo della scena principale: il contatore degli FPS nella sua scritta e gli aloni dei tocchi
    /// </summary>
    public class SchermoTests : Mondo
    {
        [Fact]
        public void IlContatoreScriveGliFpsEGliAloniSeguonoIlDito()
        {
            Programma.Avvia();
            // The label reads 59 or 60 followed by "fps", which matches the 60 target frame rate.
            Assert.Matches("^(59|60)fps$", Passi.Trova("Fps").GetComponent<TMPro.TMP_Text>().text);
            Assert.Equal(60, Application.targetFrameRate);

            Programma.ScegliGioco("Tris", null);
            var cella = Passi.Trova("Cella4");
            Passi.Premi(cella);
            // The halo container holds five children; one press lights only one halo, at touch 0's
            // position, and releasing hides them all.
            var aloni = Object.FindObjectOfType<VisualizzatoreTocchi>().containerAloni.Cast<Transform>().ToArray();
            Assert.Equal(5, aloni.Length);
            Assert.Single(aloni, a => a.gameObject.activeSelf);
            Assert.Equal((Vector3)Input.GetTouch(0).position, aloni[0].position);
            Assert.True(Passi.Trova("PuntoDito").activeSelf);

            Passi.Rilascia();
            Assert.DoesNotContain(aloni, a => a.gameObject.activeSelf);
        }
    }
}
