/*
 * Runs a knife-throwing match on a rotating trunk between a red and a blue side, with red always
 * human and blue either a second player or a bot when CPU is set. Start picks the knife sets and
 * rotator from the CPU flag and difficulty, fills the trunk slots and creates one knife per side.
 * Inizializza then plays the opening container animation and slides both knives in. Each throw
 * ends when KnifeResult is called: it marks the result, creates the next knife and calls EndRound
 * once both sides have reported throwCount results. EndRound either gives a match point through
 * the base class or clears the round counters and replays the spawn sequence through ResetGame.
 */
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
        /// <summary>
        /// Set in Awake, so it points at the most recently awakened controller.
        /// </summary>
        public static KnifeHitController instance;
        [SerializeField] [Header("CONFIGURATION")] private GameObject redKnife;
        [SerializeField] private GameObject blueKnife;
        [SerializeField] [Header("SPAWN FIST")] private Transform redKnifePreSpawnPoint;
        [SerializeField] private Transform redKnifeSpawnPoint;
        [SerializeField] private Transform redKnifeDestinyPoint;
        [SerializeField] private Transform blueKnifePreSpawnPoint;
        [SerializeField] private Transform blueKnifeSpawnPoint;
        [SerializeField] private Transform blueKnifeDestinyPoint;
        /// <summary>
        /// Length of the slide from pre-spawn point to spawn point; the spawn sequences also wait
        /// spawnTime + 0.5 s before starting that slide.
        /// </summary>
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
        /// <summary>
        /// Knives per side per round; the dot and mark arrays are indexed up to throwCount - 1, so
        /// each needs at least throwCount entries.
        /// </summary>
        public int throwCount;
        private int redScore;
        private int blueScore;
        /// <summary>
        /// Passed to GetKnives in SetupRound to choose the trunk layout, and incremented in
        /// EndRound.
        /// </summary>
        private int round;
        [HideInInspector]
        public int redThrows;
        [HideInInspector]
        public int blueThrows;
        private GameObject redKnifeInstance;
        private GameObject blueKnifeInstance;
        /// <summary>
        /// Half of Screen.height in pixels, set once in Start; for example, a 1920-pixel-tall
        /// screen gives 960.
        /// </summary>
        private float midScreenHeight;
        public bool redCanThrow;
        public bool blueCanThrow;
        [SerializeField] [Header("ROUND UI")] private GameObject[] acceptReds;
        [SerializeField] private GameObject[] missReds;
        [SerializeField] private GameObject[] acceptBlues;
        [SerializeField] private GameObject[] missBlues;
        /// <summary>
        /// redIndex counts reported results, while redThrows counts knives thrown; the round ends
        /// only when both result counters reach throwCount.
        /// </summary>
        private int redIndex;
        private int blueIndex;
        [SerializeField] [Header("KNIFE CHOICE")] private GameObject[] defaultKnives;
        [SerializeField] private GameObject[] placeholderKnives;
        [SerializeField] private KnifeChoice knivesEasy;
        [SerializeField] private KnifeChoice knivesMedium;
        [SerializeField] private KnifeChoice knivesHard;
        [SerializeField] private KnifeChoice knivesPVP;
        private KnifeChoice currentKnives;
        [SerializeField] [Header("CONTAINERS")] private KnifeContainer knivesContainer;
        [SerializeField] private KnifeContainer blueContainer;
        [SerializeField] private KnifeContainer redContainer;
        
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

        /// <summary>
        /// Stops every running LeanTween tween, including the knife flights whose callbacks read
        /// this controller's fields.
        /// </summary>
        private void OnDestroy()
        {
            LeanTween.cancelAll();
        }

        public override void Start()
        {
            base.Start();
            // In PvP knivesPVP is used whatever the difficulty; against the CPU, Difficile picks
            // hard, Medio picks medium and any other value picks easy.
            currentKnives = !CPU ? knivesPVP : impostazioneDifficolta == Difficolta.Difficile ? knivesHard : impostazioneDifficolta == Difficolta.Medio ? knivesMedium : knivesEasy;
            // Unlike the knife set, the rotator depends only on difficulty, even in PvP.
            currentRotator = impostazioneDifficolta == Difficolta.Difficile ? hardRotation : impostazioneDifficolta == Difficolta.Medio ? mediumRotation : easyRotation;
            // A null list makes every trunk slot take a random treeKnives sprite; currentKnives
            // must be set before this call and before SetupRound.
            SetupDefaultKnives(null);
            SetupRound();
            bot.Setup(CPU, ref currentRotator);
            // Each knife is parented to its pre-spawn holder, so tweening the holder moves the
            // knife with it.
            redKnifeInstance = Instantiate(redKnife, redKnifePreSpawnPoint.position, Quaternion.identity, redKnifePreSpawnPoint.transform);
            blueKnifeInstance = Instantiate(blueKnife, blueKnifePreSpawnPoint.position, Quaternion.identity, blueKnifePreSpawnPoint.transform);
            midScreenHeight = Screen.height * 0.5f;

            // Each knife receives its owner first and the opponent second.
            redKnifeInstance.GetComponent<Knife>().Initialize(Giocatore.Rosso, Giocatore.Blu);
            blueKnifeInstance.GetComponent<Knife>().Initialize(Giocatore.Blu, Giocatore.Rosso);
        }

        /// <summary>
        /// Nothing can be thrown until RedSpawn and BlueSpawn, at the end of InitialSpawn, set the
        /// can-throw flags.
        /// </summary>
        public override void Inizializza()
        {
            base.Inizializza();
            StartCoroutine(InitialSpawn());
        }

        /// <summary>
        /// The waits use real time, so they ignore Time.timeScale; with spawnTime 1 the knives
        /// start sliding after 1 + 0.5 + 0.5 + 1.5 = 3.5 s.
        /// </summary>
        private IEnumerator InitialSpawn()
        {
            yield return new WaitForSecondsRealtime(1f);
            StartCoroutine(knivesContainer.OpenAndClose());
            // Fills the placeholder slots with random sprites, which TransferKnives can later copy
            // onto the trunk slots.
            SetupPlaceholderKnives(null);
            yield return new WaitForSecondsRealtime(0.5f);
            StartCoroutine(blueContainer.OpenAndClose());
            yield return new WaitForSecondsRealtime(0.5f);
            StartCoroutine(redContainer.OpenAndClose());
            yield return new WaitForSecondsRealtime(spawnTime + 0.5f);
            LeanTween.moveY(redKnifePreSpawnPoint.gameObject, redKnifeSpawnPoint.position.y, spawnTime).setEase(LeanTweenType.easeOutBack);
            // The float returned by the spawn effect becomes RedSpawn's delay before the knife's
            // flight starts.
            StartCoroutine(RedSpawn(redKnifeSpawnPoint.GetComponent<KnifeSpawnEffect>().Initialize()));
            LeanTween.moveY(blueKnifePreSpawnPoint.gameObject, blueKnifeSpawnPoint.position.y, spawnTime).setEase(LeanTweenType.easeOutBack);
            StartCoroutine(BlueSpawn(blueKnifeSpawnPoint.GetComponent<KnifeSpawnEffect>().Initialize()));
            // Trunk rotation starts together with the knife slide, and the bot starts only in CPU
            // mode.
            currentRotator.StartRotationRoutine(Trunk.instance.GetTransform());
            if (CPU) bot.StartRound();
        }

        /// <summary>
        /// With null, each slot takes a random treeKnives sprite; with a list, each slot takes the
        /// sprite at the listed index.
        /// </summary>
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
        /// <summary>
        /// Fills the placeholder slots by the same rules that SetupDefaultKnives uses for the trunk
        /// slots.
        /// </summary>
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

        /// <summary>
        /// Copies sprites slot by slot, so defaultKnives must have at least as many entries as
        /// placeholderKnives.
        /// </summary>
        public void TransferKnives()
        {
            for (int i = 0; i < placeholderKnives.Length; i++)
            {
                defaultKnives[i].GetComponent<SpriteRenderer>().sprite = placeholderKnives[i].GetComponent<SpriteRenderer>().sprite;
            }
        }
        /// <summary>
        /// Reads one left-button press per frame while canTap holds, and ignores presses that land
        /// on the UI layer.
        /// </summary>
        private void Update()
        {
            if (!canTap) return;

            if ((Input.GetMouseButtonDown(0)) && redCanThrow)
            {
                if (IsOverUI(Input.mousePosition)) return;
                // Against the CPU any press throws red; in PvP only presses in the lower half do,
                // since screen y starts at the bottom. For example, y = 300 on a 1920-pixel screen
                // is below 960.
                if (CPU || Input.mousePosition.y < midScreenHeight)
                {
                    ThrowRed();
                    // The return keeps a single press from throwing both knives.
                    return;
                }
            }

            // Reached only when red cannot throw or a PvP press was in the upper half; with CPU
            // set this block never throws.
            if ((Input.GetMouseButtonDown(0)) && blueCanThrow)
            {
                if (IsOverUI(Input.mousePosition)) return;
                if (!CPU)
                {
                    // A press exactly on the midline throws neither knife.
                    if (Input.mousePosition.y > midScreenHeight)
                    {
                        ThrowBlue();
                    }
                }
            }
        }
        
        /// <summary>
        /// After the delay, the knife tweens to its destiny point over flyTime with easeInExpo, and
        /// redCanThrow is set as soon as the tween is scheduled, so a throw can interrupt the
        /// flight.
        /// </summary>
        private IEnumerator RedSpawn(float cooldown = 0f)
        {
            yield return new WaitForSecondsRealtime(cooldown);
            // Snaps the holder to the spawn point even if the slide tween started in InitialSpawn
            // has not finished.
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
            }).setOnStart(() => trunkFlySound.Play()).setOnComplete(() => redKnifeInstance.GetComponent<Knife>().canHit = true);
            redCanThrow = true;
        }
        
        /// <summary>
        /// Mirrors RedSpawn for the blue knife and its points.
        /// </summary>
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
            }).setOnStart(() => trunkFlySound.Play()).setOnComplete(() => blueKnifeInstance.GetComponent<Knife>().canHit = true);
            blueCanThrow = true;
        }
        
        /// <summary>
        /// Checks canTap again because, being public, it can be called without going through
        /// Update.
        /// </summary>
        public void ThrowRed()
        {
            if (!canTap) return;
            StartCoroutine(ThrowRedRoutine());
        }
        
        public void ThrowBlue()
        {
            if (!canTap) return;
            StartCoroutine(ThrowBlueRoutine());
        }
        
        /// <summary>
        /// The flag is cleared before anything else so repeated presses cannot start a second
        /// throw; each throw hides the dot at redThrows and then increments it.
        /// </summary>
        private IEnumerator ThrowRedRoutine()
        {
            redCanThrow = false;
            redKnifeInstance.GetComponent<Animator>().SetTrigger("Throw");
            throwSound.Play();
            redDots[redThrows++].SetActive(false);
            Fly(redKnifeInstance);
            yield return new WaitForSecondsRealtime(1f);
            redKnifeInstance.transform.parent = redKnifeSpawnPoint.transform;
        }
        
        /// <summary>
        /// Mirrors ThrowRedRoutine for blue, using blueDots and blueThrows.
        /// </summary>
        private IEnumerator ThrowBlueRoutine()
        {
            blueCanThrow = false;
            blueKnifeInstance.GetComponent<Animator>().SetTrigger("Throw");
            throwSound.Play();
            blueDots[blueThrows++].SetActive(false);
            Fly(blueKnifeInstance);
            yield return new WaitForSecondsRealtime(1f);
            blueKnifeInstance.transform.parent = blueKnifeSpawnPoint.transform;
        }
        /// <summary>
        /// After 1 s, all three containers open and close at once rather than staggered.
        /// </summary>
        private IEnumerator WaitEndRoundRoutine()
        {
            yield return new WaitForSecondsRealtime(1f);
            StartCoroutine(knivesContainer.OpenAndClose());
            StartCoroutine(blueContainer.OpenAndClose());
            StartCoroutine(redContainer.OpenAndClose());
        }
        
        /// <summary>
        /// Public entry that starts the between-round sequence as a coroutine on this controller.
        /// </summary>
        public void ResetGame()
        {
            StartCoroutine(ResetGameRoutine());
        }
        
        /// <summary>
        /// Timeline: containers open together after 1 s, then after resetCooldown - 0.5 s the
        /// staggered sequence from InitialSpawn repeats; resetCooldown should be at least 0.5 for
        /// that wait to be positive. For example, 2 gives 1.5 s.
        /// </summary>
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
            // The bot is restarted for each new round, but only in CPU mode.
            if (CPU) bot.StartRound();
        }

        /// <summary>
        /// Time.timeScale is reset before the canTap check, so it happens even when the call is
        /// otherwise ignored; after the base call both sides stop throwing.
        /// </summary>
        public override void Vittoria(Giocatore? giocatore, float tempoAttesa = 0)
        {
            Time.timeScale = 1;
            if (!canTap) return;
            base.Vittoria(giocatore, tempoAttesa);
            
            redCanThrow = false;
            blueCanThrow = false;
        }

        /// <summary>
        /// Il coltello lanciato vola verso il centro del tronco: lo ferma il tronco o un coltello che incontra
        /// </summary>
        private void Fly(GameObject knife)
        {
            // Cancelling the spawn flight first keeps two tweens from moving the same knife, and
            // only the Y position is moved toward the trunk, so x stays as it was.
            LeanTween.cancel(knife);
            knife.GetComponent<Knife>().canHit = true;
            LeanTween.moveY(knife, Trunk.instance.GetTransform().position.y, flyTime);
        }

        /// <summary>
        /// Un coltello lanciato si è piantato nel tronco (stuck) o si è rotto su un altro coltello: il segno del lancio
        /// e il coltello dopo; lanciati tutti i coltelli dei due giocatori, il round finisce
        /// </summary>
        public void KnifeResult(Giocatore color, bool stuck)
        {
            (stuck ? scoreSound : missSound).Play();
            // Any colour other than Rosso is handled as blue.
            if (color == Giocatore.Rosso)
            {
                // redScore counts only the knives stuck this round, and the mark shown is taken
                // from the accept or miss array at redIndex.
                if (stuck) redScore++;
                (stuck ? acceptReds : missReds)[redIndex++].SetActive(true);
                (stuck ? redScoreEffect : redMissEffect).Play();
                // A fresh knife is created at the pre-spawn holder every time, even after the last
                // throw; the previous GameObject is not destroyed here.
                redKnifeInstance = Instantiate(redKnife, redKnifePreSpawnPoint.position, Quaternion.identity, redKnifePreSpawnPoint.transform);
                redKnifeInstance.GetComponent<Knife>().Initialize(Giocatore.Rosso, Giocatore.Blu);
                // Respawns only while throws remain; with throwCount 3, after the third throw
                // redThrows is 3, so no new flight starts.
                if (redThrows < throwCount) StartCoroutine(RedSpawn(respawnCooldown));
            }
            else
            {
                if (stuck) blueScore++;
                (stuck ? acceptBlues : missBlues)[blueIndex++].SetActive(true);
                (stuck ? blueScoreEffect : blueMissEffect).Play();
                blueKnifeInstance = Instantiate(blueKnife, blueKnifePreSpawnPoint.position, Quaternion.identity, blueKnifePreSpawnPoint.transform);
                blueKnifeInstance.GetComponent<Knife>().Initialize(Giocatore.Blu, Giocatore.Rosso);
                if (blueThrows < throwCount) StartCoroutine(BlueSpawn(respawnCooldown));
            }
            // The round waits for both sides, so in PvP a side that finishes early idles until the
            // other has reported all its results.
            if (redIndex == throwCount && blueIndex == throwCount) EndRound();
        }

        /// <summary>
        /// Fine del round: un punto a chi ha piantato più coltelli (a pari coltelli a nessuno); se la partita non è vinta,
        /// via i coltelli piantati e un round nuovo
        /// </summary>
        private void EndRound()
        {
            trunkFullEffect.Play();
            // A tie awards nothing and moves straight to a new round; for example, red 3 stuck
            // against blue 2 gives red the point, and if AumentaPunteggioGiocatore returns true
            // nothing is reset.
            if (redScore != blueScore && AumentaPunteggioGiocatore(redScore > blueScore ? Giocatore.Rosso : Giocatore.Blu)) return;
            round++;
            // Zeroing the counters restarts dot and mark indexing at 0 for the new round.
            redScore = blueScore = redThrows = blueThrows = redIndex = blueIndex = 0;
            Knife.ClearKnifeList();
            // SetupRound runs before ResetGame, so the trunk slots and round UI are ready before
            // the containers animate.
            SetupRound();
            ResetGame();
        }

        /// <summary>
        /// Il round che comincia: nel tronco i coltelli della sua serie, i lanci tutti da fare
        /// </summary>
        private void SetupRound()
        {
            // Slot i is shown only if GetKnives lists index i; for example, {0, 2} with four slots
            // shows slots 0 and 2.
            List<int> knives = currentKnives.GetKnives(round);
            for (int i = 0; i < defaultKnives.Length; i++) defaultKnives[i].SetActive(knives.Contains(i));
            // All throw dots come back, and every accept and miss mark is hidden.
            foreach (GameObject dot in redDots.Concat(blueDots)) dot.SetActive(true);
            foreach (GameObject mark in acceptReds.Concat(missReds).Concat(acceptBlues).Concat(missBlues)) mark.SetActive(false);
        }

        /// <summary>
        /// Raycasts through every EventSystem raycaster at the screen position and returns true if
        /// any hit object sits on the layer named UI; EventSystem.current must exist.
        /// </summary>
        public bool IsOverUI(Vector2 position)
        {
            PointerEventData eventData = new PointerEventData(EventSystem.current) { position = position };
            List<RaycastResult> results = new List<RaycastResult>();
            EventSystem.current.RaycastAll(eventData, results);
            return results.Any(r => r.gameObject.layer == LayerMask.NameToLayer("UI"));
        }
    }
}
