namespace CalveNor.TalviDex.Shuriken
{
  using System.Collections.Generic;
  using UnityEngine;

  /// <summary>
  /// Intelligenza del nemico CPU del rosso in Shuriken.
  /// </summary>
  public partial class ShurikenCPU : MonoBehaviour
  {
    [ReadOnly]
    public float difficolta; // 1-3. 1 = Facile; 2 = Medio; 3 = Difficile.
    public ToccoVirtuale toccoVirtuale; // Simulatore di tocco virtuale del giocatore.
    public ControllerShuriken controller; // Controller.
    public float velocitaTocco; // Velocità con la quale viene colpito lo Shuriken da parte della CPU.
    /// <summary>
    /// Stati della CPU.
    /// </summary>
    public enum Stato
    {
      Raccolto
    }
    private Transform shurikenTransform; // Trasform dello shuriken.
    private Shuriken shuriken; // script dello shuriken.
    private bool isLaunching; // Indica se sta lanciando lo shuriken.
    public float tempoLoopCpuDifficile; // Velocità loop CPU in Fast Mode.
    public float tempoLoopCpuFacile; // Velocità loop CPU normale.
    private float timerLoop; // Timer per il lancio dello shuriken.

    /// <summary>
    /// Start di Unity.
    /// </summary>
    private void Start()
    {
      // The timer drops by 2 per second, so this first wait is 1.25 s, or 0.825 s above difficulty
      // 3.
      timerLoop = difficolta <= 3 ? 2.5f : 1.65f;

      isLaunching = false;
    }

    /// <summary>
    /// Blocca gli shuriken dall'avere velocità.
    /// </summary>
    public void BloccaShuriken()
    {
      // Se non possiamo fila via.
      if (
        controller.canTap == false
      )
      {
        return;
      }

      // Toglie la gravità all'oggetto.
      shuriken.myRigid.gravityScale = 0;
      shuriken.myRigid.velocity = new Vector2(0, 0);

      // Effettua una rotazione e uno scalamento per sembrare accattivante al 
      // player.
      LTDescr sequenzaScalamentoEsterno = LeanTween
        .size(
          shuriken.sprite.gameObject.GetComponent<RectTransform>(),
          shuriken.sprite.gameObject.GetComponent<RectTransform>().sizeDelta * 1.2f,
          0.05f
        )
        .setEase(LeanTweenType.easeOutQuad);

      // Ritorna alle dimensioni iniziali.
      LTDescr sequenzaScalareInterno = LeanTween
        .size(
          shuriken.sprite.gameObject.GetComponent<RectTransform>(),
          shuriken.sprite.gameObject.GetComponent<RectTransform>().sizeDelta,
          0.05f
        )
        .setEase(LeanTweenType.easeInQuad);

      LTSeq sequenza = LeanTween.sequence();

      sequenza.append(0f);
      sequenza.append(sequenzaScalamentoEsterno);
      sequenza.append(sequenzaScalareInterno);

      // Effetto palpitazione (effetto tozzo se fast mode).
      LTDescr rotazione = LeanTween
        .rotateZ(
          shuriken.sprite.gameObject, 
          controller.isFast == false ? 3 : 12, 
          0.05f
        )
        .setFrom(
          controller.isFast == false ? -3 : -12
        )
        .setEase(LeanTweenType.easeOutQuad)
        .setDelay(0.1f)
        .setLoopPingPong();

      // Fa vibrare il dispositivo.
      Handheld.Vibrate();
    }

    /// <summary>
    /// Porta lo shuriken al centro.
    /// </summary>
    public void PortaShurikenAlCentro()
    {
      // Se non possiamo fila via.
      if (
        controller.canTap == false
      )
      {
        return;
      }

      // X is reset to 0 and y moves down 2. Z is unchanged.
      shurikenTransform.position = new Vector3(
        0,
        shurikenTransform.position.y - 2,
        shurikenTransform.position.z
      );
    }

