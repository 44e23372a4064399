/*
 * Handles a pile that takes cards on top and places each inserted card under its parent transform.
 * After cards come back it flips the newly exposed last card, and it tints its background when
 * highlighted.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace CalveNor.TalviDex.Solitaire
{
  public class GamePile : Pile
  {
    public SpriteRenderer background;
    public Color defaultColor = Color.white;
    public Color highlightColor = Color.yellow;

    public override void Setup(List<CardInfo> initialCards = null)
    {
      base.Setup(initialCards);
    }

    public override bool IsGamePile()
    {
      return true;
    }

    public override List<Card> Grab(CardInfo info)
    {
      // A null grab only refreshes the value and returns null.
      if (info == null)
      {
        UpdateValue();
        return null;
      }
      return base.Grab(info);
    }

    public override void Insert(List<Card> cards)
    {
      StartCoroutine(InsertRoutine(cards));
    }

    private IEnumerator InsertRoutine(List<Card> cards)
    {
      base.Insert(cards);
      for (int i = 0; i < cards.Count; i++)
      {
        cards[i].Update(new Transformation(transform.parent));
      }
      yield return null;
    }

    public override void Return(List<Card> cards)
    {
      // StartCoroutine runs InsertRoutine up to its first yield right away, so base.Insert is done
      // before the reveal check.
      StartCoroutine(InsertRoutine(cards));
      TryRevealPileEnd();
    }

    public override bool CanPlaceHere(CardInfo info)
    {
      // && binds tighter than ||: a king is accepted only by a pile whose isKing is set, and any
      // card is accepted when this pile holds info+1.
      return info.isKing && isKing || HasCard(info + 1);
    }

    public void TryRevealPileEnd()
    {
      // This is true only when the top card is unrevealed; an empty stack gives false.
      bool state = indexStack.Count > 0 ? !cardMap[indexStack[indexStack.Count - 1]].isRevealed : false;
      if (state == false)
      {
        return;
      }

      SolitaireRunner.Main.StartCoroutine(AnimateRoutine());
      UpdateValue();
    }

    public override void Highlight(bool state)
    {
      background.color = state ? highlightColor : defaultColor;
    }

    public IEnumerator AnimateRoutine(float delay = 0f)
    {
      yield return new WaitForSeconds(delay);
      // Rechecked after the delay because the stack may have emptied meanwhile.
      if (indexStack.Count <= 0)
      {
        yield break;
      }
      solitaireController.SyncCardMapFrom(cardMap[indexStack[indexStack.Count - 1]], null); // Sync silently.
      AudioManager.Instance.Play(solitaireController.flipCardSound);
      yield return SolitaireRunner.Main.StartCoroutine(cardMap[indexStack[indexStack.Count - 1]].AnimateFlip());
    }
  }
}
