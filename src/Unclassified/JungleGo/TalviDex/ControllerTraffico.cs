using UnityEngine;
using SDD.Events;
using CalveNor.TalviDex;

namespace CalveNor.TalviDex.Traffico
{
    public class ControllerTraffico : ControllerLivello {

        [Header("Valori")]

        public float velocitaCorsa;
        public float sogliaResetStrada;
        public float sogliaResetOstacoli;

        [Header("Corsie")]

        public MacchininaTraffico[] macchinine;
        public OstacoloTraffico[] ostacoli;

        public Transform strada;

        public Transform posizioneCorsiaDestra;
        public Transform posizioneCorsiaSinistra;




        public override void Start()
        {

        }




        public override void Inizializza()
        {
            base.Inizializza();

            for(int i=0; i<this.macchinine.Length; i++)
            {
                this.macchinine[i].Inizializza(this);
            }

            for(int i=0; i<this.ostacoli.Length; i++)
            {
                this.ostacoli[i].Inizializza(this);
            }
        }

        public void BloccaTempo()
        {
            internalTime = Time.time;
            StartCoroutine(BlockTime());
        }

        public void MacchinaCaduta(Giocatore giocatore)
        {
        }

        #region Update
        void Update()
        {
            if(!inizializzato)
                return;

            if(LevelManager.instance.GetStatoGioco() != StatoGioco.GIOCANDO)
                return;


            for(int i=0; i<macchinine.Length; i++)
            {
                if(macchinine[i].transform.position.z < sogliaResetStrada)
                {
                    if(LevelManager.instance.GetTurno() == macchinine[i].giocatore)
                    {


                        if(LevelManager.instance.GetTurno() == Giocatore.Rosso)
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

            for(int i=0; i<ostacoli.Length; i++)
            {
                if(ostacoli[i].transform.position.z > sogliaResetOstacoli)
                {
                    int indice = UnityEngine.Random.Range(0, ostacoli.Length);
                    ostacoli[indice].Carica(LevelManager.instance.GetTurno() == Giocatore.Rosso);
                }
            }

            if(LevelManager.instance.ignoraIstruzioni)
                velocitaCorsa = strada.transform.localScale.z/10f/LevelManager.instance.timer;
            else
                velocitaCorsa = strada.transform.localScale.z/10f/(myStoryboard.GetTotalTime());

            strada.Translate(0, 0, -Time.deltaTime * velocitaCorsa, Space.Self);
        }
        #endregion
    }
}
