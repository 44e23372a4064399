/*
 * Writes analytics events only to the Unity log: each method formats its arguments into one line
 * prefixed "[TemEvents]", keeps no state and needs no call order.
 */
using UnityEngine;

/// <summary>
/// Eventi di analytics dell'app: in questa build non vengono inviati a nessun servizio, solo scritti nel log.
/// </summary>
public static class TemEvents
{
    public static class Keys
    {
        public enum UserUniqueKey
        {
            /// <summary>
            /// SetUserUnique logs the key by its enum name, so a value of 3 prints "SESSION_COUNT =
            /// 3".
            /// </summary>
            SESSION_COUNT,
            DAYS_FROM_FIRST_LAUNCH
        }
    }

    public static class Ads
    {
        /// <summary>
        /// The three strings are joined by single spaces, so an empty one leaves a double space in
        /// the line.
        /// </summary>
        public static void ShowRequestedEvent(string rete, string posizionamento, string contesto)
        {
            Debug.Log($"[TemEvents] AD_SHOW_REQUESTED {rete} {posizionamento} {contesto}");
        }
    }

    public static void SetGdpr(bool consent)
    {
        Debug.Log($"[TemEvents] GDPR consent = {consent}");
    }

    public static void EventLog(string evento)
    {
        Debug.Log($"[TemEvents] {evento}");
    }

    public static void LoginToPlayer()
    {
        Debug.Log("[TemEvents] LOGIN");
    }

    public static void SetUserUnique(Keys.UserUniqueKey chiave, int valore)
    {
        Debug.Log($"[TemEvents] {chiave} = {valore}");
    }
}
