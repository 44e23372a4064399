using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;

namespace CalveNor.TalviDex.KnifeHit
{
    public class KnifeHitController : ControllerLivello
    {
        public static KnifeHitController instance;
        [SerializeField] [Header("CONFIGURATION")] private GameObject redKnife;
        [SerializeField] private GameObject blueKnife;
        [SerializeField] [Header("SPAWN FIST")] private Transform redKnifePreSpawnPoint;
        [SerializeField] private Transform redKnifeSpawnPoint;
        [SerializeField] private Transform redKnifeDestinyPoint;
        [SerializeField] private Transform blueKnifePreSpawnPoint;
        [SerializeField] private Transform blueKnifeSpawnPoint;
        [SerializeField] private Transform blueKnifeDestinyPoint;
        [SerializeField] [Header("DURATION OF FLY TIME")] private float spawnTime;
        [SerializeField] private float flyTime;
        [SerializeField] private KnifeHitBot bot;
        
        public Vector2 knifeBounceMinMaxVelocity;
        public Vector2 knifeBounceMinMaxRotation;
        public float respawnCooldown;
        public float resetCooldown;
        [Header("TARGET ROTATION SPEED")]
        public Rotator easyRotation;
        public Rotator mediumRotation;
        public Rotator hardRotation;
        [HideInInspector]
        public Rotator currentRotator;
        [SerializeField] [Header("THROW UI")] private GameObject[] redDots;
        [SerializeField] private GameObject[] blueDots;
        public int throwCount;
        private int redScore;
        private int blueScore;
        private int round;
        [HideInInspector]
        public int redThrows;
        [HideInInspector]
        public int blueThrows;
        private GameObject redKnifeInstance;
        private GameObject blueKnifeInstance;
        private float midScreenHeight;
        public bool redCanThrow;
        public bool blueCanThrow;
        [SerializeField] [Header("ROUND UI")] private GameObject[] acceptReds;
        [SerializeField] private GameObject[] missReds;
        [SerializeField] private GameObject[] acceptBlues;
        [SerializeField] private GameObject[] missBlues;
        private int redIndex;
        private int blueIndex;
        [SerializeField] [Header("KNIFE CHOICE")] private GameObject[] defaultKnives;
        [SerializeField] private GameObject[] placeholderKnives;
        [SerializeField] private KnifeChoice knivesEasy;
        [SerializeField] private KnifeChoice knivesMedium;
        [SerializeField] private KnifeChoice knivesHard;
        [SerializeField] private KnifeChoice knivesPVP;
        private KnifeChoice currentKnives;
        
        [Header("PARTICLE EFFECT")]
        public ParticleSystem redScoreEffect;
        public ParticleSystem blueScoreEffect;
        public ParticleSystem redMissEffect;
        public ParticleSystem blueMissEffect;
        public ParticleSystem trunkFullEffect;
        [Header("SOUND EFFECT")]
        public AudioClip throwSound;
        public AudioClip scoreSound;
        public AudioClip missSound;
        public AudioClip trunkFlySound;
        
        private void Awake()
        {
            instance = this;
        }

        private void OnDestroy()
        {
            LeanTween.cancelAll();
        }

        public override void Start()
        {
            base.Start();
            currentKnives = Partita.instance.Modalit == TipoModalita.PVP ? knivesPVP : Partita.instance.difficile ? knivesHard : Partita.instance.medio ? knivesMedium : knivesEasy;
            currentRotator = Partita.instance.difficile ? hardRotation : Partita.instance.medio ? mediumRotation : easyRotation;
            ColoreGiocatore scelta1 = Nw.instance.partita.ColoreG1;
            ColoreGiocatore scelta2 = Nw.instance.partita.ColoreG2;
            SetupDefaultKnives(Partita.instance.OnlineMode ? Partita.instance.Modalit == TipoModalita.PVP ? new List<int>{(int)scelta1,(int)scelta2} : bot.knives : null);
            redKnifeInstance = Instantiate(Partita.instance.OnlineMode ? Nw.instance.Getcoltello((int)scelta1).gameObject : redKnife, redKnifePreSpawnPoint.position, Quaternion.identity, redKnifePreSpawnPoint.transform);
            blueKnifeInstance = Instantiate(Partita.instance.OnlineMode ? Nw.instance.Getcoltello((int)scelta2).gameObject : blueKnife, blueKnifePreSpawnPoint.position, Quaternion.identity, blueKnifePreSpawnPoint.transform);
            midScreenHeight = Screen.height * 0.5f;

            redKnifeInstance.GetComponent<Knife>().Initialize(Partita.instance.OnlineMode ? scelta1 : ColoreGiocatore.Rosso, Partita.instance.OnlineMode ? scelta2 : ColoreGiocatore.Blue);
            blueKnifeInstance.GetComponent<Knife>().Initialize(Partita.instance.OnlineMode ? scelta2 : ColoreGiocatore.Blue, Partita.instance.OnlineMode ? scelta1 : ColoreGiocatore.Rosso);
        }

