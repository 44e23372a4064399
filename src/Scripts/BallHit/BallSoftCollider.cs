/*
 * Pushes the ball when a Bullet-tagged collider enters its trigger: it sets a spin from the
 * bullet's SpinValue and adds an impulse along the bullet's up direction.
 */
using UnityEngine;

namespace CalveNor.TalviDex.BallHit
{
    public class BallSoftCollider : MonoBehaviour
    {
        [SerializeField] private Rigidbody2D ballRigidbody;
        [SerializeField] private BulletSettings bulletSettings;
        [SerializeField, Tooltip("How faster should the bullet shoots itself back")] private float shootForce;
        private Vector2 contactPoint;
        private Transform beachBall;

       
        private void Start()
        {
            // Root transform of the hierarchy, whose x scale caps the spin below.
            beachBall = transform.root;
        }

        private void OnTriggerEnter2D(Collider2D other)
        {
            if (other.CompareTag("Bullet"))
            {
                contactPoint = other.transform.localPosition;

                // Mathf.Lerp clamps SpinValue to 0..1, so a root scale of 0.45 and a SpinValue of
                // 0.5 give 0.225 degrees per second.
                ballRigidbody.angularVelocity = Mathf.Lerp(0, beachBall.localScale.x, bulletSettings.SpinValue);  
                var extForce = bulletSettings.SpinValue * shootForce;
                var force = (other.transform.up * extForce);
                Debug.DrawRay(other.gameObject.transform.position, other.transform.up, Color.red, 1.5f);

                // The impulse has size SpinValue times shootForce.
                ballRigidbody.AddForce(force, ForceMode2D.Impulse);
            }
        }
    }
}