    /// <summary>
    /// Lancia lo shuriken.
    /// </summary>
    public void LanciaShuriken()
    {
      // Se non possiamo fila via.
      if (
        controller.canTap == false
      )
      {
        return;
      }

      // Applichiamo prima lo stile degli shuriken, in modo da calibrare anche 
      // il lancio, in base alla misura dello shuriken in questione.
      if (difficolta > 5)
      {
        // The scale is applied to the shuriken's root before the throw and stays until the next
        // CPU throw.
        shurikenTransform.localScale = new Vector3(1.3f, 1.3f, 1.3f);
      }
      else
      {
        // Modifichiamo l'aspetto dello shuriken, per renderlo facile.
        shurikenTransform.localScale = new Vector3(
          0.7f,
          0.7f,
          0.7f
        );
      }

      // Update's loop stays paused until Lancia() clears this, after the throw.
      isLaunching = true;

      if (
        controller.isFirstLevel == true && 
        controller.primoLivelloCompletato == false
      )
      {
        // With red canes standing, this aim is added to the push. For example, (4,-6) plus
        // (0,-180) gives (4,-186), almost straight down. With no canes, it goes straight down at
        // velocita.
        Lancia(Vector2.zero, new Vector2(0, -180));
      }
      else
      {
        // The shuriken rises 2 units over 0.75 s, and only when the rise completes is the throw
        // aimed.
        LTDescr ok = LeanTween
          .moveLocalY(
            shurikenTransform.gameObject,
            shurikenTransform.localPosition.y + 2,
            0.75f
          )
          .setEase(LeanTweenType.easeOutQuad)
          .setOnComplete(
            delegate
            {
              // Lanciamo lo shuriken.
              Lancia(Vector2.zero, Vector2.zero);
            }
          );
      }
    }

    #region Update
    /// <summary>
    /// Update di Unity.
    /// </summary>
    private void Update()
    {
      // Se non possiamo fila via.
      if (
        controller.canTap == false
      )
      {
        return;
      }

      // Recuperiamo lo shuriken dal controller, se non ancora presente.
      if (shuriken == null && controller.shuriken != null)
      {
        // The shuriken is cached on first sight because the controller spawns it in a coroutine
        // after this Start.
        shuriken = controller.shuriken;
        shurikenTransform = shuriken.transform;
      }

      // Se a schermo è presente uno Shuruken e la CPU non sta lanciando,
      // aspetta qualche secondo e inizia il loop per decidere quando colpirlo.
      if (
        shuriken != null &&
        isLaunching == false
      )
      {
        // Se non abbiamo preso lo shuriken...
        if (shuriken.isRaccolto == false)
        {

          // Togli la gravità all'oggetto.
          shuriken.myRigid.gravityScale = 0;

          // Diminuiamo il timer.
          timerLoop -= 2 * Time.deltaTime;

          // Se il tempo scende a zero...
          if (timerLoop <= 0)
          {
            // Se non possiamo fila via.
            if (
              controller.canTap == false
            )
            {
              return;
            }

            DificoltaLivello();
          }
        }
      }
    }

    /// <summary>
    /// Lancia lo shuriken.
    /// </summary>
    public void Lancia()
    {

      isLaunching = false;
      toccoVirtuale.Release();
    }

    /// <summary>
    /// Lancia lo shuriken nella direzione data, più la spinta; senza direzione mira a una canna rossa ancora in piedi,
    /// sbagliando di lato tanto più quanto più è facile (a Difficile mai).
    /// </summary>
    public void Lancia(Vector2 direzione, Vector2 spinta)
    {
      // Destroyed canes compare equal to null in Unity and are skipped, along with inactive ones.
      List<CannaBamboo> canne = controller.listaCanneRosse.FindAll(canna => canna != null && canna.isInattivo == false);
      if (direzione == Vector2.zero && canne.Count > 0)
      {
        // The side error is up to (3 - difficolta) × 0.6. That is ±1.2 at 1, ±0.6 at 2 and 0 at 3.
        // Above 3 the factor turns negative and the error grows again, for example ±1.2 at 5.
        Vector3 bersaglio = canne[Random.Range(0, canne.Count)].transform.position
                          + Vector3.right * Random.Range(-1f, 1f) * (3 - difficolta) * 0.6f;
        direzione = bersaglio - shurikenTransform.position;
      }

      // The push is folded into the direction, so only its orientation survives the normalizing in
      // Shuriken.Lancia.
      shuriken.LanciaCPU(direzione + spinta);
      Lancia();
    }

    /// <summary>
    /// Il giro del loop della CPU: se è il suo turno prende lo shuriken, lo ferma, lo porta al centro e lo lancia.
    /// </summary>
    public void DificoltaLivello()
    {
      // The timer is reset first, so a refused grab still waits a full loop before the next try.
      timerLoop = difficolta <= 3 ? tempoLoopCpuFacile : tempoLoopCpuDifficile;

      shuriken.PrendiCPU();
      // PrendiCPU refuses on Blu's turn. The shuriken then stays free, and nothing is blocked or
      // thrown.
      if (shuriken.isRaccolto == false)
        return;

      BloccaShuriken();
      PortaShurikenAlCentro();
      LanciaShuriken();
    }
    #endregion
  }
}
