using UnityEngine;

/// <summary>
/// Le vibrazioni del dispositivo per gli eventi di gioco
/// </summary>
public class GeneralVibration
{
    public static GeneralVibration Instance { get; } = new GeneralVibration();

    private GeneralVibration()
    {
    }

    public void VibrateOnVictory()
    {
        // Default platform vibration; this call takes no duration or strength.
        Handheld.Vibrate();
    }
}
