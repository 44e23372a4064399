/*
 * Runs a two-player pop-it round: Inizializza builds the board from a prefab, collects its lines,
 * counts the buttons and picks who starts, and NewTurn is called after each pop to hand the turn
 * over. Whose turn it is follows from the parity of remainingButtons, so each decrement in NewTurn
 * flips between red and blue. The pass buttons of both players are scaled to the width of a row,
 * placed below the field and cross-faded on every turn change. Lines read canStartPopping through
 * the static Instance, which Awake sets before Inizializza uses it. EndGame gives the point to the
 * player not on turn and starts the win sequence.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace CalveNor.TalviDex.PopIt
{
    public class PopItGameController : ControllerLivello
    {
        /// <summary>
        /// Set in Awake, so the most recently awakened controller is the one PopItLine and
        /// Inizializza reach.
        /// </summary>
        public static PopItGameController Instance;
        [SerializeField] public Vector2 gameField;
        [SerializeField] private GameObject linePrefab;
        public List<PopItLine> lines;
        /// <summary>
        /// Counts the unpopped buttons; its parity decides the current player, even for red and odd
        /// for blue.
        /// </summary>
        public int remainingButtons;
        /// <summary>
        /// Counts calls to NewTurn since the last Inizializza reset it to 0.
        /// </summary>
        [HideInInspector] public ushort currentTurn = 0;
        [HideInInspector] public CurrentPlayer currentPlayer;
        [HideInInspector] public enum CurrentPlayer
        {
            red,
            blue
        }
        public GameObject redPlayerPassButton;
        public GameObject bluePlayerPassButton;
        [HideInInspector] public GameObject CurrentPassButton;
        public GameObject PopItGameParent;

        public override void Start()
        {
            mainCamera = Camera.main; 
            // Removed again in OnDisable; the direct call below applies the current menu colour at
            // once instead of waiting for a change.
            ColoriUI.Instance.OnChangeBG += OnChangeBGColor;

            OnChangeBGColor(ColoriUI.Instance.currentMenuColor);
            base.Start();
        }

        /// <summary>
        /// Lo sfondo prende il colore del menu
        /// </summary>
        private void OnChangeBGColor(Color colore)
        {
            mainCamera.backgroundColor = colore;
        }

        public override void Inizializza()
        {
            base.Inizializza();
            GameObject parent = Instantiate(PopItGameParent);
            parent.transform.SetParent(Instance.transform);
            //search for the parent with the name "Field"
            Transform field = null;
            // The board copy is searched, inactive objects included, for a component whose object
            // is named Field; the code below depends on it, because its sprite gives the field
            // size and its direct children are the lines.
            foreach (MonoBehaviour item in parent.GetComponentsInChildren<MonoBehaviour>(true))
            {
                if (item.name == "Field")
                {
                    field = item.transform;
                    break;
                }
            }
            //move the field to the center of the screen
            Instance.transform.position = Vector3.zero;

            linePrefab.SetActive(false);
            //get field size in world space
            SpriteRenderer rend = field.gameObject.GetComponent<SpriteRenderer>();
            Vector3 size = rend.bounds.size;

            gameField = new Vector2(size.x, size.y);
            lines = new List<PopItLine>();

            // -1 marks that no width has been read yet, so only the first button of the first line
            // sets buttonSize.
            float buttonSize = -1f;
            foreach (Transform line in field.transform)
            {
                // Every direct child of Field is taken as a PopItLine.
                lines.Add(line.GetComponent<PopItLine>());

                if (buttonSize == -1f)
                {
                    buttonSize = line.GetComponent<PopItLine>().buttons[0].GetComponent<BoxCollider2D>().bounds.size.x;

                }
                foreach (PopItButton button in line.GetComponent<PopItLine>().buttons)
                {
                    // Every button starts the round settable.
                    button.settableFlag = true;
                }
            }

            //calculate the remainingButtons
            remainingButtons = lines.Count * lines[0].buttons.Count;
            // The total assumes each line holds as many buttons as the first. Example: 4 lines of
            // 6 give 24, which is even, so red opens; after the first NewTurn 23 is odd and blue
            // plays.
            if (remainingButtons % 2 == 0)
            {
                //second player
                currentPlayer = CurrentPlayer.red;
                CurrentPassButton = redPlayerPassButton;
            }
            else
            {
                //first player
                currentPlayer = CurrentPlayer.blue;
                CurrentPassButton = bluePlayerPassButton;

            }
            currentTurn = 0;
            // Popping is held back until TimeToStartPopping seconds have passed.
            StartCoroutine(CanStartPoppingCoroutine());

            // update button prefab size
            float tempSz = 1.8f;
            bluePlayerPassButton.transform.localScale = Vector3.one * tempSz;
            redPlayerPassButton.transform.localScale = Vector3.one * tempSz;


            //buttonPrefab size * gamefield size / passBtnObj
            float passButtonSize = bluePlayerPassButton.GetComponent<BoxCollider2D>().size.x;
            float EstimatedButtonSize = lines[0].buttons.Count * buttonSize;
            // Makes a pass button as wide as one full row: 6 buttons 0.5 wide give 3, and a
            // collider 1.5 wide gives a factor of 2, so the scale set below is 3.6 on x and y.
            float scalingFactor = EstimatedButtonSize / passButtonSize;


            bluePlayerPassButton.transform.localScale = new Vector3(scalingFactor * 1.8f, scalingFactor * 1.8f, 3);
            redPlayerPassButton.transform.localScale = new Vector3(scalingFactor * 1.8f, scalingFactor * 1.8f, 3);

            //set button positions outside the gamefield with an offset equal to the haldf of the gamefield size + 1
            bluePlayerPassButton.transform.position = new Vector3(0, -gameField.y / 2 - 2, 0);
            redPlayerPassButton.transform.position = new Vector3(0, -gameField.y / 2 - 2, 0);

            float gravity = 3f;

            bluePlayerPassButton.GetComponent<Rigidbody2D>().gravityScale = gravity;
            redPlayerPassButton.GetComponent<Rigidbody2D>().gravityScale = gravity;


            // Tells the level controller who opens, using the same red/blue choice made above.
            controller.Turno(currentPlayer == CurrentPlayer.red ? Giocatore.Rosso : Giocatore.Blu);
            canTap = true;


            // The AI is optional and is only started once the board, counts and turn are ready.
            popitGameAI = GetComponentInChildren<PopitGameAI>();
            if (popitGameAI != null)
            {
                popitGameAI.RunAI();
            }

        }


        [SerializeField] private float VittoriaAnimationDelay;

        private void Awake()
        {
            Instance = this;
        }

        private void OnDisable()
        {
            ColoriUI.Instance.OnChangeBG -= OnChangeBGColor;
        }

        private void OnDestroy()
        {
            StopCoroutine(CanStartPoppingCoroutine());
        }

        private Coroutine redFadeCoroutine;
        private Coroutine blueFadeCoroutine;

        /// <summary>
        /// Called once per pop: the decrement flips the parity and so the player, the new player's
        /// pass button fades in while the other fades out, and every line re-arms its unpopped
        /// buttons.
        /// </summary>
        public void NewTurn()
        {
            remainingButtons--;
            currentTurn++;

            // Stops fades still running from the previous turn, so two coroutines never write
            // alpha to the same button at once.
            if (redFadeCoroutine != null) StopCoroutine(redFadeCoroutine);
            if (blueFadeCoroutine != null) StopCoroutine(blueFadeCoroutine);

            if (remainingButtons % 2 == 0)
            {
                //second player
                currentPlayer = CurrentPlayer.red;
                redFadeCoroutine = StartCoroutine(FadeInButton(button: redPlayerPassButton));
                blueFadeCoroutine = StartCoroutine(FadeOutButton(button: bluePlayerPassButton));
                CurrentPassButton = redPlayerPassButton;
            }
            else
            {
                //first player
                currentPlayer = CurrentPlayer.blue;
                blueFadeCoroutine = StartCoroutine(FadeInButton(button: bluePlayerPassButton));
                redFadeCoroutine = StartCoroutine(FadeOutButton(button: redPlayerPassButton));
                CurrentPassButton = bluePlayerPassButton;
            }

            foreach (PopItLine line in lines)
            {
                line.OnChangeTurn();
            }
            controller.Turno(currentPlayer == CurrentPlayer.red ? Giocatore.Rosso : Giocatore.Blu);

        }

        /// <summary>
        /// Stays false until TimeToStartPopping seconds after Inizializza; until then
        /// PopItLine.OnChangeTurn re-arms nothing.
        /// </summary>
        [HideInInspector] public bool canStartPopping = false;
        public float TimeToStartPopping = 0.3f;

        public IEnumerator CanStartPoppingCoroutine()
        {
            yield return new WaitForSeconds(TimeToStartPopping);
            canStartPopping = true;
        }

        //fade in the button
        public IEnumerator FadeInButton(GameObject button)
        {
            // The button is shown before fading; alpha rises by deltaTime / 0.3 each frame, so at
            // 60 fps the fade takes about 18 frames.
            button.SetActive(true);
            float alfa = 0f;
            //change canvas group
            CanvasGroup canvasGroup = button.GetComponent<CanvasGroup>();

            float fadeTime = 0.3f;
            while (alfa < 1)
            {
                // Without a CanvasGroup only the activation and timing take effect.
                if (canvasGroup)
                {
                    canvasGroup.alpha = alfa;
                }
                alfa += Time.deltaTime / fadeTime;
                yield return null;
            }
        }

        //fade out the button
        public IEnumerator FadeOutButton(GameObject button)
        {
            float alfa = 1f;
            //change canvas group
            CanvasGroup canvasGroup = button.GetComponent<CanvasGroup>();

            float fadeTime = 0.3f;
            while (alfa > 0)
            {
                if (canvasGroup)
                {
                    canvasGroup.alpha = alfa;
                }
                alfa -= Time.deltaTime / fadeTime;
                yield return null;
            }
            // Deactivated only after the loop, so the button stays visible for the whole fade.
            button.SetActive(false);

        }


        //end game
        public float FadeValue = 0.45f;

        public void EndGame()
        {
            // The vinto check keeps the score and win sequence from running more than once.
            if (!vinto)
            {
                // Chi ha scoppiato l'ultima bolla perde: il punto e la vittoria all'altro
                AumentaPunteggioGiocatore(currentPlayer == CurrentPlayer.red ? Giocatore.Blu : Giocatore.Rosso, 1, false);

                // The winner is whoever has the highest score after that point, passed along with
                // VittoriaAnimationDelay.
                Vittoria(GetGiocatoreConPunteggioMaggiore(), VittoriaAnimationDelay);

                AudioManager.Instance.Play(Resources.Load<AudioClip>("youWin"));
                // The second clip is scheduled one second after the first, through LeanTween on
                // this gameObject.
                LeanTween.delayedCall(gameObject, 1f, () => AudioManager.Instance.Play(Resources.Load<AudioClip>("gameOverMalan")));
            }
        }

        private Camera mainCamera;



        [SerializeField] private PopitGameAI popitGameAI;


        public AudioSource audioSource;
        public AudioClip buttonPop;
        public AudioClip buttonUndo; 
        public AudioClip DennyPress;
        public AudioClip passTurnSFX;
        public AudioClip frameSelectedDisappearSFX;

    }

}
