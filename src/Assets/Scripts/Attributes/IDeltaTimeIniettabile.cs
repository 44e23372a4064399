using UnityEngine;

/// <summary>
/// Interfaccia da aggiungere a componenti per far si che tali vengano iniettati con il deltaTime da script esterno.
/// Utile per effettuare il pause del gioco.
/// </summary>
public interface IDeltaTimeIniettabile {
    /// <summary>
    /// Advance by this deltaTime, not Time.deltaTime, so pausing reaches the component.
    /// </summary>
    void IniettaDeltaTime(float deltaTime);
}
