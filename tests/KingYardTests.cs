/*
 * Drives King of the Yard through Programma. Players move either by joystick drags run through
 * Passi.Esegui or by setting their position directly with Metti. Scores, who holds the crown, the
 * slow and speed flags and the CPU's state are all read straight from ControllerKingYard and the
 * two GiocatoreKingYard objects. The last test disables blue's player component, then places the
 * CPU, sets its target and calls Aggiorna and TrovaPercorso by hand to check the direction it
 * picks.
 */
using CalveNor.TalviDex.KingYard;
using Host;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Le regole di King of the Yard: un punto al secondo con la corona in testa, chi la tiene toccato dall'altro la perde
    /// e poi per un po' nessuno la fa cadere; il fango rallenta, l'energy drink velocizza, il tagliaerba la fa cadere;
    /// la CPU prende la corona e scappa, insegue il suo obiettivo evitando il fango
    /// </summary>
    public class KingYardTests : Mondo
    {
        /// <summary>
        /// Starts the program fresh, selects KingYard with the given difficulty or null, and
        /// returns the first ControllerKingYard found.
        /// </summary>
        private static ControllerKingYard Avvia(Difficolta? difficolta = null)
        {
            Programma.Avvia();
            Programma.ScegliGioco("KingYard", difficolta);
            return Object.FindObjectOfType<ControllerKingYard>();
        }

        /// <summary>
        /// Teleports a player, then runs 0.1 seconds so that pickups, hits and terrain effects at
        /// the new place have happened before the caller's asserts.
        /// </summary>
        private static void Metti(GiocatoreKingYard giocatore, Vector3 posizione)
        {
            giocatore.transform.position = posizione;
            Frames.Run(0.1f);
        }

        [Fact]
        public void IlRossoPrendeLaCoronaIlBluGlielaFaCadereEIlRossoLaRiprendeEVince()
        {
            var kingYard = Avvia();

            // Red drags toward the crown twice, then wears it for 2 seconds, so its score is above
            // zero.
            Passi.Esegui("drag JoystickRosso Corona drag JoystickRosso Corona wait 2".Split(' '));
            // While worn, the crown shows on the head and the one in the yard is hidden.
            Assert.True(kingYard.giocatoreRosso.hasCorona && kingYard.giocatoreRosso.coronaInTesta.gameObject.activeSelf);
            Assert.False(kingYard.corona.gameObject.activeSelf);
            Assert.True(kingYard.punteggioRosso > 0);
            // Blue running into red takes the crown.
            Passi.Esegui("drag JoystickBlu GiocatoreRosso wait 1".Split(' '));
            Assert.True(kingYard.giocatoreBlu.hasCorona);
            Assert.False(kingYard.giocatoreRosso.hasCorona);
            // Blue's second drag at red leaves red with the crown again; after 12 seconds the
            // score is 10-2, red wins and red's player component is disabled.
            Passi.Esegui("drag JoystickBlu GiocatoreRosso wait 12".Split(' '));

            Assert.Equal((10, 2), (kingYard.punteggioRosso, kingYard.punteggioBlu));
            Assert.True(Controller.Instance.vittoriaRossa.activeSelf);
            Assert.False(kingYard.giocatoreRosso.enabled);
        }

        [Fact]
        public void DopoUnColpoPerIlTempoDiInvincibilitaLaCoronaNonCade()
        {
            var kingYard = Avvia();
            var rosso = kingYard.giocatoreRosso;
            var blu = kingYard.giocatoreBlu;

            // Red picks up the crown; blue placed 0.4 units to its right then takes it, and red is
            // marked as taking damage.
            Metti(rosso, kingYard.corona.transform.position);
            Metti(blu, rosso.transform.position + new Vector3(0.4f, 0, 0));
            Assert.True(blu.hasCorona);
            Assert.True(rosso.isPrendendoDanno);
            Frames.Run(0.5f);
            // The hit pushes red left of x = -1 within 0.5 seconds.
            Assert.True(rosso.transform.position.x < -1f);

            // Red touches blue again while blue is inside tempoInvincibilita: one second before
            // the window ends blue still has the crown, and one second later red has it.
            Metti(rosso, blu.transform.position + new Vector3(-0.3f, 0, 0));
            Frames.Run(kingYard.tempoInvincibilita - 1f);
            Assert.True(blu.hasCorona);
            Frames.Run(1f);
            Assert.True(rosso.hasCorona);
        }

        [Fact]
        public void IlFangoRallentaLEnergyDrinkVelocizzaIlTagliaerbaFaCadereLaCorona()
        {
            var kingYard = Avvia();
            var rosso = kingYard.giocatoreRosso;
            var partenza = rosso.transform.position;

            // Standing in the mud sets isRallentato, and back at the start it clears after
            // tempoRallentamento.
            Metti(rosso, Passi.Trova("Fango").transform.position);
            Assert.True(rosso.isRallentato);
            Metti(rosso, partenza);
            Frames.Run(rosso.tempoRallentamento);
            Assert.False(rosso.isRallentato);

            // Waits up to tempoEnergyDrink for the drink to appear; picking it up speeds red and
            // hides the drink.
            Assert.True(Frames.RunUntil(() => kingYard.isEnergyDrinkAttivo, kingYard.tempoEnergyDrink));
            Metti(rosso, kingYard.energyDrink.transform.position);
            Assert.True(rosso.isVelocizzato);
            Assert.False(kingYard.isEnergyDrinkAttivo || kingYard.energyDrink.gameObject.activeSelf);

            // Red takes the crown, then touches the lawnmower: the crown drops back into the yard
            // and red is marked as taking damage.
            Metti(rosso, kingYard.corona.transform.position);
            Metti(rosso, kingYard.tagliaErba.position);
            Assert.False(rosso.hasCorona);
            Assert.True(rosso.isPrendendoDanno && kingYard.corona.gameObject.activeSelf);
        }

        [Fact]
        public void LaCPUPrendeLaCoronaEScappaDalRosso()
        {
            var kingYard = Avvia(Difficolta.Difficile);
            var blu = kingYard.giocatoreBlu;

            // Within 3 seconds the CPU has the crown, and 0.1 seconds later it is fleeing.
            Assert.True(Frames.RunUntil(() => blu.hasCorona, 3f));
            Frames.Run(0.1f);
            Assert.True(blu.scriptCPU.IsFuggendo());
            // With red placed one unit below it, the distance between the players must grow by
            // more than 0.3 within one second.
            Metti(kingYard.giocatoreRosso, blu.transform.position + Vector3.down);
            float distanza = kingYard.PrendiDistanzaGiocatori();
            Frames.Run(1f);
            Assert.True(kingYard.PrendiDistanzaGiocatori() > distanza + 0.3f);
        }

        [Fact]
        public void LaCPUVaDrittaVersoLObiettivoEGiraAttornoAlFango()
        {
            var kingYard = Avvia(Difficolta.Difficile);
            var cpu = kingYard.giocatoreBlu.scriptCPU;
            // Blue's player component is disabled, accuracy is set to 100 and a fixed chase target
            // is given, so the asserts read only the direction from the explicit Aggiorna calls.
            kingYard.giocatoreBlu.enabled = false;
            cpu.percentualeAccuratezza = 100;
            cpu.targetChase = new GameObject("Obiettivo").transform;
            cpu.targetChase.position = new Vector3(0.5f, -3f, 0);
            cpu.CambiaStato(PersonaggioCPU.Stato.Chase);

            cpu.transform.position = new Vector3(0.5f, 0, 0);
            cpu.Aggiorna();
            // With the target straight below at the same x, the path is Vector2.down to within
            // 0.01.
            Assert.True(Vector2.Distance(Vector2.down, cpu.TrovaPercorso()) < 0.01f);

            // From y 2.2 to a target at y -1 on the same x of 1.5, the direction still goes down
            // but has a sideways part above 0.3, going round the mud.
            cpu.targetChase.position = new Vector3(1.5f, -1f, 0);
            cpu.transform.position = new Vector3(1.5f, 2.2f, 0);
            cpu.Aggiorna();
            var direzione = cpu.TrovaPercorso();
            Assert.True(direzione.y < 0 && Mathf.Abs(direzione.x) > 0.3f);
        }
    }
}
