/*
 * Runs the two-bird round. Both birds are carried sideways together at a shared speed, and jumps,
 * scores and the end of the round all go through this controller. The spike interval it reports
 * depends on CPU mode and difficulty. Start clears each bird's state and places it at its start
 * height, then calls the SpikeController's Setup. Update then advances the shared x offset every
 * frame until roundOver is set. FinishRound sets roundOver at once, which stops movement, jumps
 * and scoring, and Vittoria follows only after delayBeforeNextRound.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

namespace CalveNor.TalviDex.HappyBirds
{
    public class HappyBirdsController : ControllerLivello
    {
        [Header("References")]
        [SerializeField] private Bird redBird;
        [SerializeField] private Bird blueBird;

        [SerializeField] private Camera cam;
        [SerializeField] private SpikeController spikeController;

        [SerializeField] private ParticleSystem redJump;
        [SerializeField] private ParticleSystem blueJump;

        [SerializeField] private Transform leftWall;
        [SerializeField] private Transform rightWall;
        [SerializeField] private Transform floor;
        [SerializeField] private Transform ceiling;

        public Transform leftCollideWall;
        public Transform rightCollideWall;
        public Transform collideFloor;
        public Transform collideCeiling;

        [Header("Game data")]
        public float gravity;
        public float gravityAfterDead;

        [SerializeField] private float xSpeed;
        /// <summary>
        /// Horizontal speed actually applied in Update; SetPositions copies xSpeed into it at each
        /// reset.
        /// </summary>
        [HideInInspector] public float currSpeed;

        /// <summary>
        /// Shared x offset of the pair: red sits 1.5 to its left and blue 1.5 to its right, so the
        /// birds stay 3 units apart.
        /// </summary>
        public float currX;

        public float jumpForce;
        public float bounceRatio;

        public Vector2 rotationOnDeath;

        [Header("Time Variables")]
        public float delayBeforeNextSpike;
        public float delayBeforeNextRound;
        
        [Header("Sounds")]
        public AudioClip jumpSound;
        public AudioClip hitWallSound;
        public AudioClip dieSound;
        
        [Header("Spikes")]
        public Vector2Int PVPSpikeInterval;
        public Vector2Int easySpikeInterval;
        public Vector2Int mediumSpikeInterval;
        public Vector2Int hardSpikeInterval;

        [Header("Hit Effect")]
        public ParticleSystem leftHit;
        public ParticleSystem rightHit;

        /// <summary>
        /// Set by FinishRound. While it is true, Update, Jump and UpdateScore do nothing; within
        /// this class only Awake and Inizializza clear it.
        /// </summary>
        [HideInInspector] public bool roundOver;

        public Color[] powerUpColors;
        [HideInInspector] public Vector3 eulerDumping;
        /// <summary>
        /// These points are drawn only as debug lines in Update, shifted by currX and pushed to z
        /// 0.1; nothing else in this class reads them.
        /// </summary>
        public List<Vector3> iphoneBounds = new List<Vector3>();
        
        void Awake()
        {
            // cam.rect is the normalized viewport rectangle, so a full-width camera (width 1)
            // gives red 0.25 and blue 0.75.
            redBird.Setup(cam.rect.width / 4f, Color.red);
            blueBird.Setup(3 * cam.rect.width / 4f, Color.blue);
            roundOver = false;
        }

        public Bird GetBlueBird()
        {
            return blueBird;
        }

        public Bird GetRedBird()
        {
            return redBird;
        }

        public float GetSpeed()
        {
            return xSpeed;
        }

        public Vector2Int GetSpikes()
        {
            switch (CPU)
            {
                case true:
                    // In CPU mode the interval follows the difficulty; a difficulty matching none
                    // of the three falls through the break to the PVP interval.
                    if (impostazioneDifficolta == Difficolta.Facile) return easySpikeInterval;
                    else if (impostazioneDifficolta == Difficolta.Medio) return mediumSpikeInterval;
                    else if (impostazioneDifficolta == Difficolta.Difficile) return hardSpikeInterval;
                    break;
                case false:
                    return PVPSpikeInterval;
            }

            return PVPSpikeInterval;
        }

        private void SetPositions()
        {
            currX = 0f;
            currSpeed = xSpeed;
            blueBird.transform.position = new Vector3(1.5f, blueBird.startY, 0f);
            redBird.transform.position = new Vector3(-1.5f, redBird.startY, 0f);
        }

        private void ResetPositions()
        {
            // Each bird's angle, rigidbody, colour and collider are cleared before SetPositions
            // places both birds and resets currX, so a new round starts at offset 0 with base
            // speed.
            redBird.transform.position = new Vector3(-1.5f, redBird.startY, 0f);
            redBird.angle = 0f;
            redBird.ResetRigidBody();
            redBird.ResetColor();
            redBird.ActivateCollider(true);
            redBird.Init();
            blueBird.transform.position = new Vector3(1.5f, blueBird.startY, 0f);
            blueBird.angle = 0f;
            blueBird.ResetRigidBody();
            blueBird.ResetColor();
            blueBird.ActivateCollider(true);
            blueBird.Init();
            SetPositions();
        }

        public override void Inizializza()
        {
            base.Inizializza();
            roundOver = false;

            // Fixed local arena layout: visible walls at ±0.35 and collision walls at ±0.1. The
            // floor and ceiling sit half of 0.1 below 0 and above 3.9 (-0.05 and 3.95), and the
            // collision floor and ceiling sit at -0.1 and 4.
            leftWall.localPosition = new Vector3(-.35f, leftWall.localPosition.y, leftWall.localPosition.z);
            rightWall.localPosition = new Vector3(.35f, rightWall.localPosition.y, rightWall.localPosition.z);

            leftCollideWall.localPosition = new Vector3(- 0.1f, leftCollideWall.localPosition.y, leftCollideWall.localPosition.z);
            rightCollideWall.localPosition = new Vector3(0.1f, rightCollideWall.localPosition.y, rightCollideWall.localPosition.z);

            floor.localPosition = new Vector3(floor.localPosition.x, -(0.1f/2), floor.localPosition.z);
            ceiling.localPosition = new Vector3(ceiling.localPosition.x, 3.9f + (0.1f / 2), ceiling.localPosition.z);

            collideFloor.localPosition = new Vector3(collideFloor.localPosition.x, -0.1f, collideFloor.localPosition.z);
            collideCeiling.localPosition = new Vector3(collideCeiling.localPosition.x, 4f, collideCeiling.localPosition.z);
        }

        public override void Start()
        {
            base.Start();
            // Blue is the bot in CPU mode; bot is assigned before ResetPositions calls each bird's
            // Init.
            blueBird.bot = CPU;
            ResetPositions();
            spikeController.Setup();
        }

        private void Update()
        {
            if (roundOver) return;
            // Scaled by frame time: with currSpeed 2 and a 0.02 s frame, currX grows by 0.04.
            currX += currSpeed * Time.deltaTime;
            // Gli uccelli volano insieme da un muro all'altro, ognuno nella sua metà del campo
            redBird.transform.position = new Vector3(currX - 1.5f, redBird.transform.position.y, 0f);
            blueBird.transform.position = new Vector3(currX + 1.5f, blueBird.transform.position.y, 0f);
            foreach (Vector3 pos in iphoneBounds)
            {
                Vector3 adjustedPos = new Vector3(pos.x, 0f, pos.z) + new Vector3(currX, 0f, 0.1f);
                Debug.DrawLine(adjustedPos, adjustedPos + Vector3.down * 10f, Color.red);
            }
        }

        /// <summary>
        /// Il salto: l'uccello punta più in alto di jumpForce
        /// </summary>
        public void Jump(Bird bird)
        {
            if (roundOver || bird.isDead) return;
            // Sets a target rather than applying a force; for example, y 1 with jumpForce 0.5 aims
            // at y 1.5.
            bird.SetTarget(bird.GetPosition() + Vector3.up * jumpForce);
            (bird == redBird ? redJump : blueJump).Play();
            AudioManager.Instance.Play(jumpSound);
        }

        /// <summary>
        /// Un punto al giocatore; arrivato ai punti per vincere, la partita finisce con la sua vittoria
        /// </summary>
        public void UpdateScore(Giocatore giocatore, bool redWins)
        {
            // AumentaPunteggioGiocatore adds one point, and its result decides whether the round
            // ends; the roundOver check stops points counting after the round has finished.
            if (!roundOver && AumentaPunteggioGiocatore(giocatore, 1, false)) FinishRound(redWins);
        }

        public void FinishRound(bool redWins)
        {
            // A repeated call while roundOver is still set starts no second FinishRoundRoutine, so
            // Vittoria is reached once.
            if (roundOver) return;
            roundOver = true;
            StartCoroutine(FinishRoundRoutine(redWins));
        }

        private IEnumerator FinishRoundRoutine(bool redWins)
        {
            yield return new WaitForSeconds(delayBeforeNextRound);
            Vittoria(redWins ? Giocatore.Rosso : Giocatore.Blu);
        }
    }
}
