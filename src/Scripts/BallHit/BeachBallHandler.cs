/*
 * Resets and re-arms the beach ball. RestartMatch puts the body and the icon back at the spawn
 * point, makes the body dynamic, turns off its collider and shrinks this object to a quarter
 * scale. A later collision with a Wall-tagged object grows it to 0.45, turns the collider back on
 * and starts the trail. A bullet entering the trigger spins the body up through a tween.
 */
using System.Collections;
using UnityEngine;

namespace CalveNor.TalviDex.BallHit
{
    public class BeachBallHandler : MonoBehaviour
    {
        [SerializeField] private Transform spawnPos;
        [SerializeField] private Transform ballIcon;
        [SerializeField] public Rigidbody2D beachBallRigidbody;
        [SerializeField] private Collider2D beachBallCollider;
        [SerializeField] private float timeToScaleDown;
        [SerializeField] private float timeToScaleBack;
        [SerializeField] private float spinDuration = 2f;
        [SerializeField] private float spinValue = 2f;
        [SerializeField, Tooltip("Beach ball rotation friction."), Range(1,50)] private float rotationFriction;
        [SerializeField, Range(1,50)] private float rotationSmooth = 5;
        private ParticleSystem trailParticle;
        
        private float timerThreshold = 0f;
        private float deltaTime;
        private float targetRotationValue = 0f;
        [SerializeField] private TipoCurvaAnimazione smoothSetUp;
        private void Start()
        {
            // The trail sits under the ball body and may be absent, hence the null checks before
            // Stop and Play.
            trailParticle = beachBallRigidbody.transform.GetComponentInChildren<ParticleSystem>();
            beachBallRigidbody.transform.position = spawnPos.position;
            transform.localScale = Vector3.one;
        }

        #region NEW IMPLEMENTATION
        
        public void RestartMatch()
        {
            beachBallRigidbody.isKinematic = false;
            // The collider stays off until a Wall collision turns it back on.
            beachBallCollider.enabled = false;
            beachBallRigidbody.transform.position = spawnPos.position;
            ballIcon.position = spawnPos.position;
            
            if (trailParticle != null)
                trailParticle.Stop();
            // The scale tween lasts 0.3 s and acts on this handler's transform, not on the ball
            // body's.
            transform.LeanScale(new Vector3(0.25f, 0.25f, 0.25f), 0.3f).setEaseInOutBack();
        }

        private IEnumerator RestartCoolDown()
        {
            yield return new WaitForSeconds(1.15f);
            RestartMatch();
        }

        private void OnCollisionEnter2D(Collision2D other)
        {
            if (other.gameObject.CompareTag("Wall"))
            {
                beachBallRigidbody.isKinematic = false;
                // Scale goes from the 0.25 set on restart to 0.45 over timeToScaleBack, with the
                // easing chosen by smoothSetUp.
                transform.LeanScale(new Vector2(0.45f, 0.45f), timeToScaleBack).setEase(CurvaAnimazione.TipoCurva(smoothSetUp));
                beachBallCollider.enabled = true;
                
                if (trailParticle != null)
                    trailParticle.Play();
            }
        }

        #endregion
        
        public void OnTriggerEnter2D(Collider2D other)
        {
            if (other.CompareTag("Bullet"))
            {
                
                // The tween writes angularVelocity each frame, rising from 0 to spinValue over
                // spinDuration. With the defaults that is 0 to 2 degrees per second over 2
                // seconds.
                LeanTween.value(gameObject, currentValue => beachBallRigidbody.angularVelocity = currentValue, 0, spinValue, spinDuration).setEase(LeanTweenType.easeInOutSine);
            }
        }
    }
}
