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

        private float jumpDelay = 6f;
        private float lastJumpTime;

        private Vector3 target = new Vector3(0, 10f, 0);

        private bool jumping;

        private void Awake()
        {
            myTransform = transform;
            beginPosition = myTransform.position - new Vector3(0, yOffset, 0);


            beginEuler = myTransform.eulerAngles;
            beginScale = myTransform.localScale;
            Die();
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
            lastJumpTime = 0f;
            jumping = false;
        }

        private void Update()
        {
            if (!bot || isDead) return;

            if(ShouldJump())
            {
                target = transform.position + new Vector3(0f, 5f, 0f);
            }

            yOffset = myTransform.position.y - target.y;
            if (yOffset > 0f && jumpDelay == 6f)
            {
                yOffset = 0f;
            }

            angle = Mathf.Atan2(yOffset, 3.66f);
        }

        public void Flip()
        {
            myTransform.eulerAngles =
            new Vector3(myTransform.eulerAngles.x, myTransform.eulerAngles.y, myTransform.eulerAngles.z * -1);

            JumpParticle();
            if (color == Giocatore.Rosso)
            {
                happpyBirdsController.UpdateScore(Giocatore.Blu, false);
                if (isBot)
                {
                    HappyBirdsController.Instance.bird[1].jumpingBird.SetActive(true);
                    HappyBirdsController.Instance.bird[1].normalBird.SetActive(false);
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
                    HappyBirdsController.Instance.bird[0].jumpingBird.SetActive(true);
                    HappyBirdsController.Instance.bird[0].normalBird.SetActive(false);
                }
                else
                {
                    normalBird.SetActive(false);
                    jumpingBird.SetActive(true);
                }
            }
        }

        private void FixedUpdate()
        {
            rigidbody2d.velocity = Vector3.zero;

            target.y = Mathf.Min(15.5f, target.y);
            target.y = Mathf.Max(4.5f, target.y);

            if (myTransform.position.y < target.y)
            {
                myTransform.position = new Vector3(myTransform.position.x,
                                    myTransform.position.y + (9.5f * Time.deltaTime), myTransform.position.z);
            }
            else
            {
                if (myTransform.position.y > target.y)
                {
                    myTransform.position = new Vector3(myTransform.position.x,
                                    myTransform.position.y - (9.5f * Time.deltaTime), myTransform.position.z);
                }
            }

            Vector3 euler = Vector3.SmoothDamp(new Vector3(0, 0, myTransform.eulerAngles.z), new Vector3(0, 0, angle), ref HappyBirdsController.Instance.eulerDumping, 0.05f);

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

        private bool ShouldJump()
        {
            var botTransform = this.transform;
            var myTransform = HappyBirdsController.Instance.bird[0].transform;
            
            var botPos = botTransform.position;
            var myPos = myTransform.position;
            var dist = botPos - myPos;

            var speed = HappyBirdsController.Instance.bird[0].rigidbody2d.velocity.y;
            var jumpPos = myPos.y + dist.sqrMagnitude * speed;

            return botPos.y < -5 || jumpPos < botPos.y;
        }
    }
}