        public override void Inizializza()
        {
            StartCoroutine(InitialSpawn());
        }

        private IEnumerator InitialSpawn()
        {
            yield return new WaitForSecondsRealtime(1f);
            StartCoroutine(knivesContainer.OpenAndClose());
            SetupPlaceholderKnives(Partita.instance.OnlineMode ? Partita.instance.Modalit == TipoModalita.PVP ? new List<int> { (int)Nw.instance.partita.ColoreG1, (int)Nw.instance.partita.ColoreG2 } : bot.knives: null);
            yield return new WaitForSecondsRealtime(0.5f);
            StartCoroutine(blueContainer.OpenAndClose());
            yield return new WaitForSecondsRealtime(0.5f);
            StartCoroutine(redContainer.OpenAndClose());
            yield return new WaitForSecondsRealtime(spawnTime + 0.5f);
            LeanTween.moveY(redKnifePreSpawnPoint.gameObject, redKnifeSpawnPoint.position.y, spawnTime).setEase(LeanTweenType.easeOutBack);
            StartCoroutine(RedSpawn(redKnifeSpawnPoint.GetComponent<KnifeSpawnEffect>().Initialize()));
            LeanTween.moveY(blueKnifePreSpawnPoint.gameObject, blueKnifeSpawnPoint.position.y, spawnTime).setEase(LeanTweenType.easeOutBack);
            StartCoroutine(BlueSpawn(blueKnifeSpawnPoint.GetComponent<KnifeSpawnEffect>().Initialize()));
        }

        private void SetupDefaultKnives(List<int> knives)
        {
            for (int i = 0; i < defaultKnives.Length; i++)
            {
                if(knives == null)
                {
                    defaultKnives[i].GetComponent<SpriteRenderer>().sprite = currentKnives.treeKnives[UnityEngine.Random.Range(0, currentKnives.treeKnives.Count)];
                }
                else if (knives.Count <= 1)
                {
                    defaultKnives[i].GetComponent<SpriteRenderer>().sprite = currentKnives.treeKnives[knives[0]];
                    knives.Add(knives[0]);
                }
                else
                {
                    defaultKnives[i].GetComponent<SpriteRenderer>().sprite = currentKnives.treeKnives[knives[i]];
                    for (int j = 0; j < knives.Count; j++)
                    {
                        if (defaultKnives[i].GetComponent<SpriteRenderer>().sprite == currentKnives.treeKnives[knives[j]])
                            knives.Remove(knives[j]);
                    }
                }
            }
            
        }
        private void SetupPlaceholderKnives(List<int> knives)
        {
            for (int i = 0; i < placeholderKnives.Length; i++)
            {
                if(knives == null)
                {
                    placeholderKnives[i].GetComponent<SpriteRenderer>().sprite = currentKnives.treeKnives[UnityEngine.Random.Range(0, currentKnives.treeKnives.Count)];
                }
                else if (knives.Count <= 1)
                {
                    placeholderKnives[i].GetComponent<SpriteRenderer>().sprite = currentKnives.treeKnives[knives[0]];
                    knives.Add(knives[0]);
                }
                else
                {
                    placeholderKnives[i].GetComponent<SpriteRenderer>().sprite = currentKnives.treeKnives[knives[i]];
                    for (int j = 0; j < knives.Count; j++)
                    {
                        if (placeholderKnives[i].GetComponent<SpriteRenderer>().sprite == currentKnives.treeKnives[knives[j]])
                            knives.Remove(knives[j]);
                    }
                }
            }
        }

