/*
 * Keeps a pile that lays out a window of its indexed cards when isBig is set, and otherwise sends
 * its cards away. Setup picks the branch. A click runs Flip only after the controller grants the
 * lock. SpawnCards builds one animation routine per shown card and switches between the normal and
 * restart sprites. It releases the lock through UnlockBig, either once the staggered routines
 * finish or at once when none can run. Grab and Return both rebuild the window through SpawnCards.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace CalveNor.TalviDex.Solitaire
{
  public class BigPile : Pile
  {
    public Vector2Int window;

    [SerializeField]
    private Transform[] cardPositions;

    ///<summary>Normal sprite of pile when index&gt;0.</summary>
    [SerializeField]
    private GameObject normalSprite;

    ///<summary>Reset sprite of pile when index==0.</summary>
    [SerializeField]
    private GameObject restartSprite;

    public Dictionary<CardInfo, IEnumerator> runningRoutines;

    public override void Setup(List<CardInfo> initialCards = null)
    {
      base.Setup(initialCards);
      if (isBig)
      {
        SpawnCards();
      }
      else
      {
        // Before the cards are destroyed, the non-big layout puts slot 1 at the origin and slot 2
        // half a unit below it.
        cardPositions[1].localPosition = new Vector3(0f, 0f, 0f);
        cardPositions[2].localPosition = new Vector3(0f, -.5f, 0f);
        DestroyCards();
      }
    }

    public override bool IsBigPile()
    {
      return isBig;
    }

    private void OnMouseDown()
    {
      if (solitaireController.RequestLock())
      {
        solitaireController.Flip(this);
      }
    }

    private void SpawnCards(bool removedCard = false)
    {
      // The first call creates the map. Later calls first have the controller stop this pile's
      // earlier routines.
      if (runningRoutines == null)
      {
        runningRoutines = new Dictionary<CardInfo, IEnumerator>();
      }
      else
      {
        solitaireController.StopBig(this);
      }

      List<IEnumerator> routines = new List<IEnumerator>();
      // At index 0, unless a card was just removed, every card in the stack starts at slot 0.
      if (index == 0 && !removedCard)
      {
        for (int i = 0; i < indexStack.Count; i++)
        {
          routines.Add(cardMap[indexStack[i]].Initialize(cardPositions, 0));
        }
      }
      else
      {
        // Slots run from window.x to window.x+window.y-1. With index 0 after a removal, a count of
        // 7 and window.x of -1, the first pass gives -1 < 7 and (-1+7)%7 = 6, so it wraps to the
        // last card.
        for (int i = window.x; i < window.x + window.y; i++)
        {
          if (index + i < indexStack.Count && indexStack.Count != 0)
          {
            routines.Add(cardMap[indexStack[(index + i + indexStack.Count) % indexStack.Count]].Initialize(cardPositions, i - window.x));
          }
        }
      }

      base.UpdateRemainingIndex(window.x);
      // The two sprites are complementary: the restart sprite shows only at index 0 after a
      // removal.
      restartSprite.SetActive(index == 0 && removedCard);
      normalSprite.SetActive(index != 0 || !removedCard);
      // Coroutines can't start on an inactive object, so the lock is released at once in that
      // case.
      if (gameObject.activeInHierarchy && routines.Count != 0)
      {
        StartCoroutine(WaitCoroutines(routines));
      }
      else
      {
        solitaireController.UnlockBig();
      }
    }

    /// <summary>
    /// Waits for all spawned big cards to complete their animations before
    /// broadcasting that moves are allowed again.
    /// </summary>
    private IEnumerator WaitCoroutines(List<IEnumerator> routines)
    {
      yield return SolitaireRunner.Main.StartCoroutine(
          SolitaireRunner.ExecuteRoutinesWithStagger(
              routines, solitaireController.actionLock,
              () => solitaireController.UnlockBig(),
              instantOnTutorial: true));
    }

    private void DestroyCards()
    {
      StartCoroutine(DestroyCardsRoutine());
    }

    private IEnumerator DestroyCardsRoutine()
    {
          // The copy lets the Return callbacks remove cards while the loop reads the live list.
          var toDestroy = new List<Card>(cards);
      for (int i = 0; i < cards.Count; i++)
      {
        Card card = cards[i];
        card.Return(cardPositions[3], p => {
            toDestroy.Remove(card);
        });
        yield return new WaitForSeconds(.02f);
      }
      // The lock is released once every return has started, which is before the returns finish;
      // the routine then waits for every callback.
      solitaireController.UnlockBig();
      yield return new WaitUntil(() => (toDestroy.Count == 0));
    }

    public void UpdateAfterRemoval()
    {
      // UpdateValue is skipped when the stack is empty.
      if (indexStack.Count != 0)
      {
        base.UpdateValue();
      }
    }

    public override void Return(List<Card> cards)
    {
      StartCoroutine(ReturnRoutine(cards));
    }

    private IEnumerator ReturnRoutine(List<Card> cards)
    {
      SpawnCards();
      // Waits 0.3 s for the respawn before moving the returned cards to slot 3.
      yield return new WaitForSeconds(.1f * 3f);
      foreach(Card card in cards)
      {
          Transformation tf = new Transformation(cardPositions[3]);
          card.Update(tf);
      }
    }

    public override List<Card> Grab(CardInfo info)
    {
      List<Card> cards = base.Grab(info);
      // Passing true stops the index-0 path from stacking every card, so the restart sprite can
      // show.
      SpawnCards(true);
      return cards;
    }
  }
}
