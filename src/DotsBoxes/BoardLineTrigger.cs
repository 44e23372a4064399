/*
 * Passes the start of a touch to any callback set in OnTouchTrigger, and ignores the end of a
 * touch.
 */
using System;
using UnityEngine;

namespace CalveNor.TalviDex.DotsBoxes;
public class BoardLineTrigger : MonoBehaviour, ITouchable {

    public Action OnTouchTrigger;
    
    #region ITouchable contract

    public void OnTouchBegin() {
        OnTouchTrigger?.Invoke();
    }

    public void OnTouchEnd() {
    }
    #endregion
    
}
