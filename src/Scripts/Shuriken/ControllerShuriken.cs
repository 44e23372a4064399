namespace CalveNor.TalviDex.Shuriken
{
  using System.Collections;
  using System.Collections.Generic;
  using UnityEngine;

  /// <summary>
  /// Controller dei livelli di Shuriken.
  /// </summary>
  public class ControllerShuriken : ControllerLivello
  {
    [Header("Parametri")]
    public Camera telecamera; // Telecamera di gioco.
    public Shuriken shuriken; // Script dello Shuriken.
    public ShurikenCPU scriptCPU; // Script della CPU.
    [Header("Canne")]
    public float incrementoCanna; // Lo spazio tra una canna e l'altra.
    public Transform containerCanne; // Conterrà le canne.
    public Transform limiteDx;
    public Transform coordinataCanneBlu; // Punto dal quale istanziare le canne blu.
    public Transform coordinataCanneRosse; // Punto dal quale istanziare le canne rosse.
    public GameObject prefabCannaBlu; // Gameobject da istanziare per le canne blu.
    public GameObject prefabCannaRossa; // Gameobject da istanziare per le canne rosse.
    [HideInInspector] public List<CannaBamboo> listaCanneRosse = new List<CannaBamboo>();
    [HideInInspector] public List<CannaBamboo> listaCanneBlu = new List<CannaBamboo>();
    [Header("Livello")]
    public GameObject prefabShuriken; // Lo Shuriken istanziato all'avvio.
    public GameObject prefabMolla; // La molla al centro, se il livello ne ha una.
    public Transizione scriptTransizioneALivello; // Scopre il livello all'avvio.
    public ModalConfigManagerShuriken modalConfigManager; // Le configurazioni di canne e colori.
    public EffettiSonori effettiSonoriManager; // Gli effetti sonori modificabili.
    public bool isFast; // Fast Mode: lo shuriken palpita di più.
    public bool isFirstLevel; // Primo livello: la CPU lancia dritto finchè non è completato.
    public bool primoLivelloCompletato;
    public bool isLastLevel; // Sfida finale: le canne non si tagliano più.

    /// <summary>
    /// Gli effetti sonori modificabili dello Shuriken e delle canne.
    /// </summary>
    [System.Serializable]
    public class EffettiSonori
    {
      public AudioClip impatto; // Lo shuriken colpisce.
      public AudioClip versoInterazione; // Lo shuriken viene preso.
    }

    /// <summary>
    /// Start di Unity.
    /// </summary>
    public override void Start()
    {
      base.Start();

      StartCoroutine(CoroutineStart());
    }

    /// <summary>
    /// Metodo principale di inizializzazione.
    /// </summary>
    public override void Inizializza()
    {
      base.Inizializza();

      // La posizione sull'asse x delle canne viene inizializzata all'esterno 
      // dello schermo.
      float x = telecamera.ScreenToWorldPoint(Vector3.right * Screen.width).x 
              + incrementoCanna;
      // Both spawners get the same x, just off the right edge of the screen, so the first canes
      // are built out of view and the loop walks inward from there.
      coordinataCanneBlu.localPosition = new Vector3(
        x, 
        coordinataCanneBlu.localPosition.y,
        coordinataCanneBlu.localPosition.z
      );
      coordinataCanneRosse.localPosition = new Vector3(
        x,
        coordinataCanneRosse.localPosition.y,
        coordinataCanneRosse.localPosition.z
      );
    }

    /// <summary>
     /// Coroutine di Start.
     /// </summary>
    private IEnumerator CoroutineStart()
    {
      // Spawniamo il gameObject dello Shuriken.
      shuriken = Instantiate(
        prefabShuriken,
        new Vector3(
          0,
          0,
          8
        ),
        Quaternion.identity
      ).GetComponent<Shuriken>();
      shuriken.controller = this;
      // OnDrag moves the shuriken only while canTap is true.
      shuriken.scriptTouchable.actionMove += OnDrag;

      if (prefabMolla != null)
        Instantiate(prefabMolla, new Vector3(0,0,9), Quaternion.identity);

      // Waiting one frame lets the new shuriken run its own Start before the transition and the
      // canes begin.
      yield return null;

      scriptTransizioneALivello.Scompari(false, null);

      // Carichiamo i prefab principali.
      ModalConfigManagerShuriken modalConfig = modalConfigManager;
      // The current configuration entry replaces the prefabs set in the inspector. This must
      // happen before CostruisciCanne instantiates anything.
      prefabCannaRossa = modalConfig.valoriConfigurazioneDB[modalConfig.indiceConfigurazioneCorrente].prefabCannaRossa;
      prefabCannaBlu = modalConfig.valoriConfigurazioneDB[modalConfig.indiceConfigurazioneCorrente].prefabCannaBlu;

      // CostruisciCanne runs only up to its first yield here. The prefab edits below therefore
      // land before any cane is instantiated, and every cane copies them.
      StartCoroutine(CostruisciCanne());

      // A difficulty of 0 means unset and is derived from the setting. For example, setting value
      // 0 gives difficulty 1. Any other inspector value is kept.
      scriptCPU.difficolta = scriptCPU.difficolta == 0 
                           ? (int)impostazioneDifficolta + 1
                           : scriptCPU.difficolta;
      Debug.Log("Difficulty: " + scriptCPU.difficolta);

      // Applichiamo gli effetti sonori ed i colori modificabili.
      shuriken.suonoClang = 
        effettiSonoriManager.impatto;
      shuriken.suonoPreso = 
        effettiSonoriManager.versoInterazione;
      // The trail stays off until the first throw. Shuriken.Lancia turns it on.
      shuriken.trail.emitting = false;

      prefabCannaRossa.GetComponentInChildren<ParteTagliabile>().suonoClang = 
        effettiSonoriManager.impatto;
      prefabCannaBlu.GetComponentInChildren<ParteTagliabile>().suonoClang = 
        effettiSonoriManager.impatto;
      // ParteTagliente cuts only when hit by this exact object, so the reference must be on the
      // prefab before the canes are built.
      prefabCannaRossa.GetComponentInChildren<ParteTagliente>().scriptShuriken = shuriken;
      prefabCannaBlu.GetComponentInChildren<ParteTagliente>().scriptShuriken = shuriken;

      // With a custom spine colour, the entry's two colours are used. Otherwise the global
      // settings are used. The first colour goes to the shadow and the second to the sprite.
      bool isSpinoPersonalizzato = modalConfig.valoriConfigurazioneDB[modalConfig.indiceConfigurazioneCorrente].isUsaColoreSpinoPersonalizzato;
      shuriken.ombraNormale.color = isSpinoPersonalizzato == false ? 
        SKUtility.HexToColor(ConfigurationManagerShuriken.Instance.settings.colore1Spino) : 
        SKUtility.HexToColor(modalConfig.valoriConfigurazioneDB[modalConfig.indiceConfigurazioneCorrente].coloreSpino);
      shuriken.spriteNormale.color = isSpinoPersonalizzato == false ? 
        SKUtility.HexToColor(ConfigurationManagerShuriken.Instance.settings.colore2Spino) : 
        SKUtility.HexToColor(modalConfig.valoriConfigurazioneDB[modalConfig.indiceConfigurazioneCorrente].coloreBordoSpino);
    }

    /// <summary>
    /// Costruisce le canne all'inizio del livello, una alla volta.
    /// </summary>
    private IEnumerator CostruisciCanne()
    {
      yield return null;

      // This uses the Camera on the controller's own object, not the telecamera field.
      LutManager.ScrollLutShuriken(GetComponent<Camera>(), 0.5f);

      yield return new WaitForSeconds(0.5f);

      // Example: a start x of 10 gives canes at 10, 8.2, 6.4 and so on, until the blue spawner's
      // local x reaches limiteDx. A spawner that already starts past the limit builds nothing.
      float incrementoCanna = 1.8f;
      
      // Finchè la prima canna non ha raggiunto la posizione accettabile,
      // vai avanti con lo spawn delle canne.
      while (coordinataCanneBlu.localPosition.x > limiteDx.localPosition.x)
      {
        // Valori X dei due spawner delle canne.
        float canna1 = coordinataCanneBlu.transform.position.x;
        // Both spawners are moved before spawning, so each cane sits at the x read before the
        // step.
        float canna2 = coordinataCanneRosse.transform.position.x;

        // Muovi gli spawner di entrambi i lati.
        coordinataCanneBlu.transform.position = new Vector3(
          coordinataCanneBlu.transform.position.x - incrementoCanna,
          coordinataCanneBlu.transform.position.y,
          coordinataCanneBlu.transform.position.z
        );
        // Red canes appear only where the blue x is below spawnCanneRosse. Positions from the
        // right edge up to that threshold get a blue cane alone, and the two lists can differ in
        // length.
        coordinataCanneRosse.transform.position = new Vector3(
          coordinataCanneRosse.transform.position.x - incrementoCanna,
          coordinataCanneRosse.transform.position.y,
          coordinataCanneRosse.transform.position.z
        );

        // A partire da una determinata canna canna in poi, si iniziano a
        // spawnare le canne rosse.
        if (
          canna1 < ConfigurationManagerShuriken.Instance.settings.spawnCanneRosse
        )
        {
          // Spawn canna blu.
          CannaBamboo cannaBluScript = Instantiate(
            prefabCannaBlu,
            new Vector3(
              canna1,
              coordinataCanneBlu.transform.position.y,
              0
            ),
            Quaternion.identity,
            containerCanne
          ).GetComponent<CannaBamboo>();
          // Inseriamola in lista.
          listaCanneBlu.Add(cannaBluScript);

          // Spawn canna rossa.
          CannaBamboo cannaRossaScript = Instantiate(
            prefabCannaRossa,
            new Vector3(
              canna2, 
              coordinataCanneRosse.transform.position.y,
              0
            ),
            Quaternion.identity,
            containerCanne
          ).GetComponent<CannaBamboo>();
          // Inseriamola in lista.
          listaCanneRosse.Add(cannaRossaScript);
        }
        else
        {
          CannaBamboo cannaBluScript = Instantiate(
            prefabCannaBlu,
            new Vector3(
              canna1,
              coordinataCanneBlu.transform.position.y,
              0
            ),
            Quaternion.identity,
            containerCanne
          ).GetComponent<CannaBamboo>();
          // Inseriamola in lista.
          listaCanneBlu.Add(cannaBluScript);
        }
      }
    }

    /// <summary>
    /// Quando l'utente trascina il dito.
    /// </summary>
    /// <param name="tocco"></param>
    public void OnDrag(Tocco tocco)
    {
      // Only the pointer position is used, not the touch argument. The z of 8 matches the spawn
      // depth.
      if (canTap)
      {
        // Sposta lo Shuriken nella posizione toccata.
        shuriken.transform.position = new Vector3(
          telecamera.ScreenToWorldPoint(Input.mousePosition).x,
          telecamera.ScreenToWorldPoint(Input.mousePosition).y,
          8
        );
      }
    }

    /// <summary>
    /// Ogni qual volta viene tagliata una canna.
    /// </summary>
    /// <param name="coloreCanna"></param>
    public void CannaTagliata(Giocatore coloreCanna)
    {
      // La canna tagliata dà il punto all'altro colore.
      AumentaPunteggioGiocatore(coloreCanna);

      // Se il lato sinistro dello schermo ha raggiunto il limite di destra,
      // termina il gioco.
      if (
        telecamera.ScreenToWorldPoint(Vector3.zero).x > limiteDx.position.x
      )
      {
        // Determiniamo il vincitore...
        Giocatore vincitore;

        // Se viene tagliata una canna Rossa, vittoria Blu.
        if (coloreCanna == Giocatore.Rosso)
        {
          // The winner is the opposite of the colour passed in, and ParteTagliente has already
          // flipped that colour from the cut cane. The end test reads the camera's current left
          // edge on each cut.
          vincitore = Giocatore.Blu;
        }
        else
        {
          vincitore = Giocatore.Rosso;
        }

        // Timer della CPU si arresta.
        scriptCPU.enabled = false;

        // Dichariamo il vincitore...
        if (scriptCPU.difficolta < 5)
          Vittoria(vincitore);
        else
          Vittoria(vincitore);
      }
    }
  }
}
