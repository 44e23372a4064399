/*
 * Drives one bird in a two-player flapping duel. A touch on the player's half of the screen asks
 * the controller to make it jump. A bot bird picks its own jump targets from the red bird's height
 * and speed. No forces move the bird: FixedUpdate lowers a target height by gravity, clamps it,
 * and sets a fixed vertical velocity toward it. Hitting a wall reverses the controller's speed,
 * flips the bird and turns the spikes; any other trigger that is not a bird kills it and ends the
 * round. Awake leaves the bird dead, so Init must run before play.
 */
using System.Collections;
using UnityEngine;

namespace CalveNor.TalviDex.HappyBirds
{
    public class Bird : MonoBehaviour
    {
        [SerializeField]
        private HappyBirdsController happpyBirdsController;

        [SerializeField]
        private SpikeController spikeController;

        private Transform myTransform;
        private Vector3 beginPosition;
        private Vector3 beginEuler;
        private Vector3 beginScale;

        public Giocatore color;
        public Rigidbody2D rigidbody2d;
        public bool isBot;
        public ParticleSystem jumpParticle;

        public GameObject normalBird;
        public GameObject jumpingBird;
        public GameObject deadBird;
        public bool isDead;

        [HideInInspector]
        public bool bot;
        [Header("Debug")]
        public bool debug;

        public float angle;

        public float yOffset;

        /// <summary>
        /// Update compares this to exactly 6 to decide whether a bird above its target is levelled;
        /// ResetSettings puts it back to 6.
        /// </summary>
        private float jumpDelay = 6f;
        private float lastJumpTime;

        private Vector3 target = new Vector3(0, 10f, 0);

        private bool jumping;

        [HideInInspector] public float startY;
        private float touchX;
        private Color startColor;

        private void Awake()
        {
            myTransform = transform;
            // The start position is the placed position shifted down by the inspector value of
            // yOffset; Init returns the bird there.
            beginPosition = myTransform.position - new Vector3(0, yOffset, 0);


            beginEuler = myTransform.eulerAngles;
            beginScale = myTransform.localScale;
            // Starting dead shows only the dead sprite and stops bot steering until Init runs.
            Die();
        }

        /// <summary>
        /// Prepara l'uccello: la x (nella viewport) della metà dello schermo che lo fa saltare, il suo colore e l'altezza di partenza
        /// </summary>
        public void Setup(float x, Color colore)
        {
            touchX = x;
            startColor = colore;
            // startY is the height at the moment Setup is called, before any Init moves the bird.
            startY = transform.position.y;
        }

        public void ResetRigidBody()
        {
            rigidbody2d.velocity = Vector2.zero;
            rigidbody2d.angularVelocity = 0f;
        }

        public void ResetColor()
        {
            // The true argument makes inactive child sprites take the colour too.
            foreach (SpriteRenderer sprite in GetComponentsInChildren<SpriteRenderer>(true)) sprite.color = startColor;
        }

        public void ActivateCollider(bool active)
        {
            GetComponent<Collider2D>().enabled = active;
        }

        public void SetTarget(Vector3 newTarget)
        {
            target = newTarget;
        }

        public Vector3 GetPosition()
        {
            return myTransform.position;
        }

        public void ResetSettings()
        {
            jumpDelay = 6f;
            // Stamping the time here makes a bot wait 1.6 seconds before its first jump target.
            lastJumpTime = Time.time;
            jumping = false;
        }

