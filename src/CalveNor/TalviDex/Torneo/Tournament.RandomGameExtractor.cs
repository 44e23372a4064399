using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace CalveNor.TalviDex.Torneo;

/// <summary>
/// L'altra metà del torneo: la scelta a caso dei giochi, i due giocatori in classifica, il risultato di ogni partita
/// e l'uscita da una partita del torneo.
/// </summary>
public partial class Tournament
{
    /// <summary>
    /// Estrae a caso, senza ripetizioni, fino a numero giochi fra quelli a 2 giocatori del menu che si possono giocare
    /// (bottone attivo, premium solo se acquistato), tranne gli esclusi
    /// </summary>
    private IEnumerable<Gioco> RandomGameExtractor(int numero, Gioco[] esclusi)
    {
        // Reads the menu buttons at call time into a fresh list, so the RemoveAt calls below never
        // touch the menu. Except also drops duplicates, and a null exclusion array counts as
        // empty.
        var giochi = Controller.Instance.gameButtonsContainer.GetComponentsInChildren<BottoneGioco>()
            .Where(b => b.GetComponent<Button>().interactable && (!b.gioco.premium.value || PurchaseController.Instance.isPremium))
            .Select(b => b.gioco).Except(esclusi ?? new Gioco[0]).ToList();
        // Stops early when fewer games qualify: asking for 3 with only 2 playable yields 2.
        // Nothing runs until the sequence is enumerated.
        for (int i = 0; i < numero && giochi.Count > 0; i++)
        {
            var indice = Random.Range(0, giochi.Count);
            yield return giochi[indice];
            // Removing the picked game is what keeps the draw free of repeats.
            giochi.RemoveAt(indice);
        }
    }

    /// <summary>
    /// Il Rosso e il Blu entrano in classifica a zero, e l'intervallo riparte da zero
    /// </summary>
    private void RegistraGiocatori()
    {
        // A fresh dictionary is needed because Score uses Add, which throws if an id from an
        // earlier tournament is still present.
        score = new Dictionary<string, Giocatore>();
        Score(new Giocatore { id = nameof(global::Giocatore.Rosso), nome = "RED", nomi = "Red Player" });
        Score(new Giocatore { id = nameof(global::Giocatore.Blu), nome = "BLUE", nomi = "Blue Player" });
        interScreen.ResetScore();
    }

    /// <summary>
    /// Fine di una partita del torneo (dal Controller): la vittoria va in classifica (un pareggio non dà punti); tornati
    /// al menu, l'intervallo mostra la classifica e il prossimo gioco, o, finiti i giochi, il risultato del torneo
    /// </summary>
    public void FinePartita(global::Giocatore? vincitore)
    {
        if (!isPlayingTournament) return;
        // The key is the enum name, which must match the ids set through nameof in
        // RegistraGiocatori.
        if (vincitore != null) score[vincitore.Value.ToString()].Score++;
        StartCoroutine(IntervalloCo());
    }

    private IEnumerator IntervalloCo()
    {
        // The interval waits until the menu reports it has left the game, so it appears over the
        // menu.
        yield return new WaitUntil(() => !ControllerMenu.Instance.isInGioco);
        if (!isPlayingTournament) yield break;
        // With no games left, PlayNextGame takes its end-of-tournament branch and fills the
        // result.
        if (chosenGames.Count <= 0)
        {
            PlayNextGame();
            yield break;
        }
        interScreen.gameObject.SetActive(true);
        UpdateIntervalScreen();
    }

    /// <summary>
    /// L'uscita da una partita del torneo chiede prima se abbandonarlo (vero se c'è un torneo in corso)
    /// </summary>
    public static bool ChiediAbbandono()
    {
        // False tells the caller to exit normally, because there is no tournament to abandon.
        if (instance == null || !instance.isPlayingTournament) return false;
        instance.OpenAbortScreen(instance.Abbandona);
        return true;
    }

    /// <summary>
    /// Il torneo abbandonato: niente più giochi né classifica, il prossimo riparte da capo
    /// </summary>
    private void Abbandona()
    {
        chosenGames = null;
        score = new Dictionary<string, Giocatore>();
    }
}