        public void TransferKnives()
        {
            for (int i = 0; i < placeholderKnives.Length; i++)
            {
                defaultKnives[i].GetComponent<SpriteRenderer>().sprite = placeholderKnives[i].GetComponent<SpriteRenderer>().sprite;
            }
        }
        private void Update()
        {
            if (!isIn || kPlayer.IsPaused) return;
            if (!SoundManager.instance.sfxSource.isPlaying && SoundManager.instance.volumeSound) { SoundManager.instance.sfxSource.volume = SoundManager.instance.soundVolume; }

            if ((Input.GetMouseButtonDown(0)) && redCanThrow)
            {
                if (IsOverUI(Input.mousePosition)) return;
                if (Partita.instance.OnlineMode || Partita.instance.Modalit == TipoModalita.PVE || Input.mousePosition.y < midScreenHeight)
                {
                    ThrowRed();
                    return;
                }
            }

            if ((Input.GetMouseButtonDown(0)) && blueCanThrow)
            {
                if (IsOverUI(Input.mousePosition)) return;
                if (!Partita.instance.OnlineMode && Partita.instance.Modalit == TipoModalita.PVP)
                {
                    if (Input.mousePosition.y > midScreenHeight)
                    {
                        ThrowBlue();
                    }
                }
            }
        }
        
        private IEnumerator RedSpawn(float cooldown = 0f)
        {
            yield return new WaitForSecondsRealtime(cooldown);
            redKnifePreSpawnPoint.position = redKnifeSpawnPoint.position;
            redKnifeInstance.GetComponent<Knife>().canHit = true;
            LeanTween.move(redKnifeInstance, redKnifeDestinyPoint.position, flyTime).setEase(LeanTweenType.easeInExpo).setOnUpdate((float value) => 
            {
                if(cooldown > 0 && redKnifeInstance.transform.position.y < midScreenHeight)
                {
                    redKnifeInstance.GetComponent<Knife>().canHit = false;
                }
                else
                    redKnifeInstance.GetComponent<Knife>().canHit = true;
            }).setOnStart(() => SoundManager.instance.PlaySfxOnce(trunkFlySound, SoundManager.instance.soundVolume)).setOnComplete(() => redKnifeInstance.GetComponent<Knife>().canHit = true);
            redCanThrow = true;
        }
        
        private IEnumerator BlueSpawn(float cooldown = 0f)
        {
            yield return new WaitForSecondsRealtime(cooldown);
            blueKnifePreSpawnPoint.position = blueKnifeSpawnPoint.position;
            blueKnifeInstance.GetComponent<Knife>().canHit = true;
            LeanTween.move(blueKnifeInstance, blueKnifeDestinyPoint.position, flyTime).setEase(LeanTweenType.easeInExpo).setOnUpdate((float value) => 
            {
                if(cooldown > 0 && blueKnifeInstance.transform.position.y < midScreenHeight)
                {
                    blueKnifeInstance.GetComponent<Knife>().canHit = false;
                }
                else
                    blueKnifeInstance.GetComponent<Knife>().canHit = true;
            }).setOnStart(() => SoundManager.instance.PlaySfxOnce(trunkFlySound, SoundManager.instance.soundVolume)).setOnComplete(() => blueKnifeInstance.GetComponent<Knife>().canHit = true);
            blueCanThrow = true;
        }
        
        public void ThrowRed()
        {
            if (!isIn || kPlayer.IsPaused) return;
            StartCoroutine(ThrowRedRoutine());
        }
        
        public void ThrowBlue()
        {
            if (!isIn || kPlayer.IsPaused) return;
            StartCoroutine(ThrowBlueRoutine());
        }
        
        private IEnumerator ThrowRedRoutine()
        {
            redCanThrow = false;
            redKnifeInstance.GetComponent<Animator>().SetTrigger("Throw");
            SoundManager.instance.PlaySfxOnce(throwSound, SoundManager.instance.soundVolume);
            if (Partita.instance.OnlineMode) Nw.instance.ThrowRed();
            yield return new WaitForSecondsRealtime(1f);
            redKnifeInstance.transform.parent = redKnifeSpawnPoint.transform;
        }
        
