/*
 * Logs how many LeanTween tweens are active, then each tween's description, capped at 31 entries.
 */
using UnityEngine;


public static class TweenDebugger
{
    public static void ControllaTweenAttivi()
    {
        LTDescr[] tweenAttivi = LeanTween.getTweens();
        Debug.Log($"Tween in esecuzione: {tweenAttivi.Length}");
        int i = 0;
        foreach (LTDescr tween in tweenAttivi)
        {
            Debug.Log($"Tween in esecuzione:  {tween.ToString()}");
            i++;
            // i reaches 31 only after the 31st log, so any later tweens go unlogged.
            if (i > 30) break;
        }            
    }
}
