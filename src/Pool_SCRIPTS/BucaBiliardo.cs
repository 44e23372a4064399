using UnityEngine;

namespace CalveNor.TalviDex.Pool
{
    public class BucaBiliardo : MonoBehaviour
    {
        public ControllerPool controllerPool;
        void OnTriggerEnter2D(Collider2D collider)
        {
            //oltre questa velocità le palle non entrano in buca
            if (collider.attachedRigidbody != null && collider.attachedRigidbody.velocity.magnitude > controllerPool.velocitaMassimaPerEntrareInBuca) return;
            if (collider.gameObject.CompareTag("Collider_Biglia"))
            {
                BigliaPool biglia = collider.gameObject.GetComponent<BigliaPool>();
                // When the ball has a crea_parent, that whole parent is destroyed instead of only
                // the collider's object.
                if (biglia.crea_parent != null)
                    Destroy(biglia.crea_parent);
                else
                    Destroy(collider.gameObject);
                controllerPool.pots++;
                // Unity defers Destroy to the end of the frame, so the ball's components can still
                // be read here after the destroy call above.
                TagPallaBiliardo palla = collider.GetComponentInParent<TagPallaBiliardo>();
                controllerPool.PallaInBuca(palla.tipoPalla, palla.gameObject, transform);

            }
        }
    }
}
