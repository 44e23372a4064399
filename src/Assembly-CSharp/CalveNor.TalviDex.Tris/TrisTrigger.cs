using UnityEngine;

namespace CalveNor.TalviDex.Tris
{
    public class TrisTrigger : MonoBehaviour
    {
        [SerializeField]
        public ControllerTris controllerLivello;
        [SerializeField]
        public int numeroCella;
        public void OnTap()
        {
            
        }
    }
}
