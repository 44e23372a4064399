using System;
using UnityEngine;

namespace CalveNor.TalviDex.Archery
{
    /// <summary>
    /// Gli effetti sonori del tiro con l'arco, con le clip che l'arco gli assegna (ArcoArchery.AssegnaSorgenti)
    /// </summary>
    public static class SoundEffects
    {
        public static AudioClip[] suoniFrecciaLanciata;
        public static AudioClip suonoCordaVuota;

        // La freccia parte: uno dei suoni, con un po' di pitch a caso
        public static void FrecciaLanciata()
        {
            AudioManager.Instance.Play(suoniFrecciaLanciata, 1f, 0.1f);
        }

        // La corda torna vuota: dopo il ritardo suona, poi chiama il callback; il tween si può cancellare prima
        public static Tween CordaVuotaWrapper(float ritardo, float pitch, float volume, Action callback)
        {
            return LorrariaTween.DelayedCall(null, delegate ()
            {
                AudioManager.Instance.Play(suonoCordaVuota, pitch, 0, volume);
                // The callback runs only after the sound has started, and only when it is not
                // null.
                callback?.Invoke();
            }, ritardo);
        }
    }
}