        /// <summary>
        /// The touch x is turned into a 0..1 fraction of the screen width and must lie within 0.25
        /// of touchX. For example, touchX 0.25 accepts touches from 0 to 0.5 of the width. Bots
        /// skip the loop.
        /// </summary>
        private void Update()
        {
            // Il giocatore fa saltare il suo uccello toccando la sua metà dello schermo
            for (int i = 0; i < Input.touchCount && !bot; i++)
                if (Input.GetTouch(i).phase == TouchPhase.Began && Mathf.Abs(Input.GetTouch(i).position.x / Screen.width - touchX) < .25f)
                    happpyBirdsController.Jump(this);

            // Everything below steers only a living bot.
            if (!bot || isDead) return;

            // A bot aims 5 units above itself, at most once every 1.6 seconds.
            if(ShouldJump() && Time.time - lastJumpTime >= 1.6f)
            {
                target = transform.position + new Vector3(0f, 5f, 0f);
                lastJumpTime = Time.time;
            }

            // yOffset becomes the height above the target. A bird above its target is levelled to
            // zero instead of being tilted down.
            yOffset = myTransform.position.y - target.y;
            if (yOffset > 0f && jumpDelay == 6f)
            {
                yOffset = 0f;
            }

            // The tilt is the arctangent of yOffset over a fixed run of 3.66; for example, a
            // yOffset of -3.66 gives -45 degrees. FixedUpdate eases the rotation toward this
            // angle.
            angle = Mathf.Atan2(yOffset, 3.66f) * Mathf.Rad2Deg;
        }

        public void Flip()
        {
            // Mirrors the z rotation, so a tilt of 30 degrees becomes -30.
            myTransform.eulerAngles =
            new Vector3(myTransform.eulerAngles.x, myTransform.eulerAngles.y, myTransform.eulerAngles.z * -1);

            JumpParticle();
            // A wall hit by the Rosso bird scores for Blu, and the reverse. A bot bird shows the
            // jump sprite on the opposing bird instead of on itself.
            if (color == Giocatore.Rosso)
            {
                happpyBirdsController.UpdateScore(Giocatore.Blu, false);
                if (isBot)
                {
                    happpyBirdsController.GetBlueBird().jumpingBird.SetActive(true);
                    happpyBirdsController.GetBlueBird().normalBird.SetActive(false);
                }
                else
                {
                    normalBird.SetActive(false);
                    jumpingBird.SetActive(true);
                }
            }
            else
            {
                happpyBirdsController.UpdateScore(Giocatore.Rosso, true);
                if (isBot)
                {
                    happpyBirdsController.GetRedBird().jumpingBird.SetActive(true);
                    happpyBirdsController.GetRedBird().normalBird.SetActive(false);
                }
                else
                {
                    normalBird.SetActive(false);
                    jumpingBird.SetActive(true);
                }
            }
            // After 0.3 seconds this bird's normal sprite returns.
            StartCoroutine(DelayedReturnFromJump());
        }

        /// <summary>
        /// Al muro l'uccello si volta (e tutti e due tornano indietro) e le spine cambiano; le spine, il pavimento
        /// e il soffitto lo uccidono: vince l'altro
        /// </summary>
        private void OnTriggerEnter2D(Collider2D other)
        {
            HappyBirdsController controller = happpyBirdsController;
            // Die sets isDead before FinishRound is called, so a second trigger from the same
            // death cannot end the round again.
            if (isDead || controller.roundOver || other.GetComponentInParent<Bird>() != null) return;
            if (other.transform == controller.leftCollideWall || other.transform == controller.rightCollideWall)
            {
                // currSpeed belongs to the controller, so this reversal is not tracked per bird.
                controller.currSpeed = -controller.currSpeed;
                (other.transform == controller.leftCollideWall ? controller.leftHit : controller.rightHit).Play();
                AudioManager.Instance.Play(controller.hitWallSound);
                Flip();
                spikeController.TurnOn();
                return;
            }
            // The collider is switched off so no further hits register. A random death tilt is
            // then drawn from the controller's range, and the round ends with whether this bird
            // was Blu.
            Die();
            ActivateCollider(false);
            angle = Random.Range(controller.rotationOnDeath.x, controller.rotationOnDeath.y);
            AudioManager.Instance.Play(controller.dieSound);
            controller.FinishRound(color == Giocatore.Blu);
        }

