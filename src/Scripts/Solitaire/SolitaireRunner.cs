using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace CalveNor.TalviDex.Solitaire
{
  ///<summary>Runs the solitaire's card routines, apart from the piles that start them.</summary>
  public class SolitaireRunner : MonoBehaviour
  {
    public static SolitaireRunner Main { get; private set; }

    private void Awake()
    {
      Main = this;
    }

    ///<summary>
    /// Starts the routines one after the other (a little apart while staggering), waits for them all, then calls back.
    /// There is no tutorial here, where they would run at once.
    ///</summary>
    public static IEnumerator ExecuteRoutinesWithStagger(List<IEnumerator> routines, bool stagger, Action onComplete, bool instantOnTutorial = false)
    {
      List<Coroutine> started = new List<Coroutine>();
      foreach (IEnumerator routine in routines)
      {
        started.Add(Main.StartCoroutine(routine));
        if (stagger)
        {
          yield return new WaitForSeconds(.02f);
        }
      }
      foreach (Coroutine coroutine in started)
      {
        yield return coroutine;
      }
      onComplete();
    }
  }
}
