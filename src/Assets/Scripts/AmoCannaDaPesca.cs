/*
 * Handles the hook's contacts: while its immunity timer runs it ignores everything; otherwise
 * touching a Medusa shocks its own rod, and touching any rod whose hook is not this one shocks
 * that rod. Scossa refills the timer from the controller's immunity duration.
 */
using UnityEngine;
using UnityEngine.Events;
using TMPro;

namespace CalveNor.TalviDex.Fishing
{
    public class AmoCannaDaPesca : MonoBehaviour
    {
        public CannaDaPesca canna;
        [SerializeField][ReadOnly]
        private float timerImmunita = 0f;
        [SerializeField][ReadOnly]
        private bool immune = false;

        void Update()
        {
            // The flag is read from the timer before this frame's decrement, so immunity clears
            // one frame after the timer drops to zero.
            if (timerImmunita > 0f)
                immune = true;
            else
                immune = false;

            timerImmunita -= Time.deltaTime;
        }
        public void Scossa()
        {
            timerImmunita = canna.controller.durataImmunita;
        }
        void OnTriggerStay2D(Collider2D other)
        {
            if (immune)
                return;

            // La medusa fulmina la canna di quest'amo
            if (other.GetComponentInParent<Medusa>() != null)
                canna.Scossa();

            CannaDaPesca other_canna = other.GetComponentInParent<CannaDaPesca>();

            if (other_canna != null && other_canna.amo != transform)
            {
                other_canna.Scossa();
            }
        }
    }
}
