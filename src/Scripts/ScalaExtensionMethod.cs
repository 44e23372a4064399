/*
 * Extension that starts a one-shot animation on a GameObject's Scala component, logging a message
 * instead when none is attached.
 */
using UnityEngine;

public static class ScalaExtensionMethod
{
    public static void ScalaOneShot(this GameObject oggetto)
    {
        if(oggetto.TryGetComponent(out Scala scala) == false)
        {
            Debug.Log($"{oggetto.name} {Errore.ComponenteNonTrovato} scala {Errore.OggettoSorgente}");
            return;
        }
        scala.PlayOneShot();
    }
}
