/*
 * Writes each string passed to ZZZ_DebugTest to the Unity console, prefixed with "callback: ".
 */
using UnityEngine;

public class DebugCallback : MonoBehaviour
{
    public void ZZZ_DebugTest(string stringa)
    {
        Debug.Log("callback: " + stringa);
    }
}