        private IEnumerator ThrowBlueRoutine()
        {
            blueCanThrow = false;
            blueKnifeInstance.GetComponent<Animator>().SetTrigger("Throw");
            SoundManager.instance.PlaySfxOnce(throwSound, SoundManager.instance.soundVolume);
            if (Partita.instance.OnlineMode) Nw.instance.ThrowBlue();
            yield return new WaitForSecondsRealtime(1f);
            blueKnifeInstance.transform.parent = blueKnifeSpawnPoint.transform;
        }
        private IEnumerator WaitEndRoundRoutine()
        {
            yield return new WaitForSecondsRealtime(1f);
            StartCoroutine(knivesContainer.OpenAndClose());
            StartCoroutine(blueContainer.OpenAndClose());
            StartCoroutine(redContainer.OpenAndClose());
        }
        
        public void ResetGame()
        {
            StartCoroutine(ResetGameRoutine());
        }
        
        private IEnumerator ResetGameRoutine()
        {
            StartCoroutine(WaitEndRoundRoutine());
            LeanTween.moveY(redKnifePreSpawnPoint.gameObject, redKnifePreSpawnPoint.position.y, spawnTime).setEase(LeanTweenType.easeOutBack);
            LeanTween.moveY(blueKnifePreSpawnPoint.gameObject, blueKnifePreSpawnPoint.position.y, spawnTime).setEase(LeanTweenType.easeOutBack);
            yield return new WaitForSecondsRealtime(resetCooldown - 0.5f);
            StartCoroutine(knivesContainer.OpenAndClose());
            yield return new WaitForSecondsRealtime(0.5f);
            StartCoroutine(blueContainer.OpenAndClose());
            yield return new WaitForSecondsRealtime(0.5f);
            StartCoroutine(redContainer.OpenAndClose());
            yield return new WaitForSecondsRealtime(spawnTime + 0.5f);
            LeanTween.moveY(redKnifePreSpawnPoint.gameObject, redKnifeSpawnPoint.position.y, spawnTime).setEase(LeanTweenType.easeOutBack);
            StartCoroutine(RedSpawn(redKnifeSpawnPoint.GetComponent<KnifeSpawnEffect>().Initialize()));
            LeanTween.moveY(blueKnifePreSpawnPoint.gameObject, blueKnifeSpawnPoint.position.y, spawnTime).setEase(LeanTweenType.easeOutBack);
            StartCoroutine(BlueSpawn(blueKnifeSpawnPoint.GetComponent<KnifeSpawnEffect>().Initialize()));
        }

        public override void Vittoria(Giocatore? giocatore, float tempoAttesa = 0)
        {
            Time.timeScale = 1;
            if (!isIn) return;
            isIn = false;
            if (Partita.instance.OnlineMode)
            {
                kUI.Winner(giocatore == Giocatore.Rosso);
                StartCoroutine(WaitForCoin(giocatore == Giocatore.Rosso));
            }
            else
            {
                kUI.Winner(giocatore == Giocatore.Rosso);
            }

            UserManager.i.user.partitePlayer1++;
            if (giocatore == Giocatore.Rosso)
            {
                UserManager.i.user.coins += UserManager.i.GetCoinAtLevel(SelezioneLivello.instance.livelloScelto-1);
                UserManager.i.user.vittorie++;
            }
                
            else
            {
                if (!Partita.instance.OnlineMode)
                {
                    UserManager.i.user.coins += 100;
                    UserManager.i.user.livelloMaxbot = SelezioneLivello.instance.livelloScelto;
                }
                UserManager.i.user.sconfitte++;
            }
                

            SaveManager.SaveData();
            UserManager.i.UpdateStats();
            
            redCanThrow = false;
            blueCanThrow = false;
        }

        public bool IsOverUI(Vector2 position)
        {
            PointerEventData eventData = new PointerEventData(EventSystem.current) { position = position };
            List<RaycastResult> results = new List<RaycastResult>();
            EventSystem.current.RaycastAll(eventData, results);
            return results.Any(r => r.gameObject.layer == LayerMask.NameToLayer("UI"));
        }
    }
}
