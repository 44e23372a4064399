namespace CalveNor.TalviDex.Shuriken
{
  using UnityEngine;

  /// <summary>
  /// Parte tagliente delle canne.
  /// </summary>
  public class ParteTagliente : MonoBehaviour
  {
    /// <summary>
    /// Assigned on the prefab by ControllerShuriken before the canes are built. A collision with
    /// any other object cuts nothing.
    /// </summary>
    public Shuriken scriptShuriken; // Script dello shuriken.

    /// <summary>
    /// Ogniqualvolta viene toccata una canna.
    /// </summary>
    public void OnTriggerEnter2D(Collider2D collider)
    {
      // Se avviamo la sfida finale, non tagliare nessuna canna, in quanto
      // il controller deve distruggerle tutte quante per via delle 
      // animazioni.
      if (
        GetComponentInParent<ControllerShuriken>().isLastLevel == true
      )
      {
        // The controller and CannaBamboo are found by walking up the parents, so canes must stay
        // under an object below ControllerShuriken. The controller is told the colour opposite to
        // the cut cane.
        return;
      }

      // Se la canna è inattiva, non conta nulla, poichè è prossima alla
      // distruzione.
      if (GetComponentInParent<CannaBamboo>().isInattivo == true)
        return;

      // Se abbiamo urtato col nostro shuriken, conferma di aver tagliato la 
      // canna e manda avanti il livello.
      if (collider.gameObject == scriptShuriken.gameObject)
      {
        // Chiede alla canna di disattivarsi.
        GetComponentInParent<CannaBamboo>().AnimaCanna(GetComponentInParent<CannaBamboo>().coloreCanna);
        
        // Gli comunica che abbiamo tagliato una canna del colore avversario.
        GetComponentInParent<ControllerShuriken>().CannaTagliata(
          GetComponentInParent<CannaBamboo>().coloreCanna == Giocatore.Blu ? 
          Giocatore.Rosso : 
          Giocatore.Blu
        );
      }

    }
  }
}
