/*
 * Picks a game to promote and shows its video and title, gated by network reachability, by the
 * player count of the selected game and by a count of launches. The serialized listaGiochi is
 * filtered by tipo: four-player promotions when Controller's selected game has four players,
 * standard ones otherwise. MostraAppCrossPromotion stores the chosen entry in
 * giocoDaPubblicizzare, and the two button handlers forward the user's choice to that entry and
 * hide this object, so they expect a prior call that reached the end.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.Experimental.Rendering;
using UnityEngine.UI;

public class CrossPromotion : MonoBehaviour {


    [Header("Mostra interfaccia passato X volte")]
    [Tooltip("Controlli tipo, spegni spegni, spegni spegni, spegni spegni, se raggiungi X allora mostri interfaccia")]
    public int accensioniNecessarie;
    
    [Reordable] public GiocoMoreGames[] listaGiochi;
    [Header("-> Interfaccia mostra logo cross promotion")]
    public GameObject interfaccia;
    [Tooltip("Lista delle promozioni da mostrare")]
    public VideoStreaming video;
    [Tooltip("Nome del gioco da promuovere (può anche dipendere da lingua utilizzata)")]
    public Scritta scrittaNomeGioco;


    [ReadOnly][SerializeField]public GiocoMoreGames giocoDaPubblicizzare;



    public void MostraAppCrossPromotion( int accensioniGiaFatte = 0 ) {

        // Without any network the method returns and leaves the object and interface as they are.
        if ( Application.internetReachability == NetworkReachability.NotReachable ) return;
        
        List< GiocoMoreGames > listaTemp = new List<GiocoMoreGames>();
        bool crossPromoFourPlayers = (Controller.Instance.giocoSelezionato.numeroGiocatori == 4) ;

        for (int i = 0; i < listaGiochi.Length; i++) {
            if ( crossPromoFourPlayers ) {
                if ( listaGiochi[i].tipo == GiocoMoreGames.TipoCrossPromotion.PromuoviQuattroPlayers ) {
                    listaTemp.Add( listaGiochi[i] );
                }
            } else {
                if ( listaGiochi[i].tipo == GiocoMoreGames.TipoCrossPromotion.Standard ) {
                    listaTemp.Add( listaGiochi[i] );
                }
            }
        }
        
        // An empty filtered list only logs and returns, without changing active state.
        if (listaTemp.Count == 0)
        {
            Debug.Log("ERRORE CRITICO : CROSS PROMO ERA ATTIVO E STAVA PER PARTIRE. QUESTO ERRORE SI ATTIVA SE HAI ATTIVATO 4 PLAYER MODE PER PROMOZIONALI ALTRIMENTI NON PUO' ESSERE. SISTEMA IMPOSTAZIONI LOBBY E IMPOSTAZIONI GLOBALI DI QUESTO COMPONENTE CROSS PROMO");
            return;
        }

        Assert.IsTrue(listaTemp.Count != 0, "Devi inserire almeno un gioco nel cross promo se vuoi utilizzarlo. No quattro players oppure una schermata cross promo maccheronica, quindi cross promo attivo, e quelli a quattro players attivo ma non lo so, dono new game maakroneco xD. Potrebbe anche essere che sei nel 4 player e quindi va cercato sta roba");
        



        //nel caso volessi fare un effetto come Animalone, ovvero almeno aver giocato più volte, che il gioco non sia uscito prima del giocatore
        //allora puo' accadere che il lancio venga proposto più volte. Questa cosa puo' essere disattiva e attivà
        //la seguente logica permette di verificare queste condizioni, in caso non siano state verificate allora segna profilo il gioco in attesa di azione, ovviamente 
        //ocnterò accensioni fatte ecc
        if ( accensioniGiaFatte < accensioniNecessarie ) {
            // Too few launches so far: the current app's identifier, not a chosen game, is queued
            // in the profile and the promo is hidden. With the default argument of 0, any positive
            // accensioniNecessarie always takes this path; with 3 required and 2 done it defers,
            // with 3 done it goes on.
            ProfiloPlayer.listaIdGiochiInAttesaAzioneCrossPromotion.Add( Application.identifier );
            gameObject.SetActive( false );
            return;
        }



        // Random.Range with int bounds excludes the upper one, so the index runs from 0 to Count -
        // 1.
        GiocoMoreGames giocoScelto = listaTemp[UnityEngine.Random.Range(0, listaTemp.Count)];


        if ( giocoScelto.video ) {
            giocoScelto.video.Inizializza();
            video.Inizializza(giocoScelto.renderTextureVideo);
            interfaccia.SetActive(true);
            scrittaNomeGioco.SetText(giocoScelto.titoloGioco);
        } else {
            // If the random pick has no video, the first entry of the filtered list that has one
            // is used instead; when none has a video the method returns before showing anything or
            // setting giocoDaPubblicizzare.
            int indiceConVideo = listaTemp.FindIndex( g => g.video );
            if ( indiceConVideo < 0 ) return;
            giocoScelto = listaTemp[indiceConVideo];
            giocoScelto.video.Inizializza();
            video.Inizializza(giocoScelto.renderTextureVideo);
            interfaccia.SetActive(true);
            scrittaNomeGioco.SetText(giocoScelto.titoloGioco);
        }

        giocoDaPubblicizzare = giocoScelto;

        gameObject.SetActive( true );
    }

    public void BottoneNonMiInteressaPremuto() {
        giocoDaPubblicizzare.BottoneNonMiInteressa();

        gameObject.SetActive( false );
    }
    public void BottoneGuardaAppPremuto() {
        giocoDaPubblicizzare.BottoneGuardaAppPremuto();

        gameObject.SetActive(false);
    }
}
