/*
 * Checks that options set in the menu are kept across a restart and reach the audio of a chosen
 * game. Each test starts the program, drives it with tap and key steps through Passi.Esegui, then
 * asserts on the option singletons, the sliders, AudioListener and TemarioAudioManager. The first
 * test restarts by resetting frames and registering the scene again before the second Avvia, so
 * only saved state carries over.
 */
using Host;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Le opzioni dal menu: volumi e qualità, tenuti da un'accensione all'altra e letti dal Controller
    /// </summary>
    public class OpzioniTests : Mondo
    {
        [Fact]
        public void LeOpzioniCambiateNelMenuRestanoAllaNuovaAccensione()
        {
            Programma.Avvia();
            Passi.Esegui(new[] { "tap", "Opzioni", "tap", "VolumeGlobale", "tap", "VolumeEffetti", "tap", "Qualita", "key", "Escape" });
            Assert.False(ControllerMenu.Instance.menuOpzioni.gameObject.activeSelf);

            // Una nuova accensione: stessi PlayerPrefs
            Frames.Reset();
            Scene.Registra();
            Programma.Avvia();

            var opzioni = OpzioniManager.Instance;
            Assert.Equal(0.5f, opzioni.opzioniAudio.volume);
            Assert.Equal(0.5f, opzioni.opzioniAudio.volumeSFX);
            Assert.Equal(0.2f, opzioni.opzioniAudio.volumeMusica);
            // Render scale is compared to three decimal places because 1.05 is not exact as a
            // float.
            Assert.Equal(1.05f, opzioni.opzioniGrafiche.renderScale, 3);
            Assert.Equal(0.5f, AudioListener.volume);

            // Choosing a game passes the saved master and effects volumes on to the game's own
            // audio manager.
            Programma.ScegliGioco("Tris", null);
            Assert.Equal(0.5f, TemarioAudioManager.VolumeMaster);
            Assert.Equal(0.5f, TemarioAudioManager.VolumeSFX);
        }

        [Fact]
        public void ICursoriMostranoLeOpzioniInUso()
        {
            Programma.Avvia();
            Passi.Esegui(new[] { "tap", "Opzioni", "tap", "VolumeGlobale" });

            float Cursore(string nome) => Passi.Trova(nome).GetComponent<Slider>().value;
            Assert.Equal(0.5f, Cursore("VolumeGlobale"));
            // Music volume was not tapped, so its slider shows the app setting's value.
            Assert.Equal(AppSetting.Local.Audio.MusicVolume.value, Cursore("VolumeMusica"));
            Assert.Equal(1f, Cursore("Qualita"));
        }

        [Fact]
        public void SenzaOpzioniSalvateValgonoIVolumiDelleImpostazioniDellApp()
        {
            Programma.Avvia();
            Programma.ScegliGioco("Tris", null);

            // With no saved options, the listener stays at full volume and the game's manager
            // takes the app settings' master and music volumes.
            Assert.Equal(1f, AudioListener.volume);
            Assert.Equal(AppSetting.Local.Audio.MasterVolume.value, TemarioAudioManager.VolumeMaster);
            Assert.Equal(AppSetting.Local.Audio.MusicVolume.value, TemarioAudioManager.VolumeMusic);
        }
    }
}
