using UnityEngine;

namespace CalveNor.TalviDex.Pool
{

    public class PallaOtto : MonoBehaviour
    {
        public Rigidbody2D myRigidbody;

        public Transform scritta;   //scritta che sta sopra la palla quando è in buca

        void Update()
        {
            // Reset every frame so the label stays upright while the ball spins.
            scritta.up = Vector3.up;
        }
    }
}
