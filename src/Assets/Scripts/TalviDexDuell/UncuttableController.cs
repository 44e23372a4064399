using UnityEngine;

namespace CalveNor.TalviDex.Duell
{
    public class UncuttableController : MonoBehaviour, IUncuttableItem
    {
        public void HitByBlade()
        {
        }
    }
}
