using UnityEngine;

namespace CalveNor.TalviDex.Pinball {
    public class PallaPinball : MonoBehaviour {
        // Il controller di livello
        public ControllerPinball controllerLivello;
        Transform myTransform;
        void Start() {
            myTransform = transform;
        }
    }
}
