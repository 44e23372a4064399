namespace CalveNor.TalviDex.Shuriken
{
  using UnityEngine;

  /// <summary>
  /// Shuriken.
  /// </summary>
  public partial class Shuriken : MonoBehaviour
  {
    public ControllerShuriken controller; // Controller dei livelli.
    public AudioClip suonoClang; // Suono quando lo Shuriken colpisce una canna.
    public AudioClip suonoPreso; // Suono quando il giocatore acchiappa lo Shuriken.
    public Rigidbody2D myRigid; // Associazione al Rigidbody dell'oggetto.
    public Transform sprite; // Associazione allo sprite dell'oggetto.
    public SpriteRenderer spriteNormale; // Sprite canna normale.
    public SpriteRenderer spriteFast; // Sprite canna in Fast Mode.
    public SpriteRenderer ombraNormale; // Sprite ombra normale.
    public SpriteRenderer ombraFast; // Sprite ombra in Fast Mode.
    public AudioSource audioSource; // Suona quando lo shuriken viene preso.
    public TrailRenderer trail; // La scia di particelle che lascia lo shuriken quando si muove.
    public SuonoInBaseAVelocita scriptSuono; // Per modificare la pitch dello shuriken.
    public Draggable scriptDraggable; // Sul Draggable del controller vengono poggiati
    public Touchable scriptTouchable; // Sul Touchable del controller vengono poggiati
    public Transform ombra; // L'ombra dell'oggetto.
    public bool isRaccolto; // Indica se lo shuriken è in mano di un giocatore.
    [Header("Velocità")]
    public float velocitaRotazione;
    public float elevazioneOmbra;
    [ReadOnly]
    public float velocita;
    [ReadOnly]
    public float lerpSprite;
    [ReadOnly]
    public float lerpSpriteOmbra;
    public float velocitaMinima; // Velocità minima che può raggiungere lo shuriken.
    public float velocitaMassima; // Velocità massima che può raggiungere lo shuriken.
    public float velocitaRotazioneMassima; // Velocità massima durante Fast Mode.
    public float effetto; // Indica quanto viene accelerato lo shuriken per volta dall'effetto della canna.
    /// <summary>
    /// Enumerative che indica chi ha lanciato l'oggetto.
    /// </summary>
    public enum Stato
    {
      LanciatoDalBlu,
      LanciatoDalRosso
    }
    private bool wasRaccolto; // Salva lo stato precedente dell'oggetto. Utile quando l'oggetto ritorna un GameObject che è stato appena attivato nella scena.
    private Giocatore oldSpawnGiocatore;
    private float oldY;
    private Vector3 posizioneSpriteIniziale; // Posizione locale iniziale dello sprite.

    /// <summary>
    /// Start di Unity.
    /// </summary>
    private void Start()
    {
      posizioneSpriteIniziale = sprite.localPosition;
      // The first turn is random. A Blu turn blocks the CPU. A Rosso turn blocks the human only
      // when a CPU is playing.
      oldSpawnGiocatore = Random.Range(0, 2) == 0 ? 
                          Giocatore.Rosso : 
                          Giocatore.Blu;
    }

    /// <summary>
    /// Disattivare interazioni.
    /// </summary>
    public void DisattivaInterazione()
    {
      scriptDraggable.enabled = false;
      scriptTouchable.enabled = false;
    }

    /// <summary>
    /// Attivare interazioni.
    /// </summary>
    public void AttivaInterazione()
    {
      scriptDraggable.enabled = true;
      scriptTouchable.enabled = true;
    }

    /// <summary>
    /// Update di Unity.
    /// </summary>
    public void Update()
    {
      // Se siamo in pausa o non possiamo giocare, non fare nulla.
      if (
        controller.canTap == false
      )
      {
        return;
      }

      // Unity also calls LateUpdate on its own, so while canTap is true the shadow lerp runs twice
      // a frame. Below, angularVelocity takes oldY before oldY changes. The first held frame uses
      // the previous value, then 360 - velocitaRotazione, then 360 + velocitaRotazione. For
      // example, 90 gives 270 and then 450.
      LateUpdate();

      // Se lo shuriken è raccolto dal giocatore...
      if (isRaccolto == true)
      {
        // Muovi il gameObject nello stesso verso della canna.
        myRigid.angularVelocity = oldY;

        // Se il giocatore tiene premuto lo shuriken...
        if (wasRaccolto == false)
        {
          // Salva la velocità del movimento del nostro shuriken in maniera 
          // inversa, sul parametro oldY.
          oldY = 360f - velocitaRotazione;
        }
        // Se il giocatore smettere di tenere premuto...
        else if (wasRaccolto == true)
        {
          // Salva la velocità del movimento del nostro shuriken, sempre sul
          // parametro oldY che però viene riportato alla normalità.
          oldY = 360f + velocitaRotazione;
        }
        // Salva lo stato dell'oggetto come uguale a quello attuale.
        wasRaccolto = true;
      }
      else
      {
        // Se lo shuriken è stato lanciato, non modificare le trasformazioni.
        isRaccolto = false;
      }

      // Velocità progressiva del nostro Shuriken.
      velocita += 0.1f;
      // Speed grows by 0.1 per frame, so the ramp depends on frame rate. For example, from a
      // minimum of 5 to a maximum of 20 takes 150 frames. The zero set by Rinasci is lifted back
      // to velocitaMinima here.
      velocita = Mathf.Clamp(
        velocita,
        velocitaMinima,
        velocitaMassima
      );
    }

    /// <summary>
    /// Late update di Unity.
    /// </summary>
    private void LateUpdate()
    {
      lerpSpriteOmbra = Mathf.Lerp(lerpSpriteOmbra, 0, 2f * Time.deltaTime);

      // Altezza dell'ombra dello shuriken.
      ombra.position = new Vector3(
        ombra.transform.position.x,
        ombra.transform.position.y,
        10
      );
    }

    /// <summary>
    /// FixedUpdate di Unity.
    /// </summary>
    private void FixedUpdate()
    {
      // Se lo shuriken è raccolto dal giocatore, inizia a ruotarlo per farlo 
      // diventare di dritto.
      lerpSprite = Mathf.Lerp(lerpSprite, SKUtility.GetZAngle(sprite.localEulerAngles), 2f * Time.deltaTime);
      sprite.localEulerAngles = new Vector3(
        0,
        0,
        lerpSprite
      ) ;
    }

    /// <summary>
    /// Quando l'utente tiene premuto il dito.
    /// </summary>
    /// <param name="tocco"></param>
    public void OnPress(Tocco tocco)
    {
      // Without a CPU, both sides may grab on any turn.
      if (
        (oldSpawnGiocatore != Giocatore.Rosso || controller.CPU == false) &&
        controller.canTap == true
      )
      {
        Prendi();
      }
    }

    /// <summary>
    /// Quando l'utente rilascia il dito.
    /// </summary>
    /// <param name="tocco"></param>
    public void OnRelease(Tocco tocco)
    {
      if (
        (oldSpawnGiocatore != Giocatore.Rosso || controller.CPU == false) &&
        controller.canTap == true
      )
      {
        // The throw aims horizontally toward the camera's x. If the shuriken is already at that x,
        // the direction normalizes to zero and it does not move.
        Lancia(
          new Vector2(
            controller.telecamera.transform.position.x,
            transform.position.y
          ),
          Vector2.zero
        );
      }
    }

    /// <summary>
    /// Acchiappa Shuriken per la CPU.
    /// </summary>
    /// <returns></returns>
    public void PrendiCPU()
    {
      // The CPU may act only when the turn is not Blu's.
      if (
        oldSpawnGiocatore != Giocatore.Blu &&
        controller.canTap == true
      )
      {
        Prendi();
      }
    }

    /// <summary>
    /// Prende lo shuriken.
    /// </summary>
    public void Prendi()
    {
      // Effettua una istanziazione dei fumetti positivi.
      MangaAnimation.CreateManga(
        true,
        transform.position + new Vector3(0, 3, -2),
        MangaAnimation.GetComicAsset(true, "", ""),
        new Vector3(1.7f, 1.7f, 1.7f),
        null,
        null,
        1f
      );

      // Togli la trail.
      trail.emitting = false;

      // Each grab lowers z by 2 from wherever it is, for example from 8 to 6. Rinasci puts it back
      // at z 0.
      isRaccolto = true; // Utile per la rotazione, per il momento.

      // Alza lo shuriken.
      transform.position = new Vector3(
        transform.position.x,
        transform.position.y,
        transform.position.z - 2
      );

      // Effettua una rotazione e uno scalamento per sembrare accattivante al 
      // player.
      LTDescr sequenzaScalamentoEsterno = LeanTween
        .size(
          sprite.gameObject.GetComponent<RectTransform>(),
          sprite.gameObject.GetComponent<RectTransform>().sizeDelta * 1.2f,
          0.05f
        )
        .setEase(LeanTweenType.easeOutQuad);

      // Ritorna alle dimensioni iniziali.
      LTDescr sequenzaScalareInterno = LeanTween
        .size(
          sprite.gameObject.GetComponent<RectTransform>(),
          sprite.gameObject.GetComponent<RectTransform>().sizeDelta,
          0.05f
        )
        .setEase(LeanTweenType.easeInQuad);

      // The sprite must carry a RectTransform. sizeDelta is read at call time, so a grab during a
      // running tween takes the current size as the size to return to.
      LTSeq sequenza = LeanTween.sequence();

      // A zero-length step at the head of the sequence.
      sequenza.append(0f);
      sequenza.append(sequenzaScalamentoEsterno);
      sequenza.append(sequenzaScalareInterno);

      // Effetto palpitazione (effetto tozzo se fast mode).
      LTDescr rotazione = LeanTween
        .rotateZ(
          sprite.gameObject,
          controller.isFast == false ? 3 : 12,
          0.05f
        )
        .setFrom(
          controller.isFast == false ? -3 : -12
        )
        .setEase(LeanTweenType.easeOutQuad)
        .setDelay(0.1f)
        .setLoopPingPong();

      // The ping-pong rotation above (±3°, or ±12° in Fast Mode) loops until Rinasci cancels the
      // sprite's tweens. Stopping first makes a repeated grab restart the clip.
      audioSource.Stop();
      audioSource.clip = suonoPreso;
      audioSource.loop = false;
      audioSource.Play();

      // Fai vibrare il dispositivo e spostane la posizione verso l'alto.
      sprite.LeanMoveLocal(
        new Vector3(
          posizioneSpriteIniziale.x,
          posizioneSpriteIniziale.y + 100f,
          0
        ), 
        0.5f
      );
      sprite.localScale = new Vector3(1, 1, 1);

      Handheld.Vibrate();
    }

    /// <summary>
    /// Lancia shuriken per la CPU.
    /// </summary>
    /// <returns></returns>
    public void LanciaCPU(Vector2 direzione)
    {
      if (
        oldSpawnGiocatore != Giocatore.Blu &&
        controller.canTap == true
      )
      {
        Lancia(direzione, Vector2.zero);
      }
    }

    /// <summary>
    /// Lancia lo shuriken: vola nella direzione data alla sua velocità, più la spinta.
    /// </summary>
    public void Lancia(Vector2 direzione, Vector2 spinta)
    {
      isRaccolto = false;
      trail.emitting = true;
      // Only the direction's orientation counts. Its length is dropped by normalizing, then the
      // push is added raw. For example, (3,4) with velocita 10 and no push gives (6,8).
      myRigid.velocity = direzione.normalized * velocita + spinta;
    }

    #region Collisione
    /// <summary>
    /// Ogniqualvolta viene collisionato uno Shuriken...
    /// </summary>
    public void OnCollisionEnter2D(Collision2D collisione)
    {
      // Se non possiamo, non fare nulla.
      if (
        controller.canTap == false
      )
      {
        return;
      }

      // Se abbiamo sbattuto contro una delle pareti invisibili del livello.
      if (
        collisione.gameObject.CompareTag("wall") ||
        collisione.gameObject.CompareTag("wallDown")
      )
      {
        // A hit on wallDown while moving down slower than 2 takes its new y from the horizontal
        // speed: (6,1) becomes (6,-3). Any other wall mirrors x.
        if (
          collisione.gameObject.CompareTag("wallDown") &&
          myRigid.velocity.y > -2
        )
        {
          myRigid.velocity = new Vector2(
            myRigid.velocity.x,
            -(myRigid.velocity.x) / 2f
          );
        }
        else
        {
          myRigid.velocity = new Vector2(
            -(myRigid.velocity.x),
            myRigid.velocity.y
          );
        }

        // Rinasci zeroes the velocity. The bounce above therefore persists only while a tween on
        // this object, such as the CPU's rise, holds off the respawn. Tweens on the sprite do not
        // count.
        if (!LeanTween.isTweening(gameObject))
        {
          Rinasci();
        }
      }
    }
    #endregion

    #region Trigger
    /// <summary>
    /// Ogniqualvolta viene preso un qualcosa.
    /// </summary>
    public void OnTriggerEnter2D(Collider2D collider)
    {
      if (
        controller.canTap == false
      )
      {
        return;
      }

      if (collider.gameObject.CompareTag("rinasci"))
      {
        if (!LeanTween.isTweening(gameObject))
        {
          Rinasci();
        }
      }
      else if (collider.gameObject.CompareTag("molla"))
      {
        // The factors apply on every entry into the spring, so repeated passes compound.
        myRigid.velocity = new Vector2(
          myRigid.velocity.x *
          ConfigurationManagerShuriken.Instance.settings.forzaMollaX,
          myRigid.velocity.y *
          ConfigurationManagerShuriken.Instance.settings.forzaMollaY
        );
      }
    }
    #endregion

    #region Rinascita
    /// <summary>
    /// Rinasci divertendo l'utente.
    /// </summary>
    private void Rinasci()
    {
      // The shuriken respawns at a random x between the configured bounds, with y 0 and z 0, and
      // the turn passes to the other colour.
      Debug.Log("Rinasco");
      // Rimetti l'oggetto al centro dello schermo.
      transform.position = Vector3.zero;
      transform.localEulerAngles = new Vector3(0, 0, 0);

      // Spegni la particella.
      trail.emitting = false;

      // Fermati.
      myRigid.velocity = new Vector2(0, 0);

      // The Update clamp raises this to velocitaMinima on the next frame.
      velocita = 0; // Riporta la velocità ai livelli normali.
      myRigid.gravityScale = 0;

      // Ripartenza valori.
      if (oldSpawnGiocatore == Giocatore.Blu)
        oldSpawnGiocatore = Giocatore.Rosso;
      else
        oldSpawnGiocatore = Giocatore.Blu;
        

      // Imposta in maniera randomicamente la X dello spawn (la Y è fissa perchè
      // deve essere la nostra).
      transform.position = new Vector3(
        Random.Range(
          ConfigurationManagerShuriken.Instance.settings.xMinimaSpawn,
          ConfigurationManagerShuriken.Instance.settings.xMassimaSpawn
        ),
        0
      );

      // Resetta tutte le animazioni.
      LeanTween.cancel(sprite.gameObject);
    }
    #endregion
  }
}
