/*
 * Credits a player when a coin or banknote reaches their safe: it lowers the level's count of
 * money in play, returns the item to its matching pool, awards points and plays the money sound.
 */
namespace CalveNor.TalviDex.Rubasoldi
{
    using UnityEngine;

    public class Cassaforte : MonoBehaviour
    {
        public Giocatore giocatore;

        public GameObject meshCassaforte;
        public ControllerRubasoldi controllerLivello;
        public AudioClip suonoSoldi;

        public void PrendiSoldo(Trascinabile soldo)
        {
            // Lowering moneteInGioco lets the controller's Update arm spawning again once fewer
            // than 8 items are in play.
            controllerLivello.moneteInGioco -= 1;
            if (soldo.GetComponent<Moneta>())
            {
                Debug.Log("monrr");
                controllerLivello.poolMonete.Ricicla(soldo.gameObject);



                // A coin is worth 1 point here, while the banknote branch below awards 5.
                controllerLivello.Punto(this.giocatore, 1);
                AudioManager.Instance.Play(suonoSoldi);
            }
            else if (soldo.GetComponent<Banconota>())
            {
                Debug.Log("soldr");
                controllerLivello.poolBanconote.Ricicla(soldo.gameObject);



                controllerLivello.Punto(this.giocatore, 5);
                AudioManager.Instance.Play(suonoSoldi);
            }
        }
    }
}