        private void FixedUpdate()
        {
            // La gravità abbassa il punto a cui l'uccello vola
            target.y -= (isDead ? happpyBirdsController.gravityAfterDead : happpyBirdsController.gravity) * Time.deltaTime;
            // Velocity is cleared each step, so a bird exactly at its target height stands still.
            rigidbody2d.velocity = Vector3.zero;

            // The target height is kept between 4.5 and 15.5, whatever gravity or bot jumps do to
            // it.
            target.y = Mathf.Min(15.5f, target.y);
            target.y = Mathf.Max(4.5f, target.y);

            // L'uccello va verso il punto con la velocità del suo corpo: quella che la CPU legge in ShouldJump
            if (myTransform.position.y < target.y)
            {
                // The speed is 9.5 in either direction, so closing a 2-unit gap takes about 0.21
                // seconds.
                rigidbody2d.velocity = new Vector2(0f, 9.5f);
            }
            else
            {
                if (myTransform.position.y > target.y)
                {
                    rigidbody2d.velocity = new Vector2(0f, -9.5f);
                }
            }

            // DeltaAngle maps the z angle into -180..180 (350 becomes -10), so smoothing toward
            // angle takes the short way round. The damping velocity is stored on the controller.
            Vector3 euler = Vector3.SmoothDamp(new Vector3(0, 0, Mathf.DeltaAngle(0f, myTransform.eulerAngles.z)), new Vector3(0, 0, angle), ref happpyBirdsController.eulerDumping, 0.05f);

            euler.x = 0;
            euler.y = 0;
            myTransform.eulerAngles = euler;
        }

        public void Init()
        {
            gameObject.SetActive(true);

            myTransform.position = beginPosition;

            myTransform.eulerAngles = beginEuler;
            myTransform.localScale = beginScale;
            // Init restores the pose, the sprites and the dead flag, and sets the starting target
            // at a height of 10.
            SetTarget(new Vector3(4.99f, 10f, 0f));
            normalBird.SetActive(true);
            jumpingBird.SetActive(false);
            deadBird.SetActive(false);
            isDead = false;
            ResetSettings();
        }

        public void Begin()
        {
            if (isBot)
            {
                // A bot bobs up to y 14 and back, looping with no count given.
                LeanTween.moveY(gameObject, 14f, 1.5f).setLoopPingPong();
            }
        }

        public void Die()
        {
            jumpingBird.SetActive(false);
            normalBird.SetActive(false);
            deadBird.SetActive(true);
            isDead = true;
        }

        private void JumpParticle()
        {
            // The module structs write through to the particle system, so setting them recolours
            // it. Index 0 holds Rosso's colour and index 1 holds Blu's.
            var jumpColor = jumpParticle.main;
            var trail = jumpParticle.trails;
            switch (color)
            {
                case Giocatore.Rosso:
                    jumpColor.startColor = happpyBirdsController.powerUpColors[0];
                    trail.colorOverLifetime = happpyBirdsController.powerUpColors[0];
                    break;
                case Giocatore.Blu:
                    jumpColor.startColor = happpyBirdsController.powerUpColors[1];
                    trail.colorOverLifetime = happpyBirdsController.powerUpColors[1];
                    break;
            }
            jumpParticle.Play();
        }

        private IEnumerator DelayedReturnFromJump()
        {
            yield return new WaitForSeconds(0.3f);
            jumpingBird.SetActive(false);
            normalBird.SetActive(true);
        }

        /// <summary>
        /// The bot predicts from the red bird. jumpPos is the red bird's height plus the squared
        /// distance between the birds times the red bird's vertical speed. For example, a squared
        /// distance of 4 and a speed of -9.5 put jumpPos 38 units below the red bird. The bot jumps
        /// if jumpPos is below it, or if it has fallen under y -5.
        /// </summary>
        private bool ShouldJump()
        {
            var botTransform = this.transform;
            var myTransform = happpyBirdsController.GetRedBird().transform;
            
            var botPos = botTransform.position;
            var myPos = myTransform.position;
            var dist = botPos - myPos;

            var speed = happpyBirdsController.GetRedBird().rigidbody2d.velocity.y;
            var jumpPos = myPos.y + dist.sqrMagnitude * speed;

            return botPos.y < -5 || jumpPos < botPos.y;
        }
    }
}
