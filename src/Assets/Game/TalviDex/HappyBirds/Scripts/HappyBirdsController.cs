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
        [HideInInspector] public float currSpeed;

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

        [HideInInspector] public bool roundOver;
        
        void Awake()
        {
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
            switch (Globals.matchType)
            {
                case MatchType.SOCIAL:
                    if (Globals.level == Level.EASY) return easySpikeInterval;
                    else if (Globals.level == Level.MEDIUM) return mediumSpikeInterval;
                    else if (Globals.level == Level.HARD) return hardSpikeInterval;
                    break;
                case MatchType.PVP:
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
            redBird.transform.position = new Vector3(-1.5f, redBird.startY, 0f);
            redBird.SetAngle(0f);
            redBird.ResetRigidBody();
            redBird.ResetColor();
            redBird.ActivateCollider(true);
            redBird.ResetBird();
            blueBird.transform.position = new Vector3(1.5f, blueBird.startY, 0f);
            blueBird.SetAngle(0f);
            blueBird.ResetRigidBody();
            blueBird.ResetColor();
            blueBird.ActivateCollider(true);
            blueBird.ResetBird();
            SetPositions();
        }

        public override void Inizializza()
        {
            base.Inizializza();
            roundOver = false;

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
            ResetPositions();
            spikeController.Setup();
        }

        private void Update()
        {
            currX += currSpeed * Time.deltaTime;
            foreach (Vector3 pos in iphoneBounds)
            {
                Vector3 adjustedPos = new Vector3(pos.x, 0f, pos.z) + new Vector3(currX, 0f, 0.1f);
                Debug.DrawLine(adjustedPos, adjustedPos + Vector3.down * 10f, Color.red);
            }
        }

        public void FinishRound(bool redWins)
        {
            StartCoroutine(FinishRoundRoutine(redWins));
        }

        private IEnumerator FinishRoundRoutine(bool redWins)
        {
            yield return new WaitForSeconds(delayBeforeNextRound);
            Globals.ESITO_TENTATIVO = "S";
            StartCoroutine(TentativoEseguitoFB(Globals.RISULTATO_TENTATIVO == "TENTATIVO ERRATO" ? "MR" : "M", null, () =>
            {
                if (Globals.RISULTATO_TENTATIVO == "TENTATIVO ERRATO")
                {
                    if (!redWins)
                    {
                        ControllerScenaUI.GetInstance().AbilitaMessaggio("CONGRATS!", () => {
                            Schermo schermo = SchermataVittoria.Create();
                            schermo.preferredRendering = ePreferredRendering.ReloadPrefab;
                            schermo.Inizializza();
                            schermo.Load();
                            ControllerScenaUI.GetInstance().SwitchTo(schermo, "Vittoria");
                        });
                    }
                    else
                    {
                        ControllerScenaUI.GetInstance().AbilitaMessaggio("GAME OVER", () => {
                            Globals.SHOULD_BACK_TO_LEVELS = true;
                            Schermo schermo = Schermo.Create<SchermataCaricamentoGiocatoreSingolo>();
                            schermo.preferredRendering = ePreferredRendering.ReloadPrefab;
                            schermo.Inizializza();
                            schermo.Load();
                            ControllerScenaUI.GetInstance().SwitchTo(schermo, "CaricamentoGiocatoreSingolo");
                        });
                    }
                }
                else StartCoroutine(TentativoEseguitoFB("M", null, () =>
                                        {
                                            Globals.SHOULD_BACK_TO_LEVELS = true;
                                            Schermo schermo = Schermo.Create<SchermataCaricamentoGiocatoreSingolo>();
                                            schermo.preferredRendering = ePreferredRendering.ReloadPrefab;
                                            schermo.Inizializza();
                                            schermo.Load();
                                            ControllerScenaUI.GetInstance().SwitchTo(schermo, "CaricamentoGiocatoreSingolo");
                                        }));
            }));
        }
    }
}
