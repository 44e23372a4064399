/*
 * Checks persistence through the football goal counter. A goal is written to an encrypted file, is
 * read back after a simulated restart, and a corrupted file loads as if nothing had been saved.
 * NuovaAccensione resets frames and scene registration before starting the program again, so only
 * what is on disk carries over.
 */
using System.IO;
using CalveNor.TalviDex.Calcio;
using Host;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Il salvataggio: i dati delle partite scritti criptati dal SaveManager sotto persistentDataPath, riletti a una
    /// nuova accensione; un file danneggiato vale come nessun salvataggio
    /// </summary>
    public class SalvataggioTests : Mondo
    {
        /// <summary>
        /// The path is built from the SaveManager's own folder and extension constants.
        /// </summary>
        private static string File() => Path.Combine(Application.persistentDataPath, SaveManager.cartellaSalvataggio, "PartitaSaveData" + SaveManager.estensione);

        private static void NuovaAccensione()
        {
            Frames.Reset();
            Scene.Registra();
            Programma.Avvia();
        }

        private static void Goal()
        {
            Programma.ScegliGioco("Calcio", null);
            // Dragging red's joystick onto blue's and waiting 5 s scores one goal, as the callers
            // assert.
            Passi.Esegui(new[] { "drag", "JoystickRosso", "JoystickBlu", "wait", "5" });
        }

        [Fact]
        public void IGoalSalvatiSiRileggonoAllaNuovaAccensione()
        {
            Programma.Avvia();
            Goal();
            Assert.Equal(1, PartitaSaveData.current.goal);
            string testo = System.IO.File.ReadAllText(File());
            // The field name never appears in the file, so it is not stored as plain text.
            Assert.DoesNotContain("goal", testo);

            NuovaAccensione();
            Assert.Equal(1, PartitaSaveData.current.goal);
            Goal();
            Assert.Equal(2, PartitaSaveData.current.goal);
        }

        [Fact]
        public void UnSalvataggioDanneggiatoValeComeNessunSalvataggio()
        {
            Programma.Avvia();
            Goal();
            var testo = System.IO.File.ReadAllText(File()).ToCharArray();
            // Swapping between 'A' and 'B' always changes the character at index 20, whatever it
            // was.
            testo[20] = testo[20] == 'A' ? 'B' : 'A';
            System.IO.File.WriteAllText(File(), new string(testo));

            NuovaAccensione();
            Assert.Equal(0, PartitaSaveData.current.goal);
            Goal();
            Assert.Equal(1, PartitaSaveData.current.goal);
            // Decrypting text that was never encrypted gives an empty string rather than an
            // exception.
            Assert.Equal("", EncryptionLibrary.NewDecrypt("non criptato", Key.presetKey));
        }
    }
}
