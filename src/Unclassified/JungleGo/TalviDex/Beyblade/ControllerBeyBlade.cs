using UnityEngine;

namespace CalveNor.TalviDex.Beyblade
{
    public class ControllerBeyBlade : ControllerLivello {

        public Beyblade giocatoreNORD;
        public Beyblade giocatoreSUD;


        public AudioClip[] suoniClang;


        public void Start()
        {
            giocatoreNORD.controller = this;
            giocatoreSUD.controller = this;

            if(LevelManager.instance.nord_VersusCPU)
                giocatoreNORD.CPU = true;

            if(LevelManager.instance.sud_VersusCPU)
                giocatoreSUD.CPU = true;
        }




        void OnTriggerExit(Collider collider)
        {
            if(collider.gameObject.GetComponent<Beyblade>())
            {
                Beyblade beyblade = collider.gameObject.GetComponent<Beyblade>();

                if(LevelManager.instance.GetTurno() == beyblade.giocatore)
                {
                    if(beyblade.giocatore == Giocatore.Rosso)
                        LevelManager.instance.AggiungiPuntiFineLivello(LevelManager.instance.puntiSud);
                    else
                        LevelManager.instance.AggiungiPuntiFineLivello(LevelManager.instance.puntiNord);

                    TweenHelper.ImpostaAnimazione("VinciSingola");

                    LevelManager.instance.impostatore.Show_Superato();
                    
                    LevelManager.instance.Avanza();


                    BoxManager.instance.GeneraBox(1);            
                }
            }
        }
    }
}
