using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace CalveNor.TalviDex.Menus
{
    /// <summary>
    /// Menu che compare quando si preme un gioco: mostra il gioco scelto e fa scegliere
    /// se giocare 1 vs 1 o contro la CPU.
    /// </summary>
    public class MenuGiocoSelezionato : MenuInterfaccia
    {
        public TMP_Text titolo;
        public Image icona;

        public override void Apri()
        {
            var gioco = Controller.Instance.giocoSelezionato;
            // Title and icon are optional. Missing fields are skipped.
            if (titolo != null) titolo.text = gioco.parole.titolo;
            if (icona != null) icona.sprite = gioco.iconaGioco;

            base.Apri();
            // Registered as the open menu only after base.Apri has run.
            ControllerMenu.Instance.ImpostaMenuAperto(this);
            Controller.Instance.OpenMenuPlayMode();
        }

        /// <summary>
        /// Bottone "2 giocatori"
        /// </summary>
        public void GiocaControGiocatore()
        {
            Chiudi();
            ControllerMenu.Instance.EntraInGioco();
            Controller.Instance.GiocoPlayerVSPlayer();
        }

        /// <summary>
        /// Bottone "CPU": si sceglie la difficoltà e poi si gioca
        /// </summary>
        public void GiocaControCPU()
        {
            // The CPU flag is set before the difficulty menu, which starts the game.
            Controller.Instance.SetCPU(true);
            ControllerMenu.Instance.menuSelettoreDifficolta.Apri();
            ControllerMenu.Instance.ImpostaMenuAperto(ControllerMenu.Instance.menuSelettoreDifficolta);
        }
    }
}
