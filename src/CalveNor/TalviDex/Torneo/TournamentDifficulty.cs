using UnityEngine;

namespace CalveNor.TalviDex.Torneo;

public class TournamentDifficulty : MenuSelettoreDifficolta
{
    public override void OnSliderChanged(float value)
    {
        // The key is spelled as it stands; anything reading it must use the same string.
        PlayerPrefs.SetInt("DifficolatAi", (int)value);
        difficoltaButton.text = ((Difficolta)value).ToString();
    }

    /// <summary>
    /// Si occupa di inizializzare il torneo
    /// Viene chiamato da un bottone nella scena di dafficolta' del torneo (se si gioca vs CPU)
    /// </summary>
    public void SetTournamentDifficulty()
    {
        PlayerPrefs.SetInt("RealAi", 0);
        PlayerPrefs.SetInt("Vs", 0);
        PlayerPrefs.SetInt("NumPlay", Tournament.instance.numberOfGames);
        // The slider value is truncated to an int before the cast to Difficolta.
        Tournament.instance.SetDifficulty((Difficolta)(int)slider.value);
        Tournament.instance.ResetTournament(true);
        // The flag is set after ResetTournament is called; the games are drawn inside that call.
        Tournament.instance.isPlayingTournament = true;
    }
    public void Back()
    {
        Chiudi();
    }
}
