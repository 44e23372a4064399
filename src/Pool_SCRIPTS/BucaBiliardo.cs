using UnityEngine;

namespace CalveNor.TalviDex.Pool
{
    public class BucaBiliardo : MonoBehaviour
    {
        public ControllerPool controllerPool;
        void OnTriggerEnter2D(Collider2D collider)
        {
            if (collider.gameObject.CompareTag("Collider_Biglia"))
            {
                BigliaPool biglia = collider.gameObject.GetComponent<BigliaPool>();
                if (biglia.crea_parent != null)
                    Destroy(biglia.crea_parent);
                else
                    Destroy(collider.gameObject);
                controllerPool.pots++;

            }
        }
    }
}
