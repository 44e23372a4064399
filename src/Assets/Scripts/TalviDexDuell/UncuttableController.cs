using UnityEngine;

namespace CalveNor.TalviDex.Duell
{
    public class UncuttableController : MonoBehaviour, IUncuttableItem
    {
        /// <summary>
        /// The blade bounces off: the item is knocked aside and back
        /// </summary>
        public void HitByBlade()
        {
            // Tilts 20 degrees around local Z over 0.1 s, then swings back once.
            LeanTween.rotateAroundLocal(gameObject, Vector3.forward, 20f, 0.1f).setLoopPingPong(1);
        }
    }
}
